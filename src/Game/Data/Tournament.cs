/*
 * Holds tournament state: the last winner and six leaderboards of TournamentUser. Each board
 * starts as an empty array, so a friends place reads 0 until a board is filled. IsWinner and Place
 * both match entries against User.UID.
 */
using System;

namespace Game.Data
{
	public class TournamentUser
	{
		public string Id;
		public string Name;
		public string Avatar;
		public int Score;
	}

	public static class Tournament
	{
		public static int UpdateTrack;
		public static string WinnerName = string.Empty;
		public static int WinnerRate;
		public static int WinnerAvatar;
		public static string WinnerId = string.Empty;

		public static TournamentUser[] RateDaily = new TournamentUser[0];
		public static TournamentUser[] RateWorld = new TournamentUser[0];
		public static TournamentUser[] RateFriends = new TournamentUser[0];
		public static TournamentUser[] ScoreDaily = new TournamentUser[0];
		public static TournamentUser[] ScoreWorld = new TournamentUser[0];
		public static TournamentUser[] ScoreFriends = new TournamentUser[0];

		/// <summary>
		/// This week's number: whole weeks since Monday 5 January 1970 (UTC).
		/// </summary>
		public static int Id
		{
			// The cast truncates, so days 0 to 6.99 after the epoch give week 0, and 10.5 days
			// gives 10.5 / 7 = 1.5, which becomes week 1.
			get { return (int)((DateTime.UtcNow - new DateTime(1970, 1, 5, 0, 0, 0, DateTimeKind.Utc)).TotalDays / 7); }
		}

		public static bool IsWinner
		{
			get { return WinnerId == User.UID; }
		}

		public static int RateFriendsPlace
		{
			get { return Place(RateFriends); }
		}

		public static int ScoreFriendsPlace
		{
			get { return Place(ScoreFriends); }
		}

		/// <summary>
		/// Scans in order and returns the 1-based index of the first entry whose Id equals
		/// User.UID, so a match at index 2 gives place 3; with no match it returns 0.
		/// </summary>
		private static int Place(TournamentUser[] top)
		{
			for (var i = 0; i < top.Length; i++)
			{
				if (top[i].Id == User.UID)
				{
					return i + 1;
				}
			}

			return 0;
		}
	}
}
