/*
 * Manages screens and windows. Awake publishes the object as Instance, and Start initializes and
 * hides every listed screen and window, then shows StartScreen. Only one screen is current at a
 * time, and switching to another stores the previous one in LastScreen for ReturnToLastScreen.
 * Windows open on top of the current screen independently. The Escape key calls OnBack, which
 * first closes an active window, then lets the current screen handle the back, then calls the
 * configured hard-back handler or quits.
 */
using UnityEngine;

public class UISystem : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the static UI helpers read it, so they must not be called before this Awake
    /// has run.
    /// </summary>
    public static UISystem Instance;

    public BaseScreen[] Screens;
    public BaseWindow[] Windows;
    public GameObject[] Elements;

    public BaseScreen StartScreen;
    public BaseScreen CurrentScreen;
    public BaseScreen LastScreen;
    bool _isQuit = false;

    public BaseWindow FirstWindow
    {
        get
        {
            // Returns the first active window in array order, not the most recently opened one.
            foreach (var w in Windows)
            {
                if (w.gameObject.activeSelf) return w;
            }
            return null;
        }
    }

	// Use this for initialization
    public void Awake()
	{
        Instance = this;

	}
    public void Start()
    {
        foreach (var screen in Screens)
        {
            screen.Init();
            screen.Hide();
        }

        foreach (var window in Windows)
        {
            window.Init();
            window.Hide();
        }

        foreach(var element in Elements )
        {
            // Each element is switched on and then off, which leaves it inactive.
            element.SetActive(true);
            element.SetActive(false);
        }

        ShowScreen(StartScreen);
    }

    public BaseScreen ShowScreen(string screen)
    {
        return ShowScreen(GetScreen(screen));
    }
    public BaseScreen ShowScreen(BaseScreen screen)
    {
        if (screen == null) return null;
        // Showing the current screen again skips the hide and leaves LastScreen unchanged.
        if (CurrentScreen != null && CurrentScreen != screen)
        {
            CurrentScreen.Hide();
            LastScreen = CurrentScreen;
        }
        CurrentScreen = screen;
        // Every screen switch is logged to Google Analytics under the screen's Name.
        GoogleAnalyticsV4.instance.LogScreen(CurrentScreen.Name);
        screen.Show();
        return screen;
    }

    public void ReturnToLastScreen()
    {
        ShowScreen(LastScreen);
    }

    public BaseWindow ShowWindow(string window, bool closeOther = false)
    {
        foreach (var w in Windows)
        {
            if (w.Name == window)
            {
                return ShowWindow(w, closeOther);
            }
        }

        // Names not found in Windows fall back to a scene-wide search by GameObject name; if that
        // object has no BaseWindow, null is passed on.
        GameObject go = GameObject.Find(window);
        if (go != null)
        {
            BaseWindow w = go.GetComponent<BaseWindow>();
            return ShowWindow(w, closeOther);
        }
        return null;
    }
    public BaseWindow ShowWindow(BaseWindow window, bool closeOther = false)
    {
        if (closeOther)
        {
            foreach (var w in Windows)
            {
                w.Hide();
            }
        }

        if(window != null)
        {
            window.Show();
        }

        return window;
    }

    BaseScreen GetScreen(string screen)
    {
        foreach (var s in Screens)
        {
            if (s.Name == screen) return s;
        }

        GameObject go = GameObject.Find(screen);
        if (go != null)
        {
            BaseScreen s = go.GetComponent<BaseScreen>();
            return s;
        }
        return null;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack();
        }
    }
    public void OnBack()
    {
        if (FirstWindow != null)
        {
            FirstWindow.Hide();
            return;
        }
        if (CurrentScreen != null && CurrentScreen.OnBack())
        {
            Debug.LogWarning("Screen::OnBack");
            return;
        }

        if (HardBackEventObject != null && !string.IsNullOrEmpty(HardBackEventFunc))
        {
            HardBackEventObject.SendMessage(HardBackEventFunc);
        }
        else
        {
            Quit();
        }
    }
    public void Quit()
    {
        Debug.LogWarning("Exit Game");
        Application.Quit();
    }
    void OnApplicationQuit()
    {
    }
    public GameObject HardBackEventObject;
    public string HardBackEventFunc;
}
