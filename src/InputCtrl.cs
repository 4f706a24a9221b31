/*
 * Combines keyboard and virtual input. Named controls report either a held key or a press raised
 * through Activate; arrow keys or JoysticAxis values give movement; and a configured key saves a
 * screenshot. Activate sets a control's flag, and LateUpdate clears all flags one frame later, so
 * a virtual press lasts into the next frame. Static members go through Instance, which is set in
 * Awake.
 */
using UnityEngine;
using System;

public class InputCtrl : MonoBehaviour
{
    public static InputCtrl Instance;

    public InputEnum[] Controlls;

    public KeyCode ScreenKey;

    bool _needUpdate;
    bool _nextUpdate;

    public void Awake()
    {
        Instance = this;
    }

    public void LateUpdate()
    {
        // Second stage: one frame after activation, the virtual flags are dropped, while held keys
        // still read as active through InputEnum.
        if (_nextUpdate)
        {
            for (int i = 0; i < Controlls.Length; i++)
            {
                Controlls[i].IsActive = false;
            }
            _nextUpdate = false;
        }
        // First stage: the clear is put off, so code running in the next frame's Update still sees
        // the press.
        if (_needUpdate)
        {
            _needUpdate = false;
            _nextUpdate = true;
        }

        if (ScreenKey != KeyCode.None && Input.GetKeyDown(ScreenKey))
        {
            // The name carries a timestamp accurate to the second, so two presses within the same
            // second give the same file name.
            var path = "screen_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png";
            Application.CaptureScreenshot(path);
        }
    }

    public static int AxisX
    {
        get
        {
            // Left wins over right when both are held; the joystick value is used only when no
            // arrow is held.
            if (Input.GetKey(KeyCode.LeftArrow)) return -1;
            if (Input.GetKey(KeyCode.RightArrow)) return 1;
            return JoysticAxis.AxisX;
        }
    }

    public static int AxisY
    {
        get
        {
            if (Input.GetKey(KeyCode.UpArrow)) return 1;
            if (Input.GetKey(KeyCode.DownArrow)) return -1;
            return JoysticAxis.AxisY;
        }
    }

    public static bool IsControll(string key)
    {
        for (int i = 0; i < Instance.Controlls.Length; i++)
        {
            if (Instance.Controlls[i].Key == key) return Instance.Controlls[i].IsActive;
        }
        return false;
    }

    public static void Activate(string key)
    {
        for (int i = 0; i < Instance.Controlls.Length; i++)
        {
            if (Instance.Controlls[i].Key == key)
            {
                Instance.Controlls[i].IsActive = true;
                Instance._needUpdate = true;
                return;
            }
        }

    }

}
