// Stand-in for NGUI: UIToggle, a checkbox whose change runs its onChange list; toggles of one group are exclusive.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	// Non-zero: switching this one on switches off the active toggles of the same group.
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	private bool _value;
	private bool _started;

	public bool value
	{
		get
		{
			return _value;
		}
		set
		{
			// Before its Start a toggle only stores the value, without telling its listeners.
			if (!_started || _value == value)
			{
				_value = value;
				return;
			}
			if (value && group != 0)
			{
				foreach (var t in FindObjectsOfType<UIToggle>())
				{
					if (t != this && t.group == group)
					{
						t.value = false;
					}
				}
			}
			_value = value;
			EventDelegate.Execute(onChange);
		}
	}

	void Start()
	{
		_started = true;
	}
}
