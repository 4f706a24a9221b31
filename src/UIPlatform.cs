/*
 * On enable, activates either the touch controls or the key controls depending on
 * AApplication.IsTouch, and deactivates the other set.
 */
using UnityEngine;

public class UIPlatform : MonoBehaviour
{
    public bool OnlyOne;
    public GameObject[] TouchCtrl;
    public GameObject[] KeyCtrl;

    public void OnEnable()
    {
        if (!enabled) return;
        if( AApplication.IsTouch() )
        {
            UnityExtension.SetActive(TouchCtrl, true);
            UnityExtension.SetActive(KeyCtrl, false);
        }
        else
        {
            UnityExtension.SetActive(TouchCtrl, false);
            UnityExtension.SetActive(KeyCtrl, true);
        }
        // With OnlyOne set, the component disables itself, so later activations of the object do
        // not switch the controls again.
        if (OnlyOne) enabled = false;
    }
}
