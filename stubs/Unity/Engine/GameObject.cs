// Stand-in for the Unity engine (UnityEngine): GameObject.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _template;
		internal bool _activeSelf = true;
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			var t = new Transform();
			t._gameObject = this;
			_components.Add(t);
			SceneRunner.All.Add(this);
		}

		public Transform transform { get { return (Transform)_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { var p = transform.parent; return _activeSelf && !_destroyed && (p == null || p.gameObject.activeInHierarchy); }
		}

		// In the scene: not destroyed and not inside a prefab template.
		internal bool InScene
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
					if (t.gameObject._template) return false;
				return !_destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			_activeSelf = value;
			SceneRunner.Sync(this);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (var t in transform.Tree()) t.gameObject._activeSelf = state;
			SceneRunner.Sync(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			// Unity's RequireComponent can name three types, but this stub adds only the types in
			// m_Type0 and m_Type1.
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var need in new[] { r.m_Type0, r.m_Type1 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			var c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			_components.Add(c);
			SceneRunner.Sync(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in _components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in _components)
				if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			var all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			foreach (var t in transform.Tree())
				if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}

		// Calls the method on every component of an active object, public or not, with no or one argument;
		// like Unity, an inactive object has no receivers, and no receiver is logged as an error.
		public void SendMessage(string methodName, object value = null)
		{
			bool found = false;
			if (activeInHierarchy)
				foreach (var c in _components.ToArray())
				{
					if (c._destroyed) continue;
					MethodInfo m = value == null ? SceneRunner.Find(c.GetType(), methodName, 0) : null;
					if (m == null) m = SceneRunner.Find(c.GetType(), methodName, 1, value) ?? SceneRunner.Find(c.GetType(), methodName, 0);
					if (m == null) continue;
					found = true;
					SceneRunner.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
				}
			if (!found)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// An active scene object by name, or by a path of names with '/'.
		public static GameObject Find(string name)
		{
			var parts = name.Trim('/').Split('/');
			foreach (var go in SceneRunner.All)
			{
				if (!go.InScene || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				var t = go.transform;
				int i = parts.Length - 2;
				for (; i >= 0 && t.parent != null && t.parent.name == parts[i]; i--) t = t.parent;
				if (i < 0 && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}
	}
}
