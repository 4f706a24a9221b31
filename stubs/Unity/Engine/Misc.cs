// Stand-in for the Unity engine (UnityEngine): Debug, Application, Screen, SleepTimeout, settings, Camera, Renderer, Collider, ParticleSystem, Social, attributes, enums.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, WSAPlayerARM = 20, BlackBerryPlayer = 22
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to standard output with no stack trace or context object, unlike Unity, which
		/// logs to its console; the warning and error forms only add a text prefix.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }

		public static RuntimePlatform platform
		{
			// Only the three desktop players are ever reported, picked from the host OS, unlike
			// Unity, which also reports editors and mobile platforms.
			get { return RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
		}

		// From the user's culture: Russian or English (the languages the game has), else Unknown.
		public static SystemLanguage systemLanguage
		{
			get
			{
				var l = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				return l == "ru" ? SystemLanguage.Russian : l == "en" || l == "iv" ? SystemLanguage.English : SystemLanguage.Unknown;
			}
		}

		// The player's quit: prefs are written, then `quitting` tells the host.
		public static event Action quitting;

		/// <summary>
		/// Unlike Unity, which ends the player, this returns and the process keeps running, so the
		/// host has to stop on `quitting`.
		/// </summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			Debug.Log("Application.Quit");
			if (quitting != null) quitting();
		}

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		public static void CaptureScreenshot(string filename) { Debug.Log("Application.CaptureScreenshot " + filename + " (nothing is drawn here)"); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size, unlike Unity, which reports the current window or display size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static int sleepTimeout = -2;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	// An orthographic camera: its view is 2 * orthographicSize tall around its position, looking along forward.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		// The first enabled camera on an active scene object.
		public static Camera main
		{
			get
			{
				// Any enabled camera qualifies, unlike Unity, which looks for the camera tagged
				// MainCamera.
				foreach (var c in SceneRunner.ActiveComponents())
					if (c is Camera && ((Camera)c).enabled) return (Camera)c;
				return null;
			}
		}

		float Aspect { get { return rect.width * Screen.width / (rect.height * Screen.height); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = (position.x - rect.x * Screen.width) / (rect.width * Screen.width) * 2 - 1;
			float ny = (position.y - rect.y * Screen.height) / (rect.height * Screen.height) * 2 - 1;
			var t = transform;
			return new Ray(t.position + t.rotation * new Vector3(nx * orthographicSize * Aspect, ny * orthographicSize, 0), t.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((p.x / (orthographicSize * Aspect) + 1) / 2 * rect.width * Screen.width + rect.x * Screen.width,
				(p.y / orthographicSize + 1) / 2 * rect.height * Screen.height + rect.y * Screen.height, p.z);
		}
	}

	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
	}

	// Plays for duration seconds of game time (from activation, as "play on awake", or from Play).
	public class ParticleSystem : Component
	{
		public float duration = 5;
		public bool enableEmission = true;
		[NonSerialized] float _end = -1;

		public void Play(bool withChildren = true)
		{
			foreach (var p in Systems(withChildren)) p._end = Time.time + p.duration;
		}

		public void Stop(bool withChildren = true)
		{
			foreach (var p in Systems(withChildren)) p._end = -1;
		}

		public bool IsAlive(bool withChildren = true)
		{
			foreach (var p in Systems(withChildren))
				if (Time.time < p._end) return true;
			return false;
		}

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}

		internal override void OnRun(bool on)
		{
			_end = on ? Time.time + duration : -1;
		}
	}

	// The sign-in service: nobody is signed in here, so reports are logged and fail.
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social.ReportProgress " + achievementID + " " + progress);
			if (callback != null) callback(false);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	// AddComponent adds the required components first.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
