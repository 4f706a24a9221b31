/*
 * Static helpers for scenes and randomness: creating children under a parent with a reset local
 * transform, destroying objects in a way that works both in play mode and in the editor, and
 * drawing distinct random integers from a range.
 */
using System.Collections.Generic;
using UnityEngine;

public class ATools {

    public ATools() {
    }
    
    /// <summary>
    /// Walks the children from the last index down, so removals don't shift the indexes still to
    /// visit.
    /// </summary>
    public static void RemoveAllChildren(Transform parent) {
        for (int i = parent.childCount - 1; i >= 0; i--)
            Destroy(parent.GetChild(i).gameObject);
    }

    public static int[] RandomUniqueArray(int count, int min, int max, int? requiredNumber = null) {
        // Random.Range with ints excludes max, so the range holds max - min values; if that is
        // fewer than count, the method returns null.
        if(max - min < count) return null;

        HashSet<int> set = new HashSet<int>();
        while (set.Count != count) {
            int number = Random.Range(min, max);
            if(!set.Contains(number)) set.Add(number);
        }
        int[] result = new int[count];
        // The order follows the set's enumeration; e.g. count 3 over 0..4 might give {4, 0, 2}.
        set.CopyTo(result);

        // If the required number wasn't drawn, it overwrites a random slot, so it appears exactly
        // once and the values stay distinct.
        if(requiredNumber.HasValue && !set.Contains(requiredNumber.Value)) {
            result[Random.Range(0, count)] = requiredNumber.Value;
        }

        return result;
    }

    /// <summary>
    /// Note that max comes before min here. The window spans count on each side of number, clamped
    /// to min..max; e.g. number 10 and count 3 give 7..12 (13 is excluded), with 10 guaranteed.
    /// </summary>
    public static int[] RandomUniqueArrayForNumber(int number, int count, int max, int min) {
        int rangeMin = number - count;
        if(rangeMin < min) rangeMin = min;

        int rangeMax = number + count;
        if(rangeMax > max) rangeMax = max;

        return RandomUniqueArray(count, rangeMin, rangeMax, number);
    }

    /// <summary>
    /// Assigning transform.parent keeps the world placement, so local position, rotation and scale
    /// are reset afterwards, and the child takes the parent's layer. A null parent leaves the new
    /// object at the root.
    /// </summary>
    public static GameObject AddChild(GameObject parent)	{
        GameObject go = new GameObject();
        if (parent != null) {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)	{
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

    /// <summary>
    /// In play mode a GameObject is unparented first, so it leaves its parent's child list at once,
    /// while Object.Destroy itself waits until the end of the frame; outside play mode the object
    /// is destroyed immediately.
    /// </summary>
    public static void Destroy(Object obj) {
        if (obj != null)
        {
            if (Application.isPlaying)
            {
                if (obj is GameObject) 
                {
                    GameObject go = obj as GameObject;
                    go.transform.parent = null;
                }
                Object.Destroy(obj);
            }else Object.DestroyImmediate(obj);
        }
    }

    /// <summary>
    /// Destruction is immediate only inside the editor; in a player build it falls back to the
    /// deferred Object.Destroy.
    /// </summary>
    public static void DestroyImmediate(Object obj) {
        if (obj != null)
        {
            if (Application.isEditor) Object.DestroyImmediate(obj);
            else Object.Destroy(obj);
        }
    }

}
