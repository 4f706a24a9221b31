/*
 * Special abilities plug into Player through BaseSpecial's hooks. Player calls Activate from
 * ActivateSpecial, MoveNext on each correct landing, MoveEnd when it stops on a box, JumpEnd when
 * a jump lands, Die on losing and Reset on ResetCharacter. While IsActive is true, the player's
 * speed uses MoveSpeedMultiply and further activation is refused. IsEffectively judges whether the
 * current spacing to the enemy, measured in box Index, suits the ability. Init must set Player
 * before any hook runs.
 */
using UnityEngine;
using System;

namespace Specials
{
	public abstract class BaseSpecial : MonoBehaviour
	{
		public int Count;
		public float MoveSpeedMultiply = 1;
		public float Cooldown = 2;
		public AudioClip SoundEffect;

		protected Player Player;
		protected Player Enemy
		{
			get
			{
				return Player.Enemy;
			}
		}
		protected PointerItem<Box> Current
		{
			get
			{
				return Player.current;
			}
		}
		public abstract bool IsActive();
		public abstract void Reset();
		public abstract void Activate();
		public abstract void MoveEnd();
		public abstract void MoveNext();

		public void Init(Player player)
		{
			Player = player;
		}

		public virtual void JumpEnd()
		{
		}

		public virtual void Die()
		{
		}

		public virtual bool IsEffectively()
		{
			return true;
		}

		protected void CharacterCollision()
		{
			// The same PointerItem node means both players stand on the same box.
			if (Enemy.current == Current)
			{
				// JumpTime runs from -1 to 1 with peak height at 0. An enemy above half height
				// (|JumpTime| ≤ 0.5) escapes, while a grounded enemy, at 1, is stunned.
				if (Enemy.JumpTime < -0.5f || Enemy.JumpTime > 0.5f)
					Enemy.Stun();
			}
		}
	}

	public class Charge : BaseSpecial
	{
		public ParticleSystem[] Particles;
		public bool IsDrop;

		/// <summary>
		/// Counts landings since activation; the special stays active while this is below Count.
		/// </summary>
		int _chargeCounter;

		public override bool IsActive()
		{
			return _chargeCounter < Count;
		}

		public override void Reset()
		{
			// Setting the counter to Count makes the special start inactive.
			_chargeCounter = Count;
			StopEffect();
		}

		public override void Activate()
		{
			// With Count 3 the counter goes 0, 1, 2, 3 over three landings, and the charge ends on
			// the third.
			_chargeCounter = 0;
			PlayEffect();

			if (Player.IsStay)
				Player.MoveContinue(Current.Next.Object.transform.localPosition);

			ASound.PlayClip(SoundEffect);
		}

		public override void MoveEnd()
		{
			if (!IsActive())
				return;

			if (IsDrop)
			{
				// With IsDrop, the next target continues straight past the current box by the last
				// step (current plus current minus previous) instead of following the chain.
				Player.MoveContinue(Current.Object.transform.localPosition + (Current.Object.transform.localPosition - Current.Last.Object.transform.localPosition));
			}
			else
			{
				Player.MoveContinue(Current.Next.Object.transform.localPosition);
			}
		}

		public override void MoveNext()
		{
			if (!IsActive())
			{
				StopEffect();
				return;
			}

			_chargeCounter++;
			CharacterCollision();
			if (!IsActive())
				StopEffect();
		}

		public override bool IsEffectively()
		{
			int delta = Mathf.Abs(Enemy.current.Object.Index - Player.current.Object.Index);
			// Effective only with the enemy 1 to 5 boxes away. A drop charge also needs the next
			// Count boxes to all be moving boxes.
			if (delta < 1 || delta > 5)
				return false;

			if (!IsDrop)
				return true;

			var cur = Current;
			for (int i = 0; i < Count; i++)
			{
				if (cur == null || !cur.Object.IsMove)
					return false;

				cur = cur.Next;
			}

			return true;
		}

		public override void Die()
		{
			StopEffect();
		}

		public void StopEffect()
		{
			for (int i = 0; i < Particles.Length; i++)
			{
				Particles[i].Stop();
				Particles[i].SetActive(false);
			}
		}

		public void PlayEffect()
		{
			for (int i = 0; i < Particles.Length; i++)
			{
				Particles[i].SetActive(true);
				Particles[i].Play();
			}
		}
	}

	public class Dripping : BaseSpecial
	{
		public override bool IsActive()
		{
			// Never reports active, so it never changes speed or blocks reactivation.
			return false;
		}

		public override void Reset()
		{
		}

		public override void Activate()
		{
			// The box under the player becomes a puddle, which slows whoever next lands on it on
			// foot.
			Current.Object.IsPuddle = true;
			ASound.PlayClip(SoundEffect);
		}

		public override void MoveEnd()
		{
		}

		public override void MoveNext()
		{
		}

		public override bool IsEffectively()
		{
			int delta = Enemy.current.Object.Index - Player.current.Object.Index;
			// Effective when the enemy has a lower Index.
			return delta < 0;
		}
	}

	public class Freezing : BaseSpecial
	{
		public GameObject EffectPrefab;

		public override bool IsActive()
		{
			return false;
		}

		public override void Reset()
		{
		}

		public override void Activate()
		{
			int delta = Enemy.current.Object.Index - Player.current.Object.Index;
			// Stuns the enemy when it is within Count boxes either way; with Count 2, a delta from
			// -2 to 2 qualifies. The effect and sound play either way.
			if (delta <= Count && delta >= -Count)
				Enemy.Stun();

			Instantiate(EffectPrefab, Player.Transform.position, Quaternion.identity);
			ASound.PlayClip(SoundEffect);
		}

		public override void MoveEnd()
		{
		}

		public override void MoveNext()
		{
		}

		public override bool IsEffectively()
		{
			int delta = Mathf.Abs(Enemy.current.Object.Index - Player.current.Object.Index);
			return delta < Count;
		}
	}

	public class Jumping : BaseSpecial
	{
		public GameObject EffectPrefab;

		bool _active = false;

		public override bool IsActive()
		{
			return _active;
		}

		public override void Reset()
		{
			_active = false;
		}

		public override void Activate()
		{
			// Activates only from the ground.
			if (Player.JumpTime != 1f)
				return;

			_active = true;

			// MoveContinue comes first because Player.Jump refuses while no move is in progress.
			if (Player.IsStay)
				Player.MoveContinue(Current.Next.Object.transform.localPosition);

			Player.Jump();
		}

		public override void MoveEnd()
		{
			// Keeps the player running from box to box until the jump lands.
			if (_active)
				Player.MoveContinue(Current.Next.Object.transform.localPosition);
		}

		public override void MoveNext()
		{
		}

		public override void JumpEnd()
		{
			if (!_active)
				return;

			_active = false;
			// On landing, an enemy within Count boxes either way is stunned.
			int delta = Enemy.current.Object.Index - Player.current.Object.Index;
			if (delta <= Count && delta >= -Count)
				Enemy.Stun();

			Instantiate(EffectPrefab, Player.Transform.position, Quaternion.identity);
			ASound.PlayClip(SoundEffect);
		}

		public override bool IsEffectively()
		{
			int delta = Mathf.Abs(Enemy.current.Object.Index - Player.current.Object.Index);
			// Effective at a spacing of 4 to 6 boxes.
			return delta > 3 && delta < 7;
		}
	}
}
