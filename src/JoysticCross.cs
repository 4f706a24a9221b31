/*
 * Turns a mouse press on a joystick graphic into a four-way direction. While button 0 is held,
 * each frame the pointer ray is cast onto the plane through the joystick and the hit is taken into
 * joystick local space. Hits within Radius set AxisX or AxisY to -1, 0 or 1 and show the matching
 * arrow object. Releasing the button or disabling the component zeroes the axes and hides all
 * arrows.
 */
using UnityEngine;

public class JoysticCross : JoysticAxis
{
	public Transform joystick;
	public Camera Cam;
	public float Sens = 0.3f;
	
	public GameObject Left;
	public GameObject Right;
	public GameObject Down;
	public GameObject Up;
	
	public Color DeactiveColor;
	public Color ActiveColor;
	
	public float Radius;
	Plane plane;
	int cntFrame = 0;
	int cntFramePressed = 0;

	Vector3 prevPos = Vector3.zero;
	Transform mTrans;
	void Awake()
	{
		mTrans = transform;
	}
	void Start()
	{
		plane = new Plane(transform.forward, transform.position);
	}
	void OnPress (bool pressed)
	{
		AxisX = 0;
		AxisY = 0;
		if(pressed)
		{
			prevPos = Vector3.zero;
			CalcPositionCenter();
		}
		else
		{
			Up.SetActive(false);
			Down.SetActive(false);
			Left.SetActive(false);
			Right.SetActive(false);
		}
	}
	void OnDisable()
	{
		OnPress(false);
	}

	public Vector2 delta;
	public void OnDrag(Vector2 delta)
	{
		CalcPositionCenter();
	}
	bool isPressed = false;
	public void Update()
	{
		if(Input.GetMouseButtonDown(0)){
			OnPress(true);
			isPressed = true;
		}
		
		if(Input.GetMouseButtonUp(0)){
			OnPress(false);
			isPressed = false;
		}
		if(isPressed){
			CalcPositionCenter();
		}
	}

	private void CalcPositionCenter ()
	{
		Ray pressRay = Cam.ScreenPointToRay(Input.mousePosition);
		float dist = 0;
		Vector3 newPosOnLocal = prevPos;
		if (plane.Raycast(pressRay, out dist))
		{
			newPosOnLocal = joystick.InverseTransformPoint(pressRay.GetPoint(dist));
		}
		
		// Outside Radius nothing is updated, so the last direction and arrows stay as they were.
		if (newPosOnLocal.magnitude > Radius)
			return;

		SendMessageOnJoystick(newPosOnLocal);
	}
	void SendMessageOnJoystick(Vector3 newPos)
	{
		float x = newPos.x / Radius;
		float y = newPos.y / Radius;
		delta = new Vector2(x,y);
		prevPos = newPos;

		AxisX = 0;
		AxisY = 0;
	
		// Only the larger component survives, so there are no diagonals, and on a tie x is
		// dropped. With Radius 100 and a hit at (50, 20), delta becomes (0.5, 0) and, with Sens
		// 0.3, AxisX is 1.
		if(Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
		{
			delta.y = 0;
		}
		else
		{
			delta.x = 0;
		}
		
		if(delta.x > Sens)
		{
			AxisX = 1;
			Right.SetActive(true);
		}
		else
		{
			Right.SetActive(false);
		}
		if(delta.x < -Sens)
		{
			AxisX = -1;
			Left.SetActive(true);
		}
		else
		{
			Left.SetActive(false);
		}
		if(delta.y > Sens)
		{
			AxisY = 1;
			Up.SetActive(true);
		}
		else
		{
			Up.SetActive(false);
		}
		if(delta.y < -Sens)
		{
			AxisY = -1;
			Down.SetActive(true);
		}
		else
		{
			Down.SetActive(false);
		}
	}
}
