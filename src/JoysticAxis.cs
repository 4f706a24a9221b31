/*
 * Static axis values that InputCtrl falls back on when no arrow key is held; both start at zero.
 */
using UnityEngine;

public class JoysticAxis : MonoBehaviour {

	public static int AxisX = 0;
	public static int AxisY = 0;

	public JoysticAxis () {
		
	}
}
