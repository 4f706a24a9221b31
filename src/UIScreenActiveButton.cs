/*
 * On click, shows the screen given by reference, otherwise the screen given by name, otherwise
 * logs a warning; OnOpenScreen follows the same path.
 */
using UnityEngine;

public class UIScreenActiveButton : MonoBehaviour
{
    public BaseScreen ScreenObject;
    public string ScreenName;

    void OnClick()
    {
        if (ScreenObject != null)
        {
            UI.ShowScreen(ScreenObject);
        }else if (!string.IsNullOrEmpty(ScreenName))
        {
            UI.ShowScreen(ScreenName);
        }else
        {
            Debug.LogWarning("Screen not set");
        }
    }

    public void OnOpenScreen()
    {
        OnClick();
    }
}
