/*
 * Special that jumps the player up to Count nodes ahead along the Next chain, stopping early at
 * the end of the chain. It then fixes the battle state and plays its effect and sound. IsActive
 * always returns false, and its reset and move hooks do nothing.
 */
using UnityEngine;

namespace Specials
{
	public class Warp : BaseSpecial
	{
		public GameObject Effect;
		
		public override bool IsActive()
		{
			return false;
		}

		public override void Reset()
		{

		}
		
		public override void Activate()
		{
			var current = Current;

			for (var i = 0; i < Count; i++)
			{
				if (current.Next == null) break;

				current = current.Next;
			}

			Player.SetPosition(current);
			Battle.Instance.CheckNextAndFix();
			Instantiate(Effect, Player.transform.position, Quaternion.identity);
			ASound.PlayClip(SoundEffect);

			if (Current.Object.IsMove)
			{
				Player.MoveContinue(Current.Next.Object.transform.localPosition);
			}
		}

		public override void MoveEnd()
		{

		}

		public override void MoveNext()
		{

		}

		public override bool IsEffectively()
		{
			// True when the player is at most three nodes ahead of the enemy. For example, indexes
			// 10 and 8 give 2, which is true.
			return Player.current.Object.Index - Enemy.current.Object.Index <= 3;
		}
	}
}
