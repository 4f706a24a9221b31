/*
 * Greys out a sprite and turns off its collider while the user's tutorial is incomplete,
 * rechecking each time the object is enabled.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class PvPDisabler : MonoBehaviour
    {
        public UISprite Back;
        public Collider Collider;

        public void OnEnable()
        {
            Back.color = Game.Data.User.TutorialComplete ? Color.white : Color.gray;
            Collider.enabled = Game.Data.User.TutorialComplete;
        }
    }
}
