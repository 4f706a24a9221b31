/*
 * Exchanges leaderboard data with a remote service through HttpRequestMaster and copies the reply
 * into Game.Data.User and Game.Data.Tournament. SubmitScore sends the user's name, avatar, scores,
 * ratings and friend list, while GetTop sends only ids and friends; both pass the response to
 * UpdateData. UpdateData refreshes the user's figures and resets weekly or daily values when the
 * period has changed. It then sets the tournament winner, fills the world and daily tables through
 * ParseTop, builds sorted friend tables, and finally increments UpdateTrack. Names travel as
 * Base64-encoded UTF-8, and placeholder names are replaced with generated or fixed ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Data;

public class Server
{
	public const string M_SUBMIT_SCORE = "M_SUBMIT_SCORE";
	public const string M_GET_TOP = "M_GET_TOP";
	
	
	public static void SubmitScore()
	{
		string name = Game.Data.User.Name;
		
		// A default or empty name is replaced with a generated one for sending only; the stored
		// user name is left unchanged.
		if (name == "Player" || name == string.Empty)
			name = MarkovNameGenerator.GetName();
		
		name = EncodeName(name);
		
		var url = "Remove";
		
		var data = new Dictionary<string, object>();
		data.Add("m", M_SUBMIT_SCORE);
		
		data.Add("tid", Game.Data.Tournament.Id);
		data.Add("uid", Game.Data.User.UID);
		data.Add("uname", name);
		data.Add("uavatar", Game.Data.User.Avatar);
		data.Add("ubestscore", Game.Data.User.BestScore);
		data.Add("udailyscore", Game.Data.User.DailyScore);
		data.Add("urate", Game.Data.User.Rate);
		data.Add("udrate", Game.Data.User.DailyRate);
		data.Add("uwrate", Game.Data.User.WeeklyRate);
		// The friend list is sent as a JSON string inside the request data.
		data.Add("friends", MiniJSON.jsonEncode(Game.Data.User.Friends));
		
		HttpRequestMaster.Request(url, data, UpdateData);
	}
	
	public static void GetTop()
	{
		var url = "Remove";
		
		var data = new Dictionary<string, object>();
		data.Add("m", M_GET_TOP);
		
		data.Add("tid", Game.Data.Tournament.Id);
		data.Add("uid", Game.Data.User.UID);
		data.Add("friends", MiniJSON.jsonEncode(Game.Data.User.Friends));
		
		HttpRequestMaster.Request(url, data, UpdateData);
	}
	
	private static void UpdateData(Hashtable data)
	{
		// The user and winner entries may be absent and then read as null; both cases are handled
		// below. Friends falls back to an empty array.
		var user = data["user"] as Hashtable;
		var winner = data["winner"] as Hashtable;
		
		Hashtable[] friends = null;
		
		if (data.ContainsKey("friends"))
		{
			friends = data["friends"].ToArrayAs<Hashtable>();
		}else{
			friends = new Hashtable[0];
		}
		
		if (user!=null)
		{
			Game.Data.User.BestScore 		= user["uscore"].ToInt();
			Game.Data.User.DailyScore 		= user["udailyscore"].ToInt();
			Game.Data.User.ScorePlace 		= data.ToInt("worldplace");
			Game.Data.User.ScoreDailyPlace 	= data.ToInt("dailyplace");
			
			Game.Data.User.Rate 			= user["urate"].ToInt();
			Game.Data.User.DailyRate 		= user["udailyrate"].ToInt();
			Game.Data.User.WeeklyRate 		= user["uweeklyrate"].ToInt();
			
			Game.Data.User.RatePlace 		= data.ToInt("rateworldplace");
			Game.Data.User.RateDailyPlace 	= data.ToInt("ratedailyplace");
			
			Game.Data.User.WeeklyId 		= user["tid"].ToInt();
			
			// The user's tournament id comes from the server. If it differs from the current
			// tournament, the weekly rate belongs to an earlier tournament and is reset to zero.
			if (Game.Data.User.WeeklyId != Game.Data.Tournament.Id)
			{
				Game.Data.User.WeeklyId = Game.Data.Tournament.Id;
				Game.Data.User.WeeklyRate = 0;
			}
			
			// Only the day of the year is compared with today's UTC day. A different day zeroes
			// the daily score and rate, while the same day number in another year counts as today.
			Game.Data.User.Date = DateTime.Parse(user["udate"].ToString());
			
			var day = Game.Data.User.Date.DayOfYear;
			var now = DateTime.UtcNow.DayOfYear;
			
			if (day!=now)
			{
				Game.Data.User.DailyScore = 0;
				Game.Data.User.DailyRate = 0;
			}
		}
		
		// When the reply has no winner, the display uses a generated name, a random avatar index,
		// an empty id and a rate from 100 to 249.
		var mp = MarkovNameGenerator.CreateDefault();
		if (winner == null)
		{
			Game.Data.Tournament.WinnerName 	= mp.GetNextName();
			Game.Data.Tournament.WinnerAvatar 	= UnityExtension.RandomIndex(Game.Data.Characters.Names);
			Game.Data.Tournament.WinnerId 		= string.Empty;
		
			Game.Data.Tournament.WinnerRate 	= UnityEngine.Random.Range(100, 250);
		}else{
			Game.Data.Tournament.WinnerRate 	= winner["uscore"].ToInt();
			Game.Data.Tournament.WinnerId 		= winner.ToStr("uid");
			
			
			// When Tournament.IsWinner is true, the local user's name and avatar are shown and
			// SendTop is called.
			if (Game.Data.Tournament.IsWinner) {
				Game.Data.Tournament.WinnerName 	= Game.Data.User.Name;
				Game.Data.Tournament.WinnerAvatar 	= Game.Data.User.Avatar;
				Game.Achivements.Achivement.SendTop();	
			}
			else {
				Game.Data.Tournament.WinnerName 	= DecodeName(winner.ToStr("uname"));
				Game.Data.Tournament.WinnerAvatar 	= winner["uavatar"].ToInt();
				
				if (Game.Data.Tournament.WinnerName == "Player" || Game.Data.Tournament.WinnerName == string.Empty)
					Game.Data.Tournament.WinnerName = mp.GetNextName();
			}
			
		}
		
		var rateWorld 	= data["rateworld"].ToArrayAs<Hashtable>();
		var rateDaily 	= data["ratedaily"].ToArrayAs<Hashtable>();
		var world 		= data["world"].ToArrayAs<Hashtable>();
		var daily 		= data["daily"].ToArrayAs<Hashtable>();

		Game.Data.Tournament.RateWorld = ParseTop(rateWorld);
		Game.Data.Tournament.RateDaily = ParseTop(rateDaily);
		
		Game.Data.Tournament.ScoreWorld = ParseTop(world);
		Game.Data.Tournament.ScoreDaily = ParseTop(daily);
		
		var scoreFriends = new List<TournamentUser>();
		var rateFriends = new List<TournamentUser>();
		
		for (int i = 0; i < friends.Length; i++)
		{
			var uid = friends[i].ToStr("uid");
			var name = DecodeName(friends[i].ToStr("uname", "unknown"));
			var character = Game.Data.Characters.Get(friends[i].ToInt("uavatar", 0));

			// The local user's entry shows the local name and character; any other entry with a
			// placeholder name shows as unknown.
			if (uid == Game.Data.User.UID) {
				name = Game.Data.User.Name;
				character = Game.Data.User.Character;
			}
			
			if (uid != Game.Data.User.UID)
			{
				if (name == "Player" || name == string.Empty)
					name = "unknown";
			}
			
			// Each friend gets two entries, one scored by uscore and one by urate, and missing
			// values count as 0.
			scoreFriends.Add(new TournamentUser()
			                 {
				Id = uid, 
				Name = name, 
				Avatar = character, 
				Score = friends[i].ToInt("uscore", 0)
			});
			
			rateFriends.Add(new TournamentUser()
			                {
				Id = uid, 
				Name = name, 
				Avatar = character, 
				Score = friends[i].ToInt("urate", 0)
				
			});
		}

		// Comparing b to a sorts in descending order, highest score first.
		rateFriends.Sort((TournamentUser a, TournamentUser b) => { return b.Score.CompareTo(a.Score); });
		scoreFriends.Sort((TournamentUser a, TournamentUser b) => { return b.Score.CompareTo(a.Score); });

		Game.Data.Tournament.RateFriends = rateFriends.ToArray();
		Game.Data.Tournament.ScoreFriends = scoreFriends.ToArray();

		// Incremented last, after every table has been replaced.
		Game.Data.Tournament.UpdateTrack++;
	}
	
	/// <summary>
	/// Builds entries in server order. A missing name defaults to Player, which is then replaced
	/// with a generated name for anyone other than the local user.
	/// </summary>
	private static TournamentUser[] ParseTop(Hashtable[] top)
	{
		var result = new TournamentUser[top.Length];
		
		for (int i = 0; i < top.Length; i++)
		{
			result[i] = new TournamentUser()
			{
				Id = top[i].ToStr("uid"),
				Name = DecodeName(top[i].ToStr("uname", "Player")),
				Score = top[i].ToInt("uscore", 0),
				Avatar = Game.Data.Characters.Get(top[i].ToInt("uavatar", 0))
			};
			
			if (result[i].Id == Game.Data.User.UID)
			{
				result[i].Name = Game.Data.User.Name;
				result[i].Avatar = Game.Data.User.Character;
			}
			
			if (result[i].Id != Game.Data.User.UID)
			{
				if (result[i].Name == "Player" || result[i].Name == string.Empty)
					result[i].Name = MarkovNameGenerator.GetName();
			}
		}	
		
		return result;
	}
	
	/// <summary>
	/// Keeps at most the first 30 UTF-16 characters before UTF-8 encoding, so a 40-character name
	/// sends only its first 30.
	/// </summary>
	private static string EncodeName(string name)
	{
		if (name.Length > 30)
			name = name.Substring(0, 30);
		
		var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(name);
		return Convert.ToBase64String(plainTextBytes);
	}
	
	/// <summary>
	/// Text that is not valid Base64 is returned unchanged, so names sent in plain form still
	/// display.
	/// </summary>
	private static string DecodeName(string name)
	{
		try
		{
			var encodedDataAsBytes = Convert.FromBase64String(name);
			return System.Text.Encoding.UTF8.GetString(encodedDataAsBytes);
		}
		catch (FormatException)
		{
			return name;
		}
	}
}
