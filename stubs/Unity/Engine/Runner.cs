// Stand-in for the Unity engine (UnityEngine): the frame runner (SceneRunner), life cycle, coroutines and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour Owner;
		internal bool Done;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		float _until;
		WWW _www;
		Coroutine _inner;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			_stack.Push(routine);
		}

		// Runs to the next yield that waits.
		internal void Step()
		{
			if (Done || Time.time < _until || _inner != null && !_inner.Done) return;
			if (_www != null) _www.Wait();
			_www = null;
			_inner = null;
			while (!Done)
			{
				var top = _stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
					Done = true;
					return;
				}
				if (!more)
				{
					_stack.Pop();
					Done = _stack.Count == 0;
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator)
				{
					_stack.Push((IEnumerator)y);
					continue;
				}
				if (y is WaitForSeconds) _until = Time.time + ((WaitForSeconds)y)._seconds;
				_www = y as WWW;
				_inner = y as Coroutine;
				return;
			}
		}
	}

	// The host's levers: scene loading, prefab templates, frames and clearing (see the contract).
	public static class SceneRunner
	{
		public static bool Loading;
		internal static readonly List<GameObject> All = new List<GameObject>();
		internal static readonly List<Object> Pending = new List<Object>();
		internal static List<Coroutine> Coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, int, Type), MethodInfo> _methods = new Dictionary<(Type, string, int, Type), MethodInfo>();

		public static IEnumerable<GameObject> Objects
		{
			get { return All.FindAll(g => g.InScene); }
		}

		public static void Activate()
		{
			Loading = false;
			var comps = ActiveComponents();
			foreach (var c in comps)
				if (!c._awake && Live(c))
				{
					c._awake = true;
					Send(c, "Awake");
				}
			foreach (var c in comps) Sync(c);
		}

		public static T Prefab<T>(T obj) where T : Object
		{
			var go = obj as GameObject ?? ((Component)(object)obj).gameObject;
			go._template = true;
			Sync(go);
			return obj;
		}

		public static void Frame(float seconds)
		{
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += seconds;
			Time.frameCount++;
			var comps = ActiveComponents();
			foreach (var c in comps) Begin(c);
			// Coroutines resume before Update here, unlike Unity, which resumes yield-null and
			// WaitForSeconds coroutines after Update and before LateUpdate.
			foreach (var co in Coroutines.ToArray())
				if (!co.Done) co.Step();
			Coroutines.RemoveAll(co => co.Done);
			foreach (var c in comps)
				if (c._on && Begin(c)) Send(c, "Update");
			foreach (var c in comps)
				if (c._on && c is Animator) ((Animator)c).Tick();
			foreach (var c in comps)
				if (c._on) Send(c, "LateUpdate");
			while (Pending.Count > 0)
			{
				var o = Pending[0];
				Pending.RemoveAt(0);
				Kill(o);
			}
			Input.EndFrame();
		}

		public static void Clear()
		{
			foreach (var go in All)
			{
				go._destroyed = true;
				foreach (var c in go._components) c._destroyed = true;
			}
			All.Clear();
			Pending.Clear();
			Coroutines.Clear();
			Resources.Forget();
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Input.Reset();
			Loading = false;
		}

		// Components of active scene objects, a snapshot.
		internal static List<Component> ActiveComponents()
		{
			var list = new List<Component>();
			foreach (var go in All.ToArray())
				if (go.InScene && go.activeInHierarchy) list.AddRange(go._components);
			return list;
		}

		// Start once, before the first Update; true when it may update.
		static bool Begin(Component c)
		{
			if (!c._on) return false;
			if (!c._started)
			{
				c._started = true;
				Send(c, "Start");
			}
			return c._on;
		}

		static bool Live(Component c)
		{
			return !c._destroyed && c.gameObject.InScene && c.gameObject.activeInHierarchy;
		}

		// Brings the components of an object tree in line with their state: Awake when first live (not
		// while Loading), OnEnable/OnDisable when that changes, coroutines stop when the object goes inactive.
		internal static void Sync(GameObject go)
		{
			foreach (var t in go.transform.Tree())
				foreach (var c in t.gameObject._components.ToArray()) Sync(c);
		}

		internal static void Sync(Component c)
		{
			if (Live(c) && !c._awake && !Loading)
			{
				c._awake = true;
				Send(c, "Awake");
			}
			bool on = Live(c) && c._awake && (!(c is Behaviour) || ((Behaviour)c).enabled);
			if (on != c._on)
			{
				c._on = on;
				c.OnRun(on);
				Send(c, on ? "OnEnable" : "OnDisable");
			}
			if (!Live(c) && c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
		}

		internal static void Kill(Object o)
		{
			if (o._destroyed) return;
			var go = o as GameObject;
			if (go == null)
			{
				var c = (Component)o;
				// Destroying a Transform is silently ignored here, while Unity logs an error for
				// it.
				if (c is Transform) return;
				c._destroyed = true;
				Off(c);
				c.gameObject._components.Remove(c);
				return;
			}
			var tree = new List<Transform>(go.transform.Tree());
			foreach (var t in tree) t.gameObject._destroyed = true;
			foreach (var t in tree)
				foreach (var c in t.gameObject._components.ToArray())
				{
					c._destroyed = true;
					Off(c);
				}
			if (go.transform.parent != null) go.transform.parent._children.Remove(go.transform);
			go.transform._parent = null;
			foreach (var t in tree) All.Remove(t.gameObject);
		}

		static void Off(Component c)
		{
			if (c._on)
			{
				c._on = false;
				c.OnRun(false);
				Send(c, "OnDisable");
			}
			if (c._awake) Send(c, "OnDestroy");
			if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
		}

		static void Send(Component c, string message)
		{
			var m = Find(c.GetType(), message, 0);
			if (m != null) Call(c, m, null);
		}

		// An instance method of the type or its bases, public or not, taking count parameters (that fit arg).
		internal static MethodInfo Find(Type type, string name, int count, object arg = null)
		{
			var key = (type, name, count, arg == null ? null : arg.GetType());
			MethodInfo found;
			if (_methods.TryGetValue(key, out found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var ps = m.GetParameters();
					if (m.Name == name && ps.Length == count && (count == 0 || arg == null || ps[0].ParameterType.IsInstanceOfType(arg)))
					{
						found = m;
						break;
					}
				}
			_methods[key] = found;
			return found;
		}

		// Calls a script method; like Unity, an exception in it is logged and the game goes on.
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
				return null;
			}
		}
	}
}
