/*
 * Reveals a list of controls one by one as their delays pass, optionally limited to the first few.
 * _time acts as a state: -2 means idle, -1 means start on the next frame, and 0 or more counts the
 * seconds elapsed.
 */
using UnityEngine;

public class UIControlsShower : MonoBehaviour {
	public bool NativeControl;
	public UIControlSettings[] Settings;

	private float _time;
	private int _max;
	private float _disable;

	public void OnEnable()
	{
		enabled = Settings.Length > 0;
		_max = int.MaxValue;
		_time = NativeControl ? -2 : -1;
		_disable = 0;
		
		foreach (var setting in Settings)
		{
			setting.Control.SetActive(false);
			_disable = Mathf.Max(setting.Delay, _disable);
		}
	}

	public void OnShow(int max)
	{
		OnEnable();
		_time = -1;
		_max = max;
	}

	public void Update()
	{
		if (_time >= 0 && enabled)
		{
			_time += Time.deltaTime;

			for (var i = 0; i < Settings.Length; i++)
			{
				if (i < _max && Settings[i].Delay < _time && !Settings[i].Control.activeSelf)
				{
					Settings[i].Control.SetActive(true);
				}
			}

			// Once every delay has passed, the timer parks at -2 and stops counting. For example,
			// delays of 0.2 and 0.5 stop after 0.5 seconds.
			if (_disable < _time) _time = -2;
		}

		if (_time == -1) _time = 0;
	}

	public void OnDisable()
	{
		foreach (var setting in Settings)
		{
			setting.Control.SetActive(false);
		}
	}
}

[System.Serializable]
public class UIControlSettings
{
	public GameObject Control;
	public float Delay;
}
