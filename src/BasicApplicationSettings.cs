/*
 * Applies the vsync, frame-rate cap and screen-sleep settings from the inspector once, at Start.
 */
using UnityEngine;

public class BasicApplicationSettings : MonoBehaviour {

    public int VSyncCount;
    public bool NoSleep;
    public int TargetFrameRate = 30;

    public void Start() {
        QualitySettings.vSyncCount = VSyncCount;
        // Zero leaves the engine's own frame rate untouched.
        if(TargetFrameRate != 0)
            Application.targetFrameRate = TargetFrameRate;
        if(NoSleep)
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
