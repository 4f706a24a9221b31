/*
 * Keeps a pool of prefab copies under Root, where an inactive copy counts as free. Get hands out
 * the first inactive copy or grows the pool, GetAndActive also switches the copy on, and HideAll
 * returns every copy by deactivating it. Generate rebuilds the pool from scratch with Count
 * copies.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPull : MonoBehaviour
{
    public GameObject Root;

    public GameObject Prefab;
    public int Count;

    public bool GenerateWithStart;
    public bool ActiveState;

    public List<GameObject> Items = new List<GameObject>();

    public void Start()
    {
        if (GenerateWithStart) Generate();
    }

    public void Generate()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            Destroy(Items[i]);
        }
        Items.Clear();

        for (int i = 0; i < Count; i++)
        {
            var go = NGUITools.AddChild(Root, Prefab);
            go.SetActive(ActiveState);
            Items.Add(go);
        }
    }

    public GameObject Get()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            // Only the object's own active flag counts, not whether its parents are active.
            if (!Items[i].activeSelf) return Items[i];
        }

        // The new copy's active state is left as created; GetAndActive is what switches it on.
        Items.Add( NGUITools.AddChild(Root, Prefab) );
        return Items[Items.Count - 1];
    }

    public GameObject GetAndActive()
    {
        var go = Get();
        go.SetActive(true);
        return go;
    }
    public void HideAll()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].SetActive(false);
        }
    }
}
