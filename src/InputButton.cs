/*
 * Forwards a UI click to InputCtrl as a one-shot virtual press of the control named Key.
 */
using UnityEngine;

public class InputButton : MonoBehaviour 
{
    public string Key;

    public void OnClick()
    {
        InputCtrl.Activate(Key);
    }
}
