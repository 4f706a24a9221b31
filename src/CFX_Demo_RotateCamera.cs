/*
 * Orbits the object around rotationCenter about world up while the shared static flag rotating is
 * true.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour {

	public static bool rotating = true;

	public Transform rotationCenter;
	public float speed = 30.0f;
	
	// Update is called once per frame
	void Update () {
		if(rotating)
			transform.RotateAround(rotationCenter.position, Vector3.up, speed * Time.deltaTime);
	}
}
