/*
 * Extension helpers for Unity objects: switching activity on arrays and components, clearing
 * children, random and bounds-checked picks from lists and arrays, instantiating prefabs under a
 * parent, deriving colors with changed channels, and visiting direct children. Color is a struct,
 * so the Color methods change a copy and callers must use the returned value.
 */
using UnityEngine;
using System.Collections.Generic;

public static class UnityExtension {

	/// <summary>
	/// Null entries, including destroyed objects, are skipped.
	/// </summary>
	public static void SetActive(this GameObject[] objects, bool active) {
		foreach (GameObject item in objects) {
            if (item != null) item.SetActive(active);
		}
	}

	public static void SetActive(this Component[] objects, bool active) {
		foreach (Component item in objects) {
            if (item != null) item.SetActive(active);
		}
	}

	/// <summary>
	/// Acts on the whole GameObject, so every component on it is switched together.
	/// </summary>
	public static void SetActive(this Component obj, bool active) {
		obj.gameObject.SetActive(active);
	}

	/// <summary>
	/// Reports the object's own flag, so an object under an inactive parent can still return true.
	/// </summary>
	public static bool GetActive(this Component obj) {
		return obj.gameObject.activeSelf;
	}

	public static void DestroyAllChildren(this Transform obj) {
		for (int i = obj.childCount - 1; i >= 0; i--)
		{
			var child = obj.GetChild(i);
			if(child != null) {
				// Unparenting removes the child from the hierarchy at once, while Destroy takes
				// effect at the end of the frame.
				child.parent = null;
				Component.Destroy(child.gameObject);
			}
		}
	}

	/// <summary>
	/// The upper bound is exclusive for ints, so any index from 0 to Length - 1 can come out.
	/// </summary>
	public static int RandomIndex(this object[] list) {
		return Random.Range(0, list.Length);
	}
	public static int RandomIndex<T>(this List<T> list) {
		return Random.Range(0, list.Count);
	}

	/// <summary>
	/// Null or empty input gives default(T) rather than throwing.
	/// </summary>
	public static T RandomItem<T>(this T[] list) {
		if(list == null || list.Length == 0) return default(T);
		return list[Random.Range(0, list.Length)];
	}

	public static T RandomItem<T>(this List<T> list) {
		if(list == null || list.Count == 0) return default(T);
		return list[Random.Range(0, list.Count)];
	}

	/// <summary>
	/// Any index out of range, including a negative one, gives default(T).
	/// </summary>
	public static T GetItemOrNull<T>(this T[] list, int index) {
		if(list == null || list.Length == 0 || index < 0 || index >= list.Length) return default(T);
		return list[index];
	}

	public static T GetItemOrNull<T>(this List<T> list, int index) {
		if(list == null || list.Count == 0 || index < 0 || index >= list.Count) return default(T);
		return list[index];
	}

    /// <summary>
    /// Does the same as ATools.AddChild with a prefab: sets the parent, resets the local transform
    /// and copies the layer.
    /// </summary>
    public static GameObject AddPrefab(this GameObject parent, GameObject prefab)	{
        var go = (GameObject) Object.Instantiate(prefab);
        if (go != null && parent != null) {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

	public static GameObject Create(this GameObject prefab, GameObject parent) {
        return Create(prefab, Vector3.zero, parent);
    }

	public static GameObject Create(this GameObject prefab, Vector3 localPosition) {
        return Create(prefab, localPosition, null);
    }

	/// <summary>
	/// The prefab's own local offset, rotation and scale are applied before parenting. Assigning
	/// transform.parent keeps the world placement, so when a parent is given, localPosition ends up
	/// acting as a world position.
	/// </summary>
	public static GameObject Create(this GameObject prefab, Vector3 localPosition, GameObject parent) {
        var go = Object.Instantiate(prefab, localPosition, Quaternion.identity) as GameObject;
		if(go != null) {
			var pTransform = go.transform;
			var rTransform = prefab.transform;
			pTransform.localPosition = localPosition + rTransform.localPosition;
            pTransform.localRotation = rTransform.localRotation;
            pTransform.localScale = rTransform.localScale;
			if(parent != null) {
				pTransform.parent = parent.transform;
				go.layer = parent.layer;
			}			
		}

        return go;
    }

	/// <summary>
	/// Only the channels given a value are replaced; e.g. New(null, null, null, 0.5f) keeps the RGB
	/// values and sets alpha to 0.5.
	/// </summary>
	public static Color New(this Color color, float? r, float? g, float? b, float? a) {
		if(r.HasValue) color.r = r.Value;
		if(g.HasValue) color.g = g.Value;
		if(b.HasValue) color.b = b.Value;
		if(a.HasValue) color.a = a.Value;
		return color;
	}

	public static Color New(this Color color, float a) {
		color.a = Mathf.Clamp(a, 0, 1);
		return color;
	}

	/// <summary>
	/// Shifts alpha and clamps it; e.g. an alpha of 0.8 plus 0.5 gives 1, and 0.8 minus 1 gives 0.
	/// </summary>
	public static Color Add(this Color color, float a) {
		color.a = Mathf.Clamp(color.a + a, 0, 1);
		return color;
	}

    public static void ExEachChild(this Transform tr, System.Action<Transform> func) {
        for (int i = 0; i < tr.childCount; i++)
        {
            func.Invoke(tr.GetChild(i));
        }
    }

    /// <summary>
    /// Visits direct children only, not deeper descendants.
    /// </summary>
    public static void ExEachChild(this GameObject obj, System.Action<GameObject> func) {
        Transform tr = obj.transform;
        for (int i = 0; i < tr.childCount; i++)
        {
            func.Invoke(tr.GetChild(i).gameObject);
        }
    }

	/// <summary>
	/// Children without a T still trigger the callback, with a null argument.
	/// </summary>
	public static void ExEachChild<T>(this Transform tr, System.Action<T> func) where T : Component {
        for (int i = 0; i < tr.childCount; i++)
        {
			var child = tr.GetChild(i);
			var comp = child.GetComponent<T>();
            func.Invoke(comp);
        }
    }

}
