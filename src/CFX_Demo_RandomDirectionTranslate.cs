/*
 * Moves the object every frame along a direction chosen once at Start, and optionally adds gravity
 * as an extra displacement.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour {

	public float speed = 30.0f;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	public bool gravity;
	
	private Vector3 dir;

	
	// Use this for initialization
	void Start () {
		dir = new Vector3(Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f)).normalized;
		// Axis components of zero remove motion on that axis, so the default forward axis keeps
		// only z before baseDir is added.
		dir.Scale(axis);
		dir += baseDir;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(dir * speed * Time.deltaTime);
		if(gravity)
			transform.Translate(Physics.gravity * Time.deltaTime);
	}
}
