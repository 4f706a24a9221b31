/*
 * Plays the named animation state forward whenever this object is enabled.
 */
using UnityEngine;

public class PlayEnableAnimation : MonoBehaviour
{
	public string state;

	private void OnEnable()
	{
		ActiveAnimation.Play(this.GetComponent<Animation>(), state, AnimationOrTween.Direction.Forward);
	}
}
