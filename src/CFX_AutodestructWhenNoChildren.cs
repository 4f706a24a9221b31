using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Checked every frame, so an object spawned without children goes in its first frame.
		if(transform.GetChildCount() == 0)
			Destroy(gameObject);
	}
}
