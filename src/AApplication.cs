/*
 * Supplies app-wide helpers: a per-device ID kept in PlayerPrefs, a check for touch platforms and
 * a way to open a URL.
 */
using System;
using UnityEngine;

public static class AApplication 
{
    public static string GetUniqueID() {
        const string KEY_NAME = "UniqueID";
        System.Random r = new System.Random();

        DateTime date = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
        var ts = (DateTime.UtcNow - date).TotalSeconds;

        // A new candidate is built on every call from the language, the platform, the seconds
        // elapsed since the fixed reference time in hex, the play time in microseconds in hex, and
        // a random hex number.
        var uuID = Application.systemLanguage + "-" + Application.platform + "-" + string.Format("{0:X}", Convert.ToInt32(ts)) + "-" + string.Format("{0:X}", Convert.ToInt64(Time.time * 1000000)) + "-" + string.Format("{0:X}", r.Next(1000000000));

        // Once an ID is saved, the stored value wins, so later calls return the same ID and the
        // new candidate is thrown away.
        if (PlayerPrefs.HasKey(KEY_NAME)) {
            uuID = PlayerPrefs.GetString(KEY_NAME);
            Debug.Log("Load Unique ID: " + uuID);
        } else {
            PlayerPrefs.SetString(KEY_NAME, uuID);
            Debug.Log("Generated Unique ID: " + uuID);
            PlayerPrefs.Save();
        }
        return uuID;
    }

    public static bool IsTouch() {
        return (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.BlackBerryPlayer ||
            Application.platform == RuntimePlatform.WSAPlayerARM);
    }

    public static void OpenURL(string url) {
        Application.OpenURL(url);
    }
}
