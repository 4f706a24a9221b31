/*
 * Posts form-encoded requests to one server address and hands the decoded JSON back through
 * callbacks. Request goes through the lazily found scene instance, which runs one coroutine per
 * call. That coroutine waits for the WWW download, then passes it to CheckErrorAndDecodeData, and
 * the callback runs only when that reports success. Every failure is logged and, when Reciever is
 * set, forwarded to it through SendMessage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class HttpRequestMaster : MonoBehaviourSingleton<HttpRequestMaster> {

    public string serverAdress = "http://localhost/service.php?";

    public GameObject Reciever;
    public string function;

    public bool NeedDebug;
	
	public HttpRequestMaster() {

	}

    /// <summary>
    /// Keeps the object across scene loads, so its coroutines, and the requests they wait on,
    /// aren't cut off by a scene change.
    /// </summary>
    public void Awake() {
        DontDestroyOnLoad(gameObject);
    }

    public static void Request(string actionName, Dictionary<string, object> requestData,
                               Action<Hashtable> responseCallback) {
        Instance.SendRequest(actionName, requestData, responseCallback);
    }

    public void SendRequest(string actionName, Dictionary<string, object> requestData,
                            Action<Hashtable> responseCallback) {
        StartCoroutine(RequestResponse(actionName, requestData, responseCallback));
    }

	/// <summary>
	/// Stops every running request coroutine, so no pending callback will fire.
	/// </summary>
	public static void CancelAllRequests() {
        Instance.StopAllCoroutines();
    }

    private IEnumerator RequestResponse(string actionName, Dictionary<string, object> requestData,
                                        Action<Hashtable> responseCallback) {

		if(NeedDebug) Debug.Log("Request:\n" + requestData.ToStringFull());

        // Passing a form makes this a POST to serverAdress; actionName is used only in log
        // messages.
        WWW www = new WWW(Instance.serverAdress, CreateWWWForm(requestData));

        yield return www;

        if (NeedDebug && !string.IsNullOrEmpty(www.error)) {
            Debug.LogError("Request (" + actionName + ") error: " + www.error);
        }

        Hashtable result;
        // A null callback is allowed; a "{}" reply counts as success and calls back with null
        // data.
        if (CheckErrorAndDecodeData(www, out result) && responseCallback != null) {
            responseCallback(result);
        }
    }

    /// <summary>
    /// Each value is sent as its ToString text, e.g. 5 as "5" and true as "True".
    /// </summary>
    public static WWWForm CreateWWWForm(Dictionary<string, object> requestData) {
        
        var form = new WWWForm();
        foreach (var item in requestData) {
            form.AddField(item.Key, item.Value.ToString());
        }
        return form;
    }

    private string Md5Sum(string strToEncrypt) {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        //md5
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new
                System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        //tostring
        string strResult = "";
        for (int i=0 ; i < hashBytes.Length ;i++)
        {
            strResult += Convert.ToString(hashBytes[i] ,16).PadLeft(2 ,'0');
        }

        string result = strResult.PadLeft(32 ,'0');

        CallError("Create request hash: " + result);

        return result;
    }

    /// <summary>
    /// The checks run in order: empty body, transport error, unfinished download, then JSON. The
    /// first check that fails reports through CallError and returns false with null data.
    /// </summary>
    public static bool CheckErrorAndDecodeData(WWW www, out Hashtable data) {
		if(string.IsNullOrEmpty(www.text)) {
			CallError("Server return is NULL; Server return error: " + www.error);
			data = null;
            return false;
		}
        if (!string.IsNullOrEmpty(www.error)) {
            CallError("Server return error: " + www.error);
			data = null;
            return false;
        }
        if (!www.isDone) {
            CallError("Request not done");
			data = null;
            return false;
        }

        try {

            if(Instance.NeedDebug) Debug.Log("Server return text " + www.text);
			// An empty JSON object counts as success without decoding, so callers must accept null
			// data.
			if(www.text.Trim() == "{}") {
				data = null;
				return true;
			}

            // A top-level value that isn't a JSON object leaves json null, and the indexing below
            // then throws into the catch.
            Hashtable json = MiniJSON.jsonDecode(www.text) as Hashtable;
			var t = json["Error"];
			// A non-empty "Error" string in the reply counts as failure even though the transfer
			// itself worked.
			if(t != null && !string.IsNullOrEmpty(t as string)) {
				CallError("Responce error: " + t);
				data = null;
                return false;
			}
			
            data = json;
            return true;
        } catch (Exception) {
            CallError("Error json decode data; Server return text: " + www.text);
        }
		data = null;
        return false;
    }
    /// <summary>
    /// Relies on Instance being found; function holds the name of the method SendMessage calls on
    /// Reciever.
    /// </summary>
    private static void CallError(string message) {
        Debug.LogError(message);
        if (Instance.Reciever != null) Instance.Reciever.SendMessage(Instance.function, message);
    }
}
