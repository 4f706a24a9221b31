namespace Game.Data
{
	public static class Data
	{
		/// <summary>
		/// Characters and their stats first, then the user; the quest reads the user's best score.
		/// </summary>
		public static void Load()
		{
			Characters.Load();
			User.Load();
			Game.Quests.Quest.Load();
			Game.Achivements.Achivement.LoadData();
			Server.GetTop();
		}
	}
}
