using UnityEngine;

namespace Game.Data
{
	public static class Enemy
	{
		public static string Name;
		public static string Character;
		public static int Score;
		/// <summary>
		/// The box index after which the AI starts to make mistakes.
		/// </summary>
		public static int ErrorImunity;

		public static void NewEnemy()
		{
			Name = MarkovNameGenerator.GetName();
			Character = Characters.Get(Random.Range(0, Characters.Names.Length));
			ErrorImunity = Random.Range(20, 80);
		}
	}
}
