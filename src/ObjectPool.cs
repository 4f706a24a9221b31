/*
 * Creates CountObjects inactive children from randomly chosen prefabs and lends them out. An
 * object counts as free while it is inactive, so callers claim one by activating it and return it
 * by deactivating it.
 */
using UnityEngine;

[System.Serializable]
public class ObjectPool : MonoBehaviour
{
	public int CountObjects;
	public GameObject Root;
	public GameObject[] Prefabs;

	[HideInInspector]
	public GameObject[] Objects;

	public void Init()
	{
		if (Root == null)
			Root = gameObject;

		Objects = new GameObject[CountObjects];
		for (int i = 0; i < Objects.Length; i++)
		{
			Objects[i] = NGUITools.AddChild(Root, Prefabs.RandomItem());
			Objects[i].SetActive(false);
		}
	}

	public bool IsVacant
	{
		get
		{
			for (int i = 0; i < Objects.Length; i++)
				if (!Objects[i].activeSelf)
					return true;

			return false;
		}
	}

	/// <summary>
	/// Returns the first inactive object, or null when all are in use. It does not activate the
	/// object, so two calls without activating give the same one. Init must have run first.
	/// </summary>
	public GameObject GetObject()
	{
		for (int i = 0; i < Objects.Length; i++)
			if (!Objects[i].activeSelf)
				return Objects[i];

		return null;
	}
}
