/*
 * Finds the scene's T on first use and caches it. A destroyed cached object compares as null,
 * which prompts a fresh search, and with none present Instance is null.
 */
using UnityEngine;

public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour {

	protected static T _instance;
	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
			}

			return _instance;
		}
	}

}
