using UnityEngine;

/// <summary>
/// Axes are static, so every subclass instance shares one -1, 0 or 1 state.
/// </summary>
public class JoysticAxis : MonoBehaviour
{	
	public static int AxisX;
	public static int AxisY;
}
