/*
 * Fetches a free object from one of several pools, each chosen with equal odds.
 */
using UnityEngine;

public class GameObjectPullList : MonoBehaviour {

	public GameObjectPull[] List;

	public GameObject GetRandom() {
		return List[Random.Range(0, List.Length)].Get();
	}
	
}
