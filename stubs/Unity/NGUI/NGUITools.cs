// Stand-in for NGUI: NGUITools.AddChild and ActiveAnimation.Play.
using System;
using UnityEngine;

public static class NGUITools
{
	// An instance of prefab under parent, at its origin with unit scale, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			var t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}

public class ActiveAnimation : MonoBehaviour
{
	// Plays the named clip from its start (Forward) or from its end backwards (Reverse). The
	// AnimationOrTween.Direction enum lives in the game's own code, so its value comes as an Enum
	// and its sign (Reverse -1, Forward 1) tells the way.
	public static void Play(Animation anim, string clipName, Enum playDirection)
	{
		bool reverse = Convert.ToInt32(playDirection) < 0;
		var state = anim[clipName];
		state.speed = reverse ? -1f : 1f;
		state.time = reverse ? state.length : 0f;
		anim.Play(clipName);
	}
}
