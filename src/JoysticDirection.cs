/*
 * Sets AxisX and AxisY to -1, 0 or 1 from a joystick vector, checking each axis against Sens on
 * its own so diagonals are possible; Instance holds the last one to wake.
 */
using UnityEngine;

public class JoysticDirection : JoysticAxis
{
	public static JoysticDirection Instance;
	public float Sens = 0.3f;
	public void Awake() {
		Instance = this;
	}
	public void Start()
	{
	}
	public void OnJoystick(Vector2 _delta)
	{
		AxisX = 0;
		AxisY = 0;
		if(_delta.x > Sens){
			AxisX = 1;
		}
		if(_delta.x < -Sens){
			AxisX = -1;
		}
		if(_delta.y > Sens){
			AxisY = 1;
		}
		if(_delta.y < -Sens){
			AxisY = -1;
		}
	}
	public void OnPress(){
		AxisX = 0;
		AxisY = 0;
	}
}
