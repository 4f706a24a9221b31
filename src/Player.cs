/*
 * Drives one runner, human or AI, along a chain of Box items linked through PointerItem nodes.
 * Move and MoveContinue set a segment from _moveStart to _moveTarget, and Update advances along it
 * and detects arrival by facing direction. OnMoveEnd then steps current forward, applies the box's
 * pickups and hazards, checks the landing, and either chains another segment or stops. _moveTime
 * is the motion flag: 1 means no move in progress. Pepper, stun, jumps and the attached
 * BaseSpecial change speed and flow, and the player loses when its box drops or a landing misses
 * the next box.
 */
using Specials;
using UnityEngine;
using Game.Achivements;

public class Player : MonoBehaviour
{
	public float ConfigPepperCooldown;
	public float ConfigPepperSpeed;
	public float ConfigPepperTime;


	public GameObject[] Bodies;
	public Transform Transform;
	public Animator Anim;
	public UIPanel Root;

	public bool IsDead = false;
	public bool IsStay
	{
		get
		{
			// Standing means no segment is in progress and the current box is not one that carries
			// the player on by itself.
			if (_moveTime != 1)
				return false;
			else
				return !current.Object.IsMove;
		}
	}
	public bool IsHuman = false;
	public Texture Icon;

	LineDirection _lastDirection = LineDirection.None;

	public float PapperCooldownTime;

	public int Score;
	public int MoneyEarned;
	public float MoveSpeed;
	public Transform RootTransform;
	public LineDirection LastDirection
	{
		get
		{
			return _lastDirection;
		}
	}
	public float JumpTime
	{
		get
		{
			return _jumpTime;
		}
	}
	public float StunTime
	{
		get
		{
			return _stunTime;
		}
		set
		{
			_stunTime = value;
		}
	}

	public PointerItem<Box> current;
	public Box LastBox;
	
	float _moveTime;
	Vector3 _moveStart;
	Vector3 _moveTarget;

	float _moveSpeedMod;
	float _jumpTime;
	public float PepperTime;
	public bool InvertInput;
	public float SpecialCooldownTime;
	

	float _stunTime;
	bool _lose;

	public Player Enemy
	{
		get
		{
			// The human's opponent is the AI, and the AI's opponent is the human.
			return IsHuman ? Battle.Instance.AI : Battle.Instance.Player;
		}
	}
	public bool IsSpecial
	{
		get
		{
			return Special.IsActive();
		}
	}
	public BaseSpecial Special;

	public void Awake()
	{
		Transform = transform;
		Special.Init(this);
	}

	public void ResetCharacter()
	{
		PepperTime = 0;
		_jumpTime = 1f;
		_moveTime = 1f;
		_moveSpeedMod = 1f;
		// Pepper and special are both locked for five seconds after a reset.
		PapperCooldownTime = Time.time + 5.0f;
		SpecialCooldownTime = Time.time + 5.0f;


        transform.localPosition = Vector3.zero;
		_moveTarget = Vector3.zero;
		_moveStart = Vector3.zero;
		RootTransform.localPosition = Vector3.zero;
		current = null;
		LastBox = null;
		SetPosition(Battle.Line.Start);
		SetStayAnim();
		GetComponent<AnimatedAlpha>().alpha = 1;
		SetStayAnim();
		SetJumpAnim(false);
		Anim.ResetTrigger("Falling");
		Anim.ResetTrigger("BigJump");
		IsDead = false;
		Root.depth = 2;
		InvertInput = false;
		if (IsHuman)
			Game.Data.User.InvertInput = false;
		Special.Reset();
		_lose = false;
        TutorialUpdate();
		MoneyEarned = 0;
	}

	public void SetPosition(PointerItem<Box> box)
	{
		current = box;
		RootTransform.localPosition = current.Object.transform.localPosition;
		_moveStart = RootTransform.localPosition;
		_moveTime = 1f;
		_moveTarget = _moveStart;
		// With no next box, the facing defaults to TopRight.
		if (current.Next == null || current.Next.Object == null)
			SetDirection(LineDirection.TopRight);
		else
			SetDirection(RootTransform.localPosition, current.Next.Object.transform.localPosition);
	}

	public void SetDirection(LineDirection direction)
	{
		if (direction == LineDirection.None)
			return;

		// The enum value indexes Bodies, so Bodies must be ordered like LineDirection. Only the
		// matching body stays active.
		var dir = (int)direction;
		_lastDirection = direction;

		for (int i = 0; i < Bodies.Length; i++)
			Bodies[i].SetActive(i == dir);
	}

    public void SetDirection(Vector3 from, Vector3 to)
    {
        // A zero difference counts as left or down: from (0,0) to (10,0) gives BottomRight.
        var moveX = to.x - from.x > 0;
        var moveY = to.y - from.y > 0;
        var direction = LineDirection.None;
        if (moveX && moveY) direction = LineDirection.TopRight;
        if (moveX && !moveY) direction = LineDirection.BottomRight;
        if (!moveX && moveY) direction = LineDirection.TopLeft;
       	if (!moveX && !moveY) direction = LineDirection.BottomLeft;

		SetDirection(direction);
    }

	public void SetMoveAnim()
	{
		Anim.SetBool("Moved", true);
	}
	public void SetStayAnim()
	{
		Anim.SetBool("Moved", false);
	}

	public void SetJumpAnim(bool value)
	{
		Anim.SetBool("Jumped", value);
	}

	public void SetBigJumpAnim()
	{
		Anim.SetTrigger("BigJump");
	}

    public void SetFalling()
	{
		Anim.SetTrigger("Falling");
		// Panel depth drops from 2 to 0 when the player falls while facing up.
		if (_lastDirection == LineDirection.TopLeft || _lastDirection == LineDirection.TopRight)
			Root.depth = 0;
		ASound.Play("wrong");
	}

	void OnDead()
	{
		// Battle._isLose is static, so setting it stops Update, OnMoveEnd and both Move overloads
		// for every player.
		Battle._isLose = true;
		IsDead = true;
		Debug.Log("IsDead");
		gameObject.SetActive(false);
	}

	public void Jump()
	{
		// A jump needs the player on the ground (_jumpTime 1) and in the middle of a move.
		if (_jumpTime != 1 || _moveTime == 1f)
			return;

		// _jumpTime runs from -1 to 1 at 5 per second, so a jump lasts 0.4 seconds.
		_jumpTime = -1f;
		SetJumpAnim(true);
		if (IsHuman)
			Achivement.UseJump = true;
		if (IsHuman)
			ASound.Play("jump");
	}

	public void Move(float x, float y, LineDirection direction)
	{
		// A negative game time is raised to 0 on a move attempt.
		if (Battle.GameTime < 0)
			Battle.GameTime = 0;

		if (_moveTime != 1f || Battle._isLose)
			return;

		_moveStart = RootTransform.localPosition;
		_moveTarget = _moveStart;
		SetMoveAnim();

		// On a reverse box the offsets flip sign and the direction is mirrored to the opposite
		// diagonal. With x 10 and y 5, the target moves +10, -5 instead of -10, +5.
		if (current.Object.IsReverse)
		{
			_moveTarget.x += x;
			_moveTarget.y -= y;

			switch (direction)
			{
				case LineDirection.TopLeft:
					direction = LineDirection.BottomRight;
					break;
				case LineDirection.TopRight:
					direction = LineDirection.BottomLeft;
					break;
				case LineDirection.BottomLeft:
					direction = LineDirection.TopRight;
					break;
				case LineDirection.BottomRight:
					direction = LineDirection.TopLeft;
					break;
			}
		}
		else
		{
			_moveTarget.x -= x;
			_moveTarget.y += y;
		}

		_moveTime = 0;
		SetDirection(direction);
	}

	public bool ActivatePepper()
	{
		if (PapperCooldownTime >= Time.time)
			return false;

		PapperCooldownTime = Time.time + ConfigPepperCooldown;
		PepperTime = Time.time + ConfigPepperTime;

		// When the player is standing, pepper starts the move to the next box at once.
		if (IsStay)
			MoveContinue(current.Next.Object.transform.localPosition);

		if (IsHuman)
			Achivement.UsePepper = true;
		if (IsHuman)
			ASound.Play("speedup");

		return true;
	}

	public bool ActivateSpecial()
	{
		if (SpecialCooldownTime >= Time.time)
			return false;

		if (_jumpTime != 1)
			return false;

		if (IsSpecial)
			return false;

		if (_stunTime > Time.time)
			return false;

		// Specials are locked during the first five seconds of game time.
		if (Battle.GameTime < 5.0f)
			return false;

		if (IsHuman)
			Achivement.UseSpecial = true;

		SpecialCooldownTime = Time.time + Special.Cooldown;
		Special.Activate();

		return true;
	}

	public void Move(Vector3 target)
	{
		if (Battle.GameTime < 0)
			Battle.GameTime = 0;

		if (_moveTime != 1f || Battle._isLose)
			return;

		_moveStart = RootTransform.localPosition;
		_moveTarget = target;
		SetMoveAnim();

		// This point is reached only with _moveTime at 1, so it always ends at 0, which marks a
		// move in progress.
		_moveTime--;

		if (_moveTime < 0)
			_moveTime = 0;

		SetDirection(_moveStart, target);
	}

	void Update()
	{
		if (Battle._isLose || IsDead)
			return;

		if (_moveTime != 1)
		{
			float deltaMove = 1;

			// Pepper sets the multiplier, an active special replaces it, and then the frame scale
			// is applied unless the player is stunned.
			if (PepperTime >= Time.time)
				deltaMove = ConfigPepperSpeed;

			if (IsSpecial)
				deltaMove = Special.MoveSpeedMultiply;
			if (_stunTime < Time.time)
				deltaMove = Time.deltaTime * MoveSpeed * _moveSpeedMod * deltaMove;

            // Each frame adds a fraction of the whole segment. With MoveSpeed 2, modifier 1 and a
            // 0.02 s frame, that is 4% per frame, about 25 frames per box. While stunned, the
            // position stays put.
            if (_stunTime < Time.time)
				RootTransform.localPosition += (_moveTarget - _moveStart) * deltaMove;
            
			_moveTime = 0;

			Vector3 cur = RootTransform.localPosition;

			// Arrival means the position has reached or passed the target on both axes in the
			// facing direction. Overshoot is not clamped here.
			switch (LastDirection)
			{
				case LineDirection.BottomLeft:
					if (cur.x <= _moveTarget.x && cur.y <= _moveTarget.y)
						_moveTime = 1f;
					break;
				case LineDirection.BottomRight:
					if (cur.x >= _moveTarget.x && cur.y <= _moveTarget.y)
						_moveTime = 1f;
					break;
				case LineDirection.TopLeft:
					if (cur.x <= _moveTarget.x && cur.y >= _moveTarget.y)
						_moveTime = 1f;
					break;
				case LineDirection.TopRight:
					if (cur.x >= _moveTarget.x && cur.y >= _moveTarget.y)
						_moveTime = 1f;
					break;
			}

			if (_moveTime >= 1)
				OnMoveEnd();
		}

		if (_jumpTime != 1)
		{
			_jumpTime += Time.deltaTime * 5f;

			if (_jumpTime >= 1)
			{
				_jumpTime = 1;
				Transform.localPosition = Vector3.zero;
				Special.JumpEnd();
				SetJumpAnim(false);
			}
			else
			{
				var pos = Transform.localPosition;
				// Height follows 320 times (1 - |_jumpTime|): 0 at -1, a peak of 320 at 0, and 160
				// at 0.5.
				pos.y = 320 - (320 * Mathf.Abs(_jumpTime));
				Transform.localPosition = pos;
			}
		}

		// PlayerLose is triggered 0.35 game-time seconds after the current box's DropTime.
		if (Battle.GameTime >= 0 && current != null && current.Object != null && current.Object.DropTime + 0.35f <= Battle.GameTime)
		{
			if (current != null && current.Next != null)
				current.Next.Object.DropAnim();
			PlayerLose();
		}
		// Setting Iswarp once sends the player five boxes back on the next Update.
		if (Iswarp)
		{
			Iswarp = false;
			WarpTo(-5);
		}
	}
	public bool Iswarp = false;
	void OnMoveEnd()
	{
		// Ending a move on the previous box's position drops the current box and up to two boxes
		// behind it.
		if (LastBox != null && LastBox.transform.localPosition == _moveTarget)
		{
			Debug.Log("DropAnim!");
			if (current != null)
			{
				current.Object.DropAnim();
				if (current.Last != null)
				{
					current.Last.Object.DropAnim();
					if (current.Last.Last != null)
					{
						current.Last.Last.Object.DropAnim();
					}
				}
			}
		}

		if (current == null || current.Object == null || current.Next == null || current.Next.Object == null)
			return;

		if (Battle._isLose)
			return;
		
		LastBox = current.Object;
		current = current.Next;

		if (current == null || current.Object == null)
		{
			Debug.LogError("Box is NULL!");
			return;
		}

		current.Object.SetReadyState();
		current.Next.Object.SetReadyState();

		var newBox = current.Object;

        // Pickups and hazards apply only when the player lands on foot; a jump passes over them.
        if (_jumpTime == 1)
        {
            if (newBox.IsPuddle)
            {
				// The puddle slowdown lasts until the player next stops, where the modifier goes
				// back to 1.
				_moveSpeedMod = 0.25f;
				if (IsHuman)
					ASound.Play("slowdown");
            }
			if (newBox.IsPuddleInvert)
			{
				if (IsHuman)
				{
					Game.Data.User.InvertInput = !Game.Data.User.InvertInput;
					ASound.Play("disorientation");
					Battle.Instance.SetColorBoxes(Game.Data.User.InvertInput ? Battle.Instance.InverColorBoxes : Color.white);
				}
				InvertInput = !InvertInput;
			}
			if (newBox.IsMoney)
			{
				// The flag is cleared so each coin or pepper is collected only once.
				newBox.IsMoney = false;
				if (IsHuman)
				{
					Game.Data.User.Money++;
					ASound.Play("coincollect");
					Game.Data.User.Save();
				}
				MoneyEarned++;
			}
            if (newBox.IsPepper)
			{
				newBox.IsPepper = false;
                if (IsHuman)
				{
					Game.Data.User.Pepper++;
					ASound.Play("peppercollect");
					Game.Data.User.Save();
				}
			}
        }

		// Unity compares Vector3 values approximately. A target that does not match the new box's
		// position costs the game.
		if (newBox.transform.localPosition != _moveTarget)
		{
			PlayerLose();
		}
		else
		{
			Special.MoveNext();
			// A moving box carries the player on to the next box without stopping or scoring.
			if (newBox.IsMove)
			{
				MoveContinue(current.Next.Object.transform.localPosition);
			}
			else
			{
				_moveSpeedMod = 1f;
				Score++;
				_moveTime = 1;
				RootTransform.localPosition = _moveTarget;
				SetStayAnim();
				SetDirection(current.Object.transform.localPosition, current.Next.Object.transform.localPosition);

				Battle.Instance.CheckNextAndFix();

				// An active special decides how the player continues; otherwise an unexpired
				// pepper keeps the player running.
				if (IsSpecial)
					Special.MoveEnd();
				else if (PepperTime >= Time.time)
					MoveContinue(current.Next.Object.transform.localPosition);
			}
			TutorialUpdate();
		}
	}

	int puddlecount;
	public void TutorialUpdate()
	{
		// Runs only for the human until the tutorial is saved as complete. It grants one pepper so
		// the pepper hint can be used.
		if (!IsHuman || Game.Data.User.TutorialComplete)
			return;
		if (Game.Data.User.Pepper == 0)
			Game.Data.User.Pepper = 1;

		if (IsStay && Score < 5)
		{
			// A timeScale of 0 halts time-scaled play while the hint is shown.
			Time.timeScale = 0;
			TweenPosition hand;
			if (LastDirection == LineDirection.TopRight || LastDirection == LineDirection.BottomLeft)
			{
				hand = Battle.Instance.HandRight;
			}
			else
			{
				hand = Battle.Instance.HandLeft;
			}

			// The switch picks the hand again for each facing, which overrides the choice above.
			// The reverse flag flips the direction of the hand animation.
			switch (LastDirection)
			{
				case LineDirection.BottomLeft:
					hand =  Battle.Instance.HandRight;
					if (current.Object.IsReverse)
						hand.PlayForward();
					else
						hand.PlayReverse();
					break;
				case LineDirection.TopRight:
					hand =  Battle.Instance.HandRight;
					if (current.Object.IsReverse)
						hand.PlayReverse();
					else
						hand.PlayForward();
					break;
				case LineDirection.BottomRight:
					hand =  Battle.Instance.HandLeft;
					if (current.Object.IsReverse)
						hand.PlayForward();
					else
						hand.PlayReverse();
					break;
				case LineDirection.TopLeft:
					hand =  Battle.Instance.HandLeft;
					if (current.Object.IsReverse)
						hand.PlayReverse();
					else
						hand.PlayForward();
					break;
			}

			hand.ResetToBeginning();
			hand.SetActive(true);
		}

		if (current.Next.Object.IsPuddle || current.Next.Object.IsPuddleInvert)
		{
			Time.timeScale = 0;
			Battle.Instance.HandTap.PlayForward();
			Battle.Instance.HandTap.ResetToBeginning();
			Battle.Instance.HandTap.SetActive(true);
			// An inverting puddle ahead is also marked as a plain puddle. After two puddles, the
			// tutorial is saved as complete.
			current.Next.Object.IsPuddle = true;
			puddlecount++;
			if (puddlecount >= 2)
			{
				Game.Data.User.TutorialComplete = true;
				Game.Data.User.Save();
			}
		}

		if (Score == 5)
		{
			ActiveAnimation.Play(Battle.Instance.PepperButton, "ButtonPepperShake", AnimationOrTween.Direction.Forward);
		}
	}

	public void PlayerLose()
	{
		// _lose limits this to once per life; ResetCharacter clears it.
		if (Battle._isLose || _lose)
			return;

		_lose = true;
		Special.Die();
		SetFalling();
	}

	public void MoveContinue(Vector3 pos)
	{
		SetMoveAnim();
		// The new segment starts at the old target rather than at the current position, so its
		// step vector runs exactly from box to box.
		_moveStart = _moveTarget;
		_moveTarget = pos;
		_moveTime--;
		SetDirection(_moveStart, _moveTarget);

		// From a standing 1 this gives 0. If a move was already running at 0, it gives -1 and is
		// clamped back to 0.
		if (_moveTime < 0)
			_moveTime = 0;
	}

	public void Warp()
	{
		SetBigJumpAnim();
	}

	public void OnWarp()
	{
		WarpTo(5);
	}

	public void WarpTo(int count)
	{
		var tempBox = current;
		// Walks |count| boxes forward for a positive count or back for a negative one, stopping
		// early at either end of the chain. For example, WarpTo(-5) from the third box lands on
		// the first.
		for (int i = 0; i < Mathf.Abs(count); i++)
		{
			if (count > 0)
			{
				if (tempBox.Next == null)
					break;
				tempBox = tempBox.Next;
			}
			else
			{
				if (tempBox.Last == null)
					break;
				tempBox = tempBox.Last;
			}
		}
		SetPosition(tempBox);

		// Landing on a moving box carries the player on at once.
		if (current.Object.IsMove)
		{
			MoveContinue(current.Next.Object.transform.localPosition);
		}
	}

	public void Stun()
	{
		// The stun lasts 1.5 seconds. Until then Update freezes movement and ActivateSpecial
		// refuses.
		StunTime = Time.time + 1.5f;
	}
}
