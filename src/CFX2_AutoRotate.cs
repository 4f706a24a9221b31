using UnityEngine;

public class CFX2_AutoRotate : MonoBehaviour
{

	/// <summary>
	/// Degrees per second per local axis; 40 on Y gives one turn every 9 seconds.
	/// </summary>
	public Vector3 speed = new Vector3( 0f, 40f, 0f );

	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		transform.Rotate( speed * Time.deltaTime );
	}
}
