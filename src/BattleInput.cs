/*
 * Turns a drag into a diagonal move on Battle: OnDrag sums the drag while pressed, and on release
 * OnPress classifies the summed direction. A release that fits no diagonal is sent as a jump.
 * Update adds keyboard shortcuts for special, pepper, toggling a CharacterAI on the player, and
 * stepping to the next box.
 */
using Assets.Scripts.AI;
using UnityEngine;

public class BattleInput : MonoBehaviour
{
    public float Sens = 0.3f;
    public Battle Ctrl;

    private bool _moved;

    private Vector2 _delta;

    /// <summary>
    /// The delta is normalized before being compared with Sens, so both components must exceed 0.3
    /// in size. A drag of (1, 1) becomes about (0.71, 0.71) and moves TopRight. A drag of (1, 0.1)
    /// fails every test and becomes Jump, as does a tap with no drag. InvertInput flips the
    /// direction first.
    /// </summary>
    public void OnPress(bool value)
    {
        if (value)
        {
            _delta.Set(0, 0);
        }
        else
        {
            _delta.Normalize();
            if (Game.Data.User.InvertInput) {
                _delta *= -1;
            }

            if (_delta.x > Sens && _delta.y > Sens)
            {
                Ctrl.Move(-Ctrl.BoxDeltaX, Ctrl.BoxDeltaY, LineDirection.TopRight);
                _delta.Set(0, 0);
                _moved = true;
                ASound.Play("swipe_01");
            }
            else if (_delta.x < -Sens && _delta.y < -Sens)
            {
                Ctrl.Move(Ctrl.BoxDeltaX, -Ctrl.BoxDeltaY, LineDirection.BottomLeft);
                _delta.Set(0, 0);
                _moved = true;
                ASound.Play("swipe_02");
            }
            else if (_delta.x > Sens && _delta.y < -Sens) {
                Ctrl.Move(-Ctrl.BoxDeltaX, -Ctrl.BoxDeltaY, LineDirection.BottomRight);
                _delta.Set(0, 0);
                _moved = true;
                ASound.Play("swipe_02");
            }
            else if (_delta.x < -Sens && _delta.y > Sens) {
                Ctrl.Move(Ctrl.BoxDeltaX, Ctrl.BoxDeltaY, LineDirection.TopLeft);
                _delta.Set(0, 0);
                _moved = true;
                ASound.Play("swipe_01");
            }
            else
            {
                Ctrl.Jump();
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            Ctrl.Player.ActivateSpecial();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Ctrl.Player.ActivatePepper();
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            var ai = Ctrl.Player.GetComponent<CharacterAI>();
            if (ai == null)
            {
                Ctrl.Player.gameObject.AddComponent<CharacterAI>();
            }
            else {
                Destroy(ai);
            }
        }

        if (Input.GetKeyDown(KeyCode.W) && Ctrl.Player.IsStay)
        {
            Ctrl.Player.MoveContinue(Ctrl.Player.current.Next.Object.transform.localPosition);
        }
    }

    public void OnDrag(Vector2 delta)
    {
        _delta += delta;
    }


}
