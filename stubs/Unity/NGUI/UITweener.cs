// Stand-in for NGUI: UITweener and TweenPosition, TweenScale, TweenAlpha, run over their duration in Update.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;
	public float duration = 1f;
	// As in NGUI, tweens run on real time by default, so they move while Time.timeScale is 0.
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public float tweenFactor;
	private int _direction = 1;

	public void AddOnFinished(EventDelegate.Callback del)
	{
		onFinished.Add(new EventDelegate(del));
	}

	public void PlayForward()
	{
		_direction = 1;
		enabled = true;
	}

	public void PlayReverse()
	{
		_direction = -1;
		enabled = true;
	}

	// Back to the start of the current direction: 0 forward, 1 reverse.
	public void ResetToBeginning()
	{
		tweenFactor = _direction < 0 ? 1f : 0f;
		OnUpdate(tweenFactor);
	}

	public void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		tweenFactor += duration > 0f ? delta / duration * _direction : _direction;
		if (style == Style.Loop && (tweenFactor > 1f || tweenFactor < 0f))
		{
			tweenFactor -= Mathf.Floor(tweenFactor);
		}
		else if (style == Style.PingPong && (tweenFactor > 1f || tweenFactor < 0f))
		{
			tweenFactor = tweenFactor > 1f ? 2f - tweenFactor : -tweenFactor;
			_direction = -_direction;
		}
		bool done = style == Style.Once && (_direction > 0 ? tweenFactor >= 1f : tweenFactor <= 0f);
		tweenFactor = Mathf.Clamp01(tweenFactor);
		OnUpdate(tweenFactor);
		if (done)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

// Fades the widget or panel on its object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		var rect = GetComponent<UIRect>();
		if (rect != null)
		{
			rect.alpha = Mathf.Lerp(from, to, factor);
		}
	}
}
