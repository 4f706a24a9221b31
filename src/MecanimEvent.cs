/*
 * Animator state behaviour that forwards three moments to the animator's GameObject as SendMessage
 * calls: entering the state, exiting it, and reaching a set point in each loop. An empty name
 * sends nothing.
 */
using UnityEngine;

public class MecanimEvent : StateMachineBehaviour
{
	public string EventStateEnter;
	public string EventStateExit;

	public string EventStateFrame;
	public float FramePercent;

	private bool _isComplete = false;
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		_isComplete = false;

		if (!string.IsNullOrEmpty(EventStateEnter))
			animator.SendMessage(EventStateEnter);
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// The fractional part of normalizedTime is the position within the current loop; for
		// example, 2.3 gives 0.3.
		var percent = stateInfo.normalizedTime % 1;

		// Dropping below the mark on the next loop re-arms the frame event, so it fires once per
		// loop. With FramePercent at 0 or less it fires once per entry, and at 1 or more it never
		// fires.
		if (percent < FramePercent)
			_isComplete = false;

		if (percent >= FramePercent && !_isComplete)
		{
			_isComplete = true;

			if (!string.IsNullOrEmpty(EventStateFrame))
				animator.SendMessage(EventStateFrame);
		}
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (!string.IsNullOrEmpty(EventStateExit))
			animator.SendMessage(EventStateExit);
	}
}
