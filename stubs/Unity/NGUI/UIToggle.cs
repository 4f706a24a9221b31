// Stand-in for NGUI: UIToggle, a checkbox whose change runs its onChange list; toggles of one group are exclusive.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	// Non-zero: switching this one on switches off the active toggles of the same group.
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	private bool _value;

	public bool value
	{
		get
		{
			return _value;
		}
		set
		{
			if (_value == value)
			{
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
}
