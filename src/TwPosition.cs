/*
 * Moves localPosition from From to To over Duration seconds, once or looping, starting at the
 * fraction given by the current distance from From.
 */
using UnityEngine;

public class TwPosition : MonoBehaviour
{
	public Vector3 From;
	public Vector3 To;
	
	public float Duration;
	public bool Loop;
	
	Transform _transform;
	float _time;
	public void Awake()
	{
		_transform = transform;
	}
	public void Start()
	{
		if(Duration == 0)
			Duration = 0.01f;

		Vector3 p = _transform.localPosition;
		_time = (p - From).magnitude / (To - From).magnitude;
	}
	public void Update () 
	{
		if(_time >= 0)
		{
			_time += Time.deltaTime / Duration;
			if(_time > 1)
			{
				if(Loop)
					_time--;
				else
					_time = 1;
			}
			
			_transform.localPosition = Vector3.Lerp(From, To, _time);
			
			// A progress of -1 stops Update once a single pass has ended at To.
			if(_time == 1 && !Loop)
				_time = -1;
		}
	}
}
