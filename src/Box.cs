/*
 * A tile that grows in from zero scale after a show time and shrinks to zero at a drop time, then
 * deactivates. It also toggles puddle, inverted-puddle, pepper and money overlay sprites.
 * BoxUpdate must be called each frame: it compares ShowTime and DropTime against Battle.GameTime,
 * where a negative value means nothing is pending. It returns true once the box has hidden itself.
 */
using UnityEngine;

public class Box : MonoBehaviour {

	public UISprite Sprite;
	public int Index;

	public bool IsReverse;

	public bool IsMove;

	public UISprite PuddleObj;
	public UISprite PuddleInvertObj;
	public AnimatedAlpha AnimatedAlpha;
	public UISprite PepperObj;
	public UISprite MoneyObj;

	public bool IsPuddle
	{
		set
		{
			PuddleObj.SetActive(value);
		}
		get
		{
			return PuddleObj.gameObject.activeSelf;
		}
	}
	
	public bool IsPuddleInvert
	{
		set
		{
			PuddleInvertObj.SetActive(value);
		}
		get
		{
			return PuddleInvertObj.gameObject.activeSelf;
		}
	}

	public bool IsMoney
	{
		set
		{
			MoneyObj.gameObject.SetActive(value);
		}
		get
		{
			return MoneyObj.gameObject.activeSelf;
		}
	}

	public bool IsPepper
	{
		set
		{
			PepperObj.gameObject.SetActive(value);
		}
		get
		{
			return PepperObj.gameObject.activeSelf;
		}
	}

	public float DropTime;
	public float ShowTime;

	private Vector3 _from;
	private Vector3 _to;
	private float _time;
	private Transform _transform;
	private bool IsDrop;

	public void Awake()
	{
		_transform = transform;
	}

	public void SetSprite(string spriteName)
	{
		Sprite.spriteName = spriteName;
	}

	public void SetSprite(string spriteName, int depth)
	{
		Sprite.spriteName = spriteName;
		Sprite.depth = depth;

		// Overlays draw above the base sprite: puddles one layer up, pepper and money two layers
		// up.
		PuddleObj.depth = depth + 1;
		PuddleInvertObj.depth = depth + 1;
		PepperObj.depth = depth + 2;
		MoneyObj.depth = depth + 2;
	}


	public void SetColor(Color color)
	{
		Sprite.color = color;
	}

	public void Show(float delay)
	{
		if (delay == 0)
		{
			OnShow();
			return ;
		}

		// Zero scale with _time at 1 holds the box invisible and still until BoxUpdate reaches
		// ShowTime.
		_transform.localScale = Vector3.zero;
		_time = 1;
		ShowTime = delay;
	}

	private void OnShow()
	{
		ShowTime = -1;

		IsDrop = false;
		_time = 0;
		_from = Vector3.zero;
		_to = Vector3.one;
	}

	public void DropAnim()
	{
		DropTime = -1;
		IsDrop = true;
		_time = 0;
		_from = Vector3.one;
		_to = Vector3.zero;
	}

	public void OnFinishTween()
	{
		if(IsDrop)
		{
			gameObject.SetActive(false);
		}
	}

	public void Reset()
	{
		IsPuddle = false;
		IsPuddleInvert = false;
		IsPepper = false;
		IsMoney = false;
	}

	public void SetReadyState()
	{
		// A negative ShowTime keeps BoxUpdate from starting the show tween, so the box stays at
		// full scale.
		ShowTime = -2;
		transform.localScale = Vector3.one;

		_time = 1;
	}

	public bool BoxUpdate()
	{
		if (DropTime >= 0 && Battle.GameTime >= DropTime)
		{
			DropAnim();
		}

		if (ShowTime >= 0 && ShowTime <= Battle.GameTime)
		{
			OnShow();
		}

		if (_time != 1f)
		{
			// At 4 per second a tween lasts 0.25 seconds, about 15 frames at 60 fps.
			_time += Time.deltaTime * 4;

			if (_time >= 1)
			{
				_time = 1;
				_transform.localScale = _to;
				OnFinishTween();
			}
			else
			{
				_transform.localScale = Vector3.Lerp(_from, _to, _time);
			}
		}

		// After DropAnim sets DropTime to -1, this holds once the shrink tween finishes.
		if (DropTime < Battle.GameTime && _time == 1)
		{
			gameObject.SetActive(false);
			return true;
		}

		return false;
	}
}
