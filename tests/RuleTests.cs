/*
 * Unit tests that drive single game classes directly, without the typed-command play of Play. Each
 * test starts from RuleKit.Fresh, which gives an empty scene, a new prefs folder and a fixed
 * random seed. Network tests point HttpRequestMaster at a CannedServer on a free local port, run
 * one frame so the request completes, and read the outcome from MessageRecorder. Achievement and
 * quest tests capture the console output or reload the saved prefs to check what the game reported
 * and kept.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Game.Achivements;
using Game.Data;
using Game.Quests;
using ProtectedSystem;
using UnityEngine;
using Xunit;

// Receives the messages the game sends (errors, animation events) in the order they came.
public class MessageRecorder : MonoBehaviour
{
	/// <summary>
	/// Static so it outlives any one recorder object; Fresh clears it, and tests assert on its
	/// count and order.
	/// </summary>
	public static List<string> Got = new List<string>();
	/// <summary>
	/// The game calls these by name, so each method name must match the message the game sends:
	/// OnError is the name set in RuleKit.Http, and the other three record animation events.
	/// </summary>
	void OnError(string m) { Got.Add(m); }
	void Enter() { Got.Add("enter"); }
	void Mid() { Got.Add("mid"); }
	void Exit() { Got.Add("exit"); }
}

// Answers every POST with one fixed text on a free local port.
sealed class CannedServer : IDisposable
{
	readonly HttpListener _l = new HttpListener();
	/// <summary>
	/// The free port comes from Play.NoServer, which releases it before the listener below claims
	/// it.
	/// </summary>
	public readonly string Url = Play.NoServer();

	public CannedServer(string answer)
	{
		_l.Prefixes.Add(Url);
		_l.Start();
		// Background thread, so a test run can end while it waits in GetContext. Every request
		// gets the same body, whatever its method or content.
		new Thread(() =>
		{
			try
			{
				while (true)
				{
					var c = _l.GetContext();
					var b = Encoding.UTF8.GetBytes(answer);
					c.Response.OutputStream.Write(b, 0, b.Length);
					c.Response.Close();
				}
			}
			catch (Exception) { }
		}) { IsBackground = true }.Start();
	}

	/// <summary>
	/// Closing the listener makes the blocked GetContext throw, and the empty catch then ends the
	/// loop and the thread.
	/// </summary>
	public void Dispose() { _l.Close(); }
}

static class RuleKit
{
	/// <summary>
	/// Run first in each test: the scene, prefs and recorded messages are all static and would
	/// otherwise carry over from an earlier test.
	/// </summary>
	public static void Fresh()
	{
		SceneRunner.Clear();
		PlayerPrefs.Folder = Play.NewFolder();
		UnityEngine.Random.InitState(1);
		MessageRecorder.Got.Clear();
	}

	// A HttpRequestMaster aimed at url whose errors reach a MessageRecorder.
	public static HttpRequestMaster Http(string url)
	{
		var m = HttpRequestMaster.Instance;
		// The master is created and wired to a recorder only once; later calls just re-aim the
		// existing one at a new url.
		if (m == null)
		{
			m = new GameObject("Http").AddComponent<HttpRequestMaster>();
			m.Reciever = new GameObject("Errors").AddComponent<MessageRecorder>().gameObject;
			m.function = "OnError";
		}
		m.serverAdress = url;
		return m;
	}
}

public class RuleTests
{
	[Fact]
	public void ProtectedParameter_RoundTripsThroughPrefs_AndRejectsAnEditedValue()
	{
		RuleKit.Fresh();
		// Value 500 is saved under b and then loaded into a parameter built with (0, 100), and the
		// test expects 100.
		var prefs = new ProtectedPrefs { Prefix = "t_", ["a"] = new ProtectedParameter { Value = -123456 }, ["b"] = new ProtectedParameter { Value = 500 } };
		prefs.Save();
		var a = new ProtectedParameter();
		var b = new ProtectedParameter(0, 100);
		new ProtectedPrefs { Prefix = "t_", ["a"] = a, ["b"] = b }.Load();
		Assert.Equal(-123456, a.Value);
		Assert.Equal(100, b.Value);
		Assert.Equal(5, new ProtectedParameter(5, 10).Value);

		// Changing byte 0 and copying bytes 1 to 4 over bytes 5 to 8 still decodes to -123456, but
		// bumping byte 2 makes Load refuse the value and leave 7 in place.
		var bytes = Convert.FromBase64String(PlayerPrefs.GetString("t_a"));
		bytes[0] = 0xFF;
		for (int i = 5; i < 9; i++) bytes[i] = bytes[i - 4];
		var c = new ProtectedParameter { Value = 7 };
		c.SetEncryptionValue(Convert.ToBase64String(bytes));
		Assert.Equal(-123456, c.Value);
		bytes[2]++;
		PlayerPrefs.SetString("t_a", Convert.ToBase64String(bytes));
		c.Value = 7;
		c.Load("t_a");
		Assert.Equal(7, c.Value);
		// A key that was never saved also leaves the current value unchanged.
		c.Load("t_missing");
		Assert.Equal(7, c.Value);
	}

	[Fact]
	public void ProtectedIntArray_RoundTrips_ReplacesOnLoad_KeepsDefaultsWhenMissing()
	{
		RuleKit.Fresh();
		new ProtectedIntArray(0) { 1, -2, int.MaxValue }.Save("arr");
		// Loading replaces the five preset entries with the three saved ones, while a missing key
		// keeps the two defaults of 9.
		var loaded = new ProtectedIntArray(5, 9);
		loaded.Load("arr");
		Assert.Equal(new[] { 1, -2, int.MaxValue }, loaded.ToArray());
		var missing = new ProtectedIntArray(2, 9);
		missing.Load("none");
		Assert.Equal(new[] { 9, 9 }, missing.ToArray());
	}

	[Fact]
	public void PointerArray_RemovesAtMiddleStartAndEnd()
	{
		RuleKit.Fresh();
		var list = new PointerArray<GameObject>();
		GameObject a = new GameObject("a"), b = new GameObject("b"), c = new GameObject("c"), d = new GameObject("d");
		list.AddToEnd(b);
		list.AddToEnd(c);
		list.AddToStart(a);
		list.AddToEnd(d);
		Func<string> names = () => { var s = ""; foreach (PointerItem<GameObject> i in list) s += i.Object.name; return s; };
		Assert.Equal("abcd", names());
		list.Remove(b);
		Assert.Equal("acd", names());
		Assert.Same(list.Start, list.FindItem(c).Last);
		list.Remove(a);
		Assert.Equal("cd", names());
		Assert.Null(list.Start.Last);
		list.Remove(d);
		Assert.Equal("c", names());
		Assert.Same(list.Start, list.End);
		Assert.Null(list.End.Next);
		// Removing d again, when it is no longer in the list, must change nothing before the last
		// item goes.
		list.Remove(d);
		list.Remove(c);
		Assert.Equal("", names());
		Assert.Null(list.Start);
		Assert.Null(list.End);
	}

	/// <summary>
	/// Checks a 3 by 3 grid around centre with cells 1500 wide and 2048 tall, linked both ways
	/// through Top/Bottom and Right/Left; nine cells means ChunkRadius 1 gives one ring.
	/// </summary>
	static void AssertGrid(LevelChunk centre)
	{
		Assert.Equal(centre.Position.x - 1500, centre.Row()[0].Position.x);
		Assert.Equal(centre.Position.y - 2048, centre.Column()[0].Position.y);
		int n = 0;
		foreach (var r in centre.Row())
			foreach (var k in r.Column())
			{
				n++;
				Assert.Equal(r.Position.x, k.Position.x);
				if (k.Top != null) { Assert.Same(k, k.Top.Bottom); Assert.Equal(k.Position.y + 2048, k.Top.Position.y); }
				if (k.Right != null) { Assert.Same(k, k.Right.Left); Assert.Equal(k.Position.x + 1500, k.Right.Position.x); }
			}
		Assert.Equal(9, n);
	}

	[Fact]
	public void LevelChunk_GridWrapsAroundTheShipBothWays()
	{
		RuleKit.Fresh();
		SceneRunner.Loading = true;
		var ship = new GameObject("Ship").transform;
		var gen = new GameObject("Gen").AddComponent<LevelGenerator>();
		gen.ChunkRadius = 1;
		gen.Ship = ship;
		gen.Objects = gen.gameObject.AddComponent<ObjectPool>();
		gen.Objects.Prefabs = new GameObject[0];
		SceneRunner.Activate();
		SceneRunner.Frame(1 / 30f);
		AssertGrid(gen.Chunk);
		// At (1100, 1400) the ship is nearer the chunk at (1500, 2048) than the origin, so the
		// centre moves one chunk on each axis.
		ship.localPosition = new Vector3(1100, 1400);
		SceneRunner.Frame(1 / 30f);
		Assert.Equal(new Vector2(1500, 2048), gen.Chunk.Position);
		AssertGrid(gen.Chunk);
		ship.localPosition = new Vector3(-1100, -1400);
		SceneRunner.Frame(1 / 30f);
		// The move back is two chunks on each axis, and the test runs two frames before checking
		// it.
		SceneRunner.Frame(1 / 30f);
		Assert.Equal(new Vector2(-1500, -2048), gen.Chunk.Position);
		AssertGrid(gen.Chunk);
	}

	[Theory]
	[InlineData(null, "Server return is NULL")]
	[InlineData("<html>oops</html>", "Error json decode data")]
	[InlineData("{\"Error\":\"bad tid\"}", "Responce error: bad tid")]
	public void HttpRequestMaster_FailuresReachTheErrorReceiverNotTheCallback(string answer, string error)
	{
		RuleKit.Fresh();
		using (var server = new CannedServer(answer ?? ""))
		{
			// For the null case the request goes to a closed port instead of the canned server, so
			// no reply arrives at all.
			RuleKit.Http(answer == null ? Play.NoServer() : server.Url);
			bool called = false;
			HttpRequestMaster.Request("x", new Dictionary<string, object> { { "m", "M_GET_TOP" } }, h => called = true);
			SceneRunner.Frame(1 / 30f);
			Assert.False(called);
			// Exactly one error, and the callback never runs, whatever the kind of failure.
			Assert.Single(MessageRecorder.Got);
			Assert.StartsWith(error, MessageRecorder.Got[0]);
		}
	}

	static void GetTop(string answer)
	{
		using (var server = new CannedServer(answer))
		{
			RuleKit.Http(server.Url);
			Server.GetTop();
			SceneRunner.Frame(1 / 30f);
		}
	}

	static void NewUser()
	{
		RuleKit.Fresh();
		Characters.Names = new[] { "a", "b", "c" };
		User.UID = "me";
		User.Name = "Me";
		User.Character = "b";
		User.BestScore = 5;
	}

	/// <summary>
	/// The second rateworld row has the user's uid, so the game should show the local name and
	/// character there instead of the row's own fields.
	/// </summary>
	const string Tops = "\"rateworld\":[{\"uid\":\"w\",\"uname\":\"QW5u\",\"uscore\":77,\"uavatar\":2},{\"uid\":\"me\",\"uname\":\"eA==\",\"uscore\":12}],\"ratedaily\":[],\"world\":[],\"daily\":[]";

	[Fact]
	public void ServerUpdateData_WithUserWinnerAndFriends()
	{
		NewUser();
		int track = Tournament.UpdateTrack;
		GetTop("{\"user\":{\"uid\":\"me\",\"uscore\":40,\"udailyscore\":7,\"urate\":12,\"udailyrate\":3,\"uweeklyrate\":5,\"tid\":1,\"udate\":\"2001-01-01 10:00:00\"}," +
			"\"worldplace\":3,\"dailyplace\":2,\"rateworldplace\":4,\"ratedailyplace\":1,\"winner\":{\"uid\":\"w\",\"uname\":\"QW5u\",\"uscore\":77,\"uavatar\":2}," + Tops +
			",\"friends\":[{\"uid\":\"f\",\"uname\":\"UGxheWVy\",\"uavatar\":9,\"uscore\":5,\"urate\":50},{\"uid\":\"me\",\"uname\":\"eA==\",\"uscore\":40,\"urate\":12}]}");
		Assert.Empty(MessageRecorder.Got);
		Assert.Equal(track + 1, Tournament.UpdateTrack);
		Assert.Equal(new[] { 40, 3, 12, 4, 1 }, new[] { User.BestScore, User.ScorePlace, User.Rate, User.RatePlace, User.RateDailyPlace });
		// Weekly and daily values are expected at zero even though the reply sent 7, 3 and 5 for
		// them.
		Assert.Equal(new[] { Tournament.Id, 0, 0, 0 }, new[] { User.WeeklyId, User.WeeklyRate, User.DailyScore, User.DailyRate });
		Assert.Equal("Ann w 77 2", Tournament.WinnerName + " " + Tournament.WinnerId + " " + Tournament.WinnerRate + " " + Tournament.WinnerAvatar);
		Assert.Equal("Me b", Tournament.RateWorld[1].Name + " " + Tournament.RateWorld[1].Avatar);
		// The expected orders match the friends ranked by uscore (40 before 5) and by urate (50
		// before 12); the user's row again takes the local name.
		Assert.Equal("Me unknown", Tournament.ScoreFriends[0].Name + " " + Tournament.ScoreFriends[1].Name);
		Assert.Equal("unknown Me", Tournament.RateFriends[0].Name + " " + Tournament.RateFriends[1].Name);
		Assert.Equal("a", Tournament.RateFriends[0].Avatar);
		Assert.Equal(1, Tournament.ScoreFriendsPlace);
	}

	[Fact]
	public void ServerUpdateData_WithoutWinnerMakesOneUp_OwnWinnerIsTheUser()
	{
		NewUser();
		// With no user block, BestScore stays 5; with no winner, a made-up one with an empty id
		// and a rate from 100 to 249 is expected.
		GetTop("{\"user\":null,\"winner\":null," + Tops + "}");
		Assert.Empty(MessageRecorder.Got);
		Assert.Equal(5, User.BestScore);
		Assert.Equal("", Tournament.WinnerId);
		Assert.NotEmpty(Tournament.WinnerName);
		Assert.InRange(Tournament.WinnerRate, 100, 249);
		Assert.Empty(Tournament.ScoreFriends);
		Assert.Empty(Tournament.RateFriends);

		// A winner with the user's uid marks the user as winner, shows the local name and unlocks
		// the champion achievement, seen in the console log.
		var log = Play.Log(() => GetTop("{\"winner\":{\"uid\":\"me\",\"uscore\":9}," + Tops + "}"));
		Assert.True(Tournament.IsWinner);
		Assert.Equal("Me 1 9", Tournament.WinnerName + " " + Tournament.WinnerAvatar + " " + Tournament.WinnerRate);
		Assert.Contains("ACHIEVEMENT_ARENA_CHAMPION_ID", log);
	}

	// games: S single, M versus won, m versus lost, each with its score; done: Complete after each game.
	[Theory]
	[InlineData(0, 10, 0, "M50 S9 S10", "001")]
	[InlineData(1, 10, 2, "S10 m10 S9 S10", "0001")]
	[InlineData(2, 0, 2, "M0 m0 S0 M0 M0", "00001")]
	[InlineData(3, 0, 2, "M0 m0 S0 M0", "0001")]
	public void Quest_EachTypeProgressesByItsGames(int type, int score, int wins, string games, string done)
	{
		RuleKit.Fresh();
		PlayerPrefs.SetInt("q_type", type);
		PlayerPrefs.SetInt("q_score", score);
		PlayerPrefs.SetInt("q_qwins", wins);
		PlayerPrefs.SetString("q_opentime", DateTime.Now.AddHours(-1).ToString());
		PlayerPrefs.SetString("q_expiresyime", DateTime.Now.AddHours(5).ToString());
		Quest.Load();
		var got = "";
		foreach (var g in games.Split(' '))
		{
			// The first letter picks single (S) or lost versus (m), a versus win otherwise; the
			// rest is the score. For type 0 with score 10, only the third game, S10, completes it.
			Quest.Update(g[0] == 'S', g[0] == 'm', int.Parse(g.Substring(1)));
			got += Quest.IsComplete() ? "1" : "0";
		}
		Assert.Equal(done, got);
		// Completion must survive a reload from prefs.
		Quest.Load();
		Assert.True(Quest.IsComplete());
	}

	[Fact]
	public void Quest_ExpiredIsSeen_NewOneOpensInSixHours_ActivateOpensNow()
	{
		RuleKit.Fresh();
		PlayerPrefs.SetString("q_opentime", DateTime.Now.AddHours(-13).ToString());
		PlayerPrefs.SetString("q_expiresyime", DateTime.Now.AddHours(-1).ToString());
		Quest.Load();
		Assert.True(Quest.IsExpires());
		Quest.New();
		Assert.False(Quest.IsExpires());
		Assert.False(Quest.IsActive());
		// Just after New, the quest opens in a bit under six hours, shown as 05:59, and stays open
		// for six hours after that.
		Assert.Equal("05:59", Quest.GetOpenTimeString());
		Assert.Equal(Quest.OpenTime.AddHours(6), Quest.ExpiresTime);
		Quest.Activate();
		Quest.Load();
		Assert.True(Quest.IsActive());
	}

	[Fact]
	public void Achievements_EachConditionReportsOnce_CountersAndFlagsReset()
	{
		RuleKit.Fresh();
		// These flags are static and private, so reflection clears them to undo any earlier test.
		foreach (var f in new[] { "_unbeatableComplete", "_toughComplete" })
			typeof(Achivement).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Func<int, string> check = s => { Achivement.Score = s; return Play.Log(Achivement.CheckAchievements); };
		Achivement.GamesContract = Achivement.GamesNotSpecial = 0;
		// A score of 59 with UseJump set reports nothing and clears the flag.
		Achivement.UseJump = true;
		Assert.DoesNotContain("ReportProgress", check(59));
		Assert.False(Achivement.UseJump);
		var log = check(30);
		Assert.Contains("TOUGH", log);
		Assert.DoesNotContain("UNBEATABLE", log);
		Assert.DoesNotContain("ReportProgress", check(30));
		Achivement.UseSave = true;
		// With UseSave set, 60 reports nothing; the next 60 without it reports UNBEATABLE, and a
		// third reports nothing, since each achievement reports once.
		Assert.DoesNotContain("ReportProgress", check(60));
		Assert.Contains("UNBEATABLE", check(60));
		Assert.DoesNotContain("ReportProgress", check(60));
		Achivement.GamesContract = 20;
		Achivement.GamesNotSpecial = 20;
		log = check(0);
		Assert.Contains("PROFESSIONAL", log);
		Assert.Contains("HEAD_START", log);
		// Reaching 20 on both counters reports both achievements and sets the counters back to
		// zero.
		Assert.Equal(0, Achivement.GamesContract + Achivement.GamesNotSpecial);
		Achivement.GamesNotSpecial = 5;
		Achivement.UsePepper = true;
		// Using pepper sets the not-special game count back to zero.
		check(0);
		Assert.Equal(0, Achivement.GamesNotSpecial);
		Achivement.GamesContract = 7;
		Achivement.SendLose();
		// Reloading after a loss shows that the reset contract count was saved.
		Achivement.LoadData();
		Assert.Equal(0, Achivement.GamesContract);
	}
}
