// Stand-in for the Unity engine (UnityEngine): Object (with Instantiate's copying), Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;
		string _name = "";

		public string name
		{
			get { var c = this as Component; return c != null && (object)c._gameObject != null ? c._gameObject.name : _name; }
			set { var c = this as Component; if (c != null && (object)c._gameObject != null) c._gameObject.name = value; else _name = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a._destroyed, bn = (object)b == null || b._destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public override bool Equals(object o)
		{
			return o is Object ? this == (Object)o : o == null && _destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// Destroyed at the end of the (next) frame.
		public static void Destroy(Object obj)
		{
			if (obj != null) SceneRunner.Pending.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj != null) SceneRunner.Kill(obj);
		}

		/// <summary>
		/// Does nothing here, unlike Unity, which keeps the target through scene loads;
		/// SceneRunner.Clear marks every object destroyed alike.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static Object Instantiate(Object original)
		{
			// Only a GameObject or a Component can be cloned here; unlike Unity, which also copies
			// other objects such as a ScriptableObject, any other Object fails the cast in
			// Cloner.Clone.
			return Cloner.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, null);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (var c in SceneRunner.ActiveComponents())
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var c in SceneRunner.ActiveComponents())
				if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		[NonSerialized] internal bool _awake, _on, _started;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null) { _gameObject.SendMessage(methodName, value); }

		// Engine components' own reaction to becoming active and enabled, or not (before the script messages).
		internal virtual void OnRun(bool on)
		{
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set { if (_enabled == value) return; _enabled = value; if ((object)_gameObject != null) SceneRunner.Sync(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			SceneRunner.Coroutines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)SceneRunner.Find(GetType(), methodName, 0).Invoke(this, null));
		}

		public void StopAllCoroutines()
		{
			foreach (var co in SceneRunner.Coroutines)
				if (co.Owner == this) co.Done = true;
		}
	}

	public class ScriptableObject : Object
	{
	}
}

namespace UnityEngine
{
	// Instantiate: copies a GameObject tree with its components' fields; references into the
	// original tree are pointed at the matching parts of the copy.
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = Tree(src.transform, null, map);
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, typeof(Component), map);
			root.name = src.name + "(Clone)";
			root.position = position ?? src.transform.position;
			root.rotation = rotation ?? src.transform.rotation;
			SceneRunner.Sync(root.gameObject);
			return (Object)map[original];
		}

		static Transform Tree(Transform src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name);
			go.layer = src.gameObject.layer;
			go._activeSelf = src.gameObject.activeSelf;
			var t = go.transform;
			t.localPosition = src.localPosition;
			t.localRotation = src.localRotation;
			t.localScale = src.localScale;
			t._parent = parent;
			if (parent != null) parent._children.Add(t);
			map[src.gameObject] = go;
			map[src] = t;
			foreach (var c in src.gameObject._components)
				if (!(c is Transform))
				{
					var d = (Component)Activator.CreateInstance(c.GetType(), true);
					d._gameObject = go;
					go._components.Add(d);
					map[c] = d;
				}
			foreach (var child in src._children) Tree(child, t, map);
			return t;
		}

		// Copies the fields declared below `stop`, leaving [NonSerialized] ones and those holding other
		// kinds of objects (dictionaries, delegates...) as the copy's constructor made them.
		static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map)
		{
			for (var t = from.GetType(); t != stop && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
				{
					// Every instance field not marked [NonSerialized] is copied, including private
					// ones and auto-property backing fields, unlike Unity, which copies only
					// serialized fields, so there private fields without [SerializeField] start at
					// their defaults.
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					object v = f.GetValue(from), copy;
					if (Copy(v, map, out copy)) f.SetValue(to, copy);
				}
		}

		static bool Copy(object v, Dictionary<object, object> map, out object copy)
		{
			copy = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			object known;
			if (map.TryGetValue(v, out known))
			{
				copy = known;
				return true;
			}
			var type = v.GetType();
			if (v is Object && !(v is StateMachineBehaviour)) return true;
			var arr = v as Array;
			if (arr != null)
			{
				if (arr.Rank != 1) return false;
				var a = Array.CreateInstance(type.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
				{
					object e;
					if (Copy(arr.GetValue(i), map, out e)) a.SetValue(e, i);
				}
				copy = a;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)v)
				{
					object e;
					list.Add(Copy(item, map, out e) ? e : null);
				}
				copy = list;
				return true;
			}
			if (!(v is StateMachineBehaviour) && (type.Assembly == typeof(object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false))) return false;
			copy = type.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			map[v] = copy;
			CopyFields(v, copy, typeof(object), map);
			return true;
		}
	}
}
