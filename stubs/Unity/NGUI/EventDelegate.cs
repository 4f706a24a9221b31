// Stand-in for NGUI: EventDelegate, a callback or a target's named method as Inspector lists hold them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	private Callback _callback;

	public EventDelegate(Callback call)
	{
		_callback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (_callback != null)
		{
			_callback();
		}
		else if (target != null)
		{
			var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			target.GetType().GetMethod(methodName, flags, null, Type.EmptyTypes, null).Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public static void Execute(List<EventDelegate> list)
	{
		// A null list throws here, whereas NGUI's Execute does nothing for a null list.
		foreach (var d in list.ToArray())
		{
			d.Execute();
		}
	}
}
