/*
 * A static facade that forwards screen and window calls to the UISystem singleton, so callers need
 * no reference to the scene object.
 */
using UnityEngine;

public class UI
{
    static protected UISystem Sys { get { return UISystem.Instance; } }

    static public BaseScreen CurrentScreen { get { return UISystem.Instance.CurrentScreen; } }

    static public BaseScreen ShowScreen(string screen) { return Sys.ShowScreen(screen); }
    static public BaseScreen ShowScreen(BaseScreen screen) { return Sys.ShowScreen(screen); }
    static public BaseWindow ShowWindow(string window, bool closeOther = false) { return Sys.ShowWindow(window, closeOther); }
    static public BaseWindow ShowWindow(BaseWindow window, bool closeOther = false) { return Sys.ShowWindow(window, closeOther); }
    /// <summary>
    /// The cast gives null both when no window is found and when the window found is not a T.
    /// </summary>
    static public T ShowWindow<T>(string window, bool closeOther = false) where T : BaseWindow { return Sys.ShowWindow(window, closeOther) as T; }

    static public void HideAllWindow()
    {
        // Only windows in the Windows array are hidden, not windows found by name alone.
        for (int i = 0; i<Sys.Windows.Length; ++i)
        {
            Sys.Windows[i].Hide();
        }
    }
}
