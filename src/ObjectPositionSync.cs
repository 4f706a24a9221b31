/*
 * Copies Target's world position onto this object at Start and every frame.
 */
using UnityEngine;

public class ObjectPositionSync : MonoBehaviour {

	public Transform Target;
	public void Start()
	{
		transform.position = Target.position;
	}
	public void Update () {
		transform.position = Target.position;
	}
}
