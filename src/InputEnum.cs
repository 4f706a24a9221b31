/*
 * One named control whose active state is its key being held or a virtual flag set by code; the
 * setter changes only the flag.
 */
using UnityEngine;

[System.Serializable]
public class InputEnum
{
    public string Key;
    public KeyCode Code;

    bool _active;

    public bool IsActive
    {
        get { return Input.GetKey(Code) || _active; }
        set { _active = value; }
    }
}
