/*
 * Runs a sprite through a repeating cycle: pick a random sprite and play the alpha tween forward,
 * glide from StartMove to TargetMove, then play the tween in reverse at the target and start over.
 * TimeMove and IsMove hold the phase. 0 and false means idle and ready to restart, IsMove true
 * means gliding, and TimeMove 1 means waiting for the reverse tween to finish.
 */
using UnityEngine;

public class ObjectMover : MonoBehaviour
{
	public Vector3 StartMove;
	public Vector3 TargetMove;
	public float TimeMove = 0;
	public float SpeedMove = 1;
	public bool IsMove = false;

	public TweenAlpha Tween;
	public UISprite Texture;

	private readonly string[] _battleObjects = {
		"apple",
		"bank_1",
		"bank_2",
		"bank_3",
		"blender",
		"box",
		"cabbage",
		"coffee",
		"dripping_pan",
		"grill",
		"ice_1",
		"ice_2",
		"ice_3",
		"mixer",
		"multivarka",
		"pan",
		"salad",
		"spaghetti",
		"toaster",
		"tray"
	};

	private Transform _transform;

	public void Awake()
	{
		_transform = transform;
		// TweenFinished runs after both forward and reverse plays. Only a finish that arrives with
		// TimeMove at 1, after the glide, resets it.
		Tween.AddOnFinished(TweenFinished);
	}

	public void Update()
	{
		if (TimeMove == 0 && !IsMove)
			Init();

		if (IsMove)
		{
			// TimeMove is the 0..1 fraction of the path covered; SpeedMove 0.5 takes two seconds.
			TimeMove += Time.deltaTime * SpeedMove;
			if (TimeMove >= 1)
			{
				TimeMove = 1;
				_transform.localPosition = TargetMove;
				IsMove = false;
				Tween.PlayReverse();
			}
			else
			{
				_transform.localPosition = Vector3.Lerp(StartMove, TargetMove, TimeMove);
			}
		}
	}

	void Init()
	{
		Texture.spriteName = _battleObjects.RandomItem();
		Texture.MakePixelPerfect();
		IsMove = true;
		Tween.ResetToBeginning();
		Tween.PlayForward();
		Texture.transform.localScale = new Vector3(0.75f, 0.75f);
	}

	void TweenFinished()
	{
		// This returns the mover to 0 with IsMove false, so the next Update calls Init and the
		// object runs its path again from StartMove.
		if (TimeMove == 1)
			TimeMove = 0;
	}
}
