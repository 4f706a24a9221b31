/*
 * Scenario tests that drive the whole game through a Play session. Each Run call takes text
 * commands such as send, toggle, key, wait, swipe and look, and look returns a dump of "path (x,
 * y) kind …" lines that the asserts search. Saved builds a prefs folder so a test can start from
 * chosen quest, achievement or settings values, and a new Play on that folder reloads the game
 * from it. Swipe, Until, Score and Fall play rounds by reading Battle's player state. Server and
 * Answered run a local GameServer.Host and wait for Tournament.UpdateTrack to grow.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Game.Achivements;
using Game.Data;
using Game.Quests;
using UnityEngine;
using Xunit;

// Menus, server, saved data, decor, sound and the message box played through the start's commands.
public class MenuTests
{
	// A prefs folder holding the given saved values (key, value pairs).
	static string Saved(params object[] kv)
	{
		// A new folder per call, so values from an earlier test do not mix in.
		PlayerPrefs.Folder = Play.NewFolder();
		for (var i = 0; i < kv.Length; i += 2)
		{
			// Ints are stored as ints and everything else, DateTime included, as its ToString
			// text; keys must be strings and the list must have even length.
			if (kv[i + 1] is int) PlayerPrefs.SetInt((string)kv[i], (int)kv[i + 1]);
			else PlayerPrefs.SetString((string)kv[i], kv[i + 1].ToString());
		}
		// The values are saved before returning, so a Play started from this folder can read them.
		PlayerPrefs.Save();
		return PlayerPrefs.Folder;
	}

	static string Line(string look, string path)
	{
		// An empty string rather than null is returned for a missing line, so asserts fail on
		// content.
		return look.Split('\n').FirstOrDefault(l => l.StartsWith(path)) ?? "";
	}

	// The swipe onto the next box as the player sees it (a reverse box or inverted input turns it), or a wrong one.
	static string Swipe(bool right = true)
	{
		var p = Battle.Instance.Player;
		var d = p.current.Next.Object.transform.localPosition - p.current.Object.transform.localPosition;
		// The direction flips when an odd number of these hold: the box is reversed, input is
		// inverted, a wrong swipe is wanted. A reversed box with inverted input cancels out.
		if (p.current.Object.IsReverse != User.InvertInput ^ !right) d = -d;
		// Only the signs matter: d = (-1, 2) gives "swipe up-left".
		return "swipe " + (d.y > 0 ? "up" : "down") + "-" + (d.x > 0 ? "right" : "left");
	}

	static void Until(Play play, Func<bool> done)
	{
		// Each loop sleeps 10 ms of real time and runs 0.05 s of game time, so the wait is capped
		// at 200 loops, about 10 s of game time. The final assert fails the test on timeout.
		for (var i = 0; i < 200 && !done(); i++)
		{
			Thread.Sleep(10);
			play.Run("wait 0.05");
		}
		Assert.True(done());
	}

	static void Score(Play play, int n)
	{
		for (var i = 0; i < n; i++)
		{
			// Each swipe waits for the player to stand still. The extra wait afterwards leaves the
			// next step starting from rest, and Score(play, 3) is later expected to give a best
			// score of 3.
			Until(play, () => Battle.Instance.Player.IsStay);
			play.Run(Swipe());
		}
		Until(play, () => Battle.Instance.Player.IsStay);
	}

	static void Fall(Play play)
	{
		Until(play, () => Battle.Instance.Player.IsStay);
		// A wrong swipe followed by 2 s must reach LoseScreen.
		Assert.Contains("screen LoseScreen", play.Run(Swipe(false), "wait 2", "look"));
	}

	static GameServer.Host Server(out string url)
	{
		var host = new GameServer.Host();
		// The port of the URL from NoServer is reused for the local host, which each test stops in
		// finally.
		url = Play.NoServer();
		host.Start(new Uri(url).Port);
		return host;
	}

	static void Answered(Play play, Action a)
	{
		// The counter is read before the action, so the wait ends only on an update that happens
		// after the action.
		var track = Tournament.UpdateTrack;
		a();
		Until(play, () => Tournament.UpdateTrack > track);
	}

	[Fact]
	public void QuestOpensByCountdownOrVideo()
	{
		var play = new Play();
		// A fresh quest shows a 05:59 countdown and OPEN NOW; ShowAds switches it to IN PROGRESS.
		var s = play.Run("send QuestWindow Show", "look");
		Assert.Contains("OpenControlls/OpenTime (0, 50) label \"05:59\"", s);
		Assert.Contains("QuestWindow/Description (0, 200) label \"" + Quest.GetDescription() + "\"", s);
		Assert.Contains("OPEN NOW", s);
		s = play.Run("send QuestWindow ShowAds", "look");
		Assert.Contains("IN PROGRESS", s);
		Assert.DoesNotContain("OPEN NOW", s);
	}

	[Theory]
	[InlineData(0, "+250 [$]")]
	[InlineData(1, "+10 PEPPER")]
	public void QuestAdvancedByGamesPaysItsReward(int reward, string panel)
	{
		// The quest opened an hour ago, expires in five hours and has q_qwins 2. The first lost
		// game leaves it IN PROGRESS and the second shows the reward panel: reward 0 pays 250
		// money, reward 1 pays 10 pepper.
		var play = new Play(null, Saved("q_type", 1, "q_score", 0, "q_qwins", 2, "q_reward", reward, "q_opentime", DateTime.Now.AddHours(-1), "q_expiresyime", DateTime.Now.AddHours(5)));
		play.Run("send Battle StartSingleGame");
		Fall(play);
		Assert.Contains("IN PROGRESS", play.Run("send QuestWindow Show", "look"));
		play.Run("send QuestWindow Hide", "send LoseScreen OnNext");
		Fall(play);
		Assert.Contains(panel, play.Run("send QuestWindow Show", "look"));
		int money = User.Money, pepper = User.Pepper;
		var s = play.Run("send QuestWindow Pickup", "look");
		// Only the chosen currency changes, and the window goes back to OPEN NOW without the
		// reward panel.
		Assert.Equal(money + (reward == 0 ? 250 : 0), User.Money);
		Assert.Equal(pepper + (reward == 1 ? 10 : 0), User.Pepper);
		Assert.Contains("OPEN NOW", s);
		Assert.DoesNotContain(panel, s);
	}

	[Fact]
	public void ExpiredQuestIsReplacedWhenShown()
	{
		// The quest expired an hour ago, so showing the window is expected to give a new quest
		// with a fresh 05:59 countdown.
		var play = new Play(null, Saved("q_type", 3, "q_qwins", 5, "q_opentime", DateTime.Now.AddHours(-7), "q_expiresyime", DateTime.Now.AddHours(-1)));
		Assert.Contains("\"05:59\"", play.Run("send QuestWindow Show", "look"));
	}

	[Fact]
	public void SettingsMuteSoundAndSwitchLanguage()
	{
		var play = new Play();
		var s = play.Run("send GameSettings Show", "toggle Music off", "toggle Rus on", "look");
		// Music off mutes the playing music source and stores music 0; Rus on switches Eng off and
		// stores lng as Russian.
		Assert.Matches("^ASound \\(0, 0\\) audio playing music_\\d muted$", Line(s, "ASound").Trim());
		Assert.Contains("Eng (-150, 0) sprite checkbox toggle off", s);
		Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
		Assert.Equal("Russian", PlayerPrefs.GetString("lng"));
		s = play.Run("send GameSettings Hide", "send QuestWindow Show", "look");
		Assert.Contains("одиночной игре", Line(s, "UISystem/QuestWindow/Description"));
		// Language is static, so it is reset here so that later tests read English.
		Localization.language = "English";
	}

	[Fact]
	public void SettingsAreSavedAndAppliedAtStart()
	{
		var play = new Play();
		play.Run("send GameSettings Show", "toggle Sound off", "toggle Rus on");
		// A second Play on the same folder must reload sound off (volume 0, muted), music on and
		// Russian labels.
		var s = new Play(null, PlayerPrefs.Folder).Run("send GameSettings Show", "look");
		Assert.Contains("Sound (0, 100) sprite checkbox toggle off", s);
		Assert.Contains("Music (0, 200) sprite checkbox toggle on", s);
		Assert.Contains("Rus (150, 0) sprite checkbox toggle on", s);
		Assert.Equal(0, ASound.Current.EffectSource.volume);
		Assert.True(ASound.Current.EffectSource.mute && !ASound.Current.MusicSource.mute);
		Assert.Contains("label \"Рекорд: 0\"", s);
		Localization.language = "English";
	}

	[Fact]
	public void QuitWritesTheLanguageAndQuestProgress()
	{
		var play = new Play(null, Saved("q_type", 1, "q_qwins", 2, "q_opentime", DateTime.Now.AddHours(-1), "q_expiresyime", DateTime.Now.AddHours(5)));
		play.Run("send Battle StartSingleGame");
		Fall(play);
		play.Run("send GameSettings Show", "toggle Rus on");
		// Run returns false for a command that ends the session; the reload then shows the
		// language and q_wins 1 that were written on quit.
		Assert.False(play.Commands.Run("quit"));
		var s = new Play(null, PlayerPrefs.Folder).Run("send GameSettings Show", "look");
		Assert.Contains("Eng (-150, 0) sprite checkbox toggle off", s);
		Assert.Contains("Rus (150, 0) sprite checkbox toggle on", s);
		Assert.Equal(1, PlayerPrefs.GetInt("q_wins"));
		Localization.language = "English";
	}

	[Fact]
	public void TopScreenPagesOwnPlaceAndBack()
	{
		var play = new Play();
		Tournament.ScoreDaily = new[] { new TournamentUser { Name = "Ann", Score = 5, Avatar = "Chili" } };
		Tournament.ScoreWorld = new[] { new TournamentUser { Name = "Bob", Score = 9 }, new TournamentUser { Name = "Cid", Score = 7 } };
		// ScoreDailyPlace 0 is shown as "--" and ScorePlace 4 as "№4"; the daily list has one row,
		// so no Row2 appears.
		User.ScoreDailyPlace = 0;
		User.ScorePlace = 4;
		var s = play.Run("send Top OnClick", "wait 0.5", "look");
		Assert.Contains("DailyPage (-300, -500) sprite checkbox toggle on", s);
		Assert.Contains("Row1/Name (0, 350) label \"Ann\"", s);
		Assert.DoesNotContain("Row2/", s);
		Assert.Contains("You/Number (-300, 450) label \"Вы №--\"", s);
		s = play.Run("toggle WorldPage on", "toggle DailyPage off", "wait 0.5", "look");
		Assert.Contains("Row2/Score (300, 270) label \"7\"", s);
		Assert.Contains("You/Number (-300, 450) label \"Вы №4\"", s);
		Assert.Contains("screen SinglePlayScreen", play.Run("send TopScreen DoBack", "look"));
	}

	[Fact]
	public void TopScreenShowsScoresForSingleAndRatingsForVersus()
	{
		string url;
		var host = Server(out url);
		try
		{
			// The server is seeded with another user's submission for the current tournament, with
			// best and daily score 50 and every rate 5.
			host.Handle(new NameValueCollection { { "m", "M_SUBMIT_SCORE" }, { "uid", "ann" }, { "tid", Tournament.Id.ToString() }, { "uname", "QW5u" }, { "uavatar", "1" },
				{ "ubestscore", "50" }, { "udailyscore", "50" }, { "urate", "5" }, { "udrate", "5" }, { "uwrate", "5" } });
			var play = new Play(url, Play.TutorialDone());
			play.Run("send Battle StartSingleGame");
			Score(play, 2);
			// Answered waits until the server's reply to the lost game has updated Tournament.
			Answered(play, () => Fall(play));
			var s = play.Run("send LoseScreen/Menu OnClick", "send Top OnClick", "toggle WorldPage on", "toggle DailyPage off", "wait 0.5", "look");
			// On the world page, the seeded user holds row 1 with avatar 1, and the player's score
			// 2 is row 2 at place 2; the friends page lists only the player, at place 1.
			Assert.Contains("Row1/Name (0, 350) label \"Ann\"", s);
			Assert.Contains("Row1/Icon (-200, 350) texture " + Characters.Names[1], s);
			Assert.Contains("Row2/Score (300, 270) label \"2\"", s);
			Assert.Contains("You/Number (-300, 450) label \"Вы №2\"", s);
			s = play.Run("toggle FriendsPage on", "toggle WorldPage off", "wait 0.5", "look");
			Assert.Contains("Row1/Name (0, 350) label \"" + User.Name + "\"", s);
			Assert.DoesNotContain("Row2/", s);
			Assert.Contains("You/Number (-300, 450) label \"Вы №1\"", s);
			// The versus top shows ratings instead: 5 for the seeded user and 0 for the player,
			// with the player at place 2.
			s = play.Run("send TopScreen DoBack", "send PvP OnClick", "send Top OnClick", "wait 0.5", "look");
			Assert.Contains("Row1/Score (300, 350) label \"5\"", s);
			Assert.Contains("Row2/Score (300, 270) label \"0\"", s);
			Assert.Contains("You/Number (-300, 450) label \"Вы №2\"", s);
			Assert.Contains("screen MultyPlayScreen", play.Run("key Escape", "look"));
		}
		finally
		{
			host.Stop();
		}
	}

	[Fact]
	public void ServerSyncTakesTopAndSubmitsScore()
	{
		string url;
		var host = Server(out url);
		try
		{
			Play play = null;
			var track = Tournament.UpdateTrack;
			play = new Play(url);
			// Startup alone sends a request, so waiting on UpdateTrack lets the empty world table
			// be checked before any game is played.
			Until(play, () => Tournament.UpdateTrack > track);
			Assert.Empty(Tournament.ScoreWorld);
			play.Run("send Battle StartSingleGame");
			Score(play, 3);
			Answered(play, () => Fall(play));
			Assert.Equal(User.UID, Tournament.ScoreWorld[0].Id);
			Assert.Equal(3, Tournament.ScoreDaily[0].Score);
			Assert.Equal(1, User.ScorePlace);
			Assert.Equal(3, User.BestScore);
		}
		finally
		{
			host.Stop();
		}
	}

	[Fact]
	public void FailedRequestReachesErrorReceiverAndGameGoesOn()
	{
		// With no server URL given, the request fails. The error goes to the receiver's OnError,
		// and the next game still starts.
		var play = new Play();
		MessageRecorder.Got.Clear();
		var receiver = new GameObject("Receiver").AddComponent<MessageRecorder>();
		HttpRequestMaster.Instance.Reciever = receiver.gameObject;
		HttpRequestMaster.Instance.function = "OnError";
		play.Run("send Battle StartSingleGame");
		Fall(play);
		Until(play, () => MessageRecorder.Got.Count > 0);
		Assert.StartsWith("Server return is NULL", MessageRecorder.Got[0]);
		Assert.Contains("screen GameScreen", play.Run("send LoseScreen OnNext", "look"));
	}

	[Fact]
	public void VersusWinRaisesRatingTablesAndChampion()
	{
		string url;
		var host = Server(out url);
		try
		{
			var play = new Play(url, Play.TutorialDone());
			play.Run("send PvP OnClick", "send Battle StartMultiGame");
			Score(play, 2);
			var ai = Battle.Instance.AI;
			Until(play, () => ai.IsStay);
			var c = ai.current.Object.transform.localPosition;
			// The AI's own slip (CharacterAI's error move), which it makes by chance.
			ai.Move(c + c - ai.current.Next.Object.transform.localPosition);
			string s = null;
			Answered(play, () => s = play.Run("wait 2", "look"));
			// A win shows +1 rating and +1 money, and the final money is expected to be 10 plus
			// the player's MoneyEarned.
			Assert.Contains("PlayerRate (0, 400) label \"Rating: +1\\n+[$]1", s);
			Assert.Contains("WinName (-200, 250) label \"" + User.Name + "\"", s);
			Assert.Contains("LoseName (200, 250) label \"" + Enemy.Name + "\"", s);
			Assert.Equal(10 + Battle.Instance.Player.MoneyEarned, User.Money);
			Assert.Equal(1, User.WeeklyRate);
			Assert.Equal(User.UID, Tournament.RateWorld[0].Id);
			Assert.Equal(1, Tournament.RateDaily[0].Score);
			s = play.Run("send MultiLoseScreen/Menu OnClick", "look");
			// Back at the menu, the player is shown as champion with rating 1.
			Assert.Contains("ChampName (0, 400) label \"" + User.Name + "\"", s);
			Assert.Contains("ChampRate (0, 350) label \"Rating: 1\"", s);
		}
		finally
		{
			host.Stop();
		}
	}

	[Fact]
	public void AchievementCheckedAfterGameWithCountersKept()
	{
		// One lost game is expected to report the achievement at 100, reset ach_GamesNotSpecial
		// from 20 to 0 and keep ach_GamesContract at 3.
		var play = new Play(null, Saved("ach_GamesNotSpecial", 20, "ach_GamesContract", 3));
		var log = Play.Log(() =>
		{
			play.Run("send Battle StartSingleGame");
			Fall(play);
		});
		Assert.Contains("Social.ReportProgress ACHIEVEMENT_HEAD_START_ID 100", log);
		Assert.Equal(0, PlayerPrefs.GetInt("ach_GamesNotSpecial", -1));
		Assert.Equal(3, PlayerPrefs.GetInt("ach_GamesContract"));
	}

	[Fact]
	public void BackKeyClosesWindowThenScreenThenQuits()
	{
		var play = new Play();
		// Escape closes the top window first, then the settings window beneath it.
		var s = play.Run("send GameSettings Show", "send QuestWindow Show", "key Escape", "look");
		Assert.DoesNotContain("QuestWindow/", s);
		Assert.Contains("GameSettings/Music", s);
		Assert.DoesNotContain("GameSettings/", play.Run("key Escape", "look"));
		// Escape from Shop or Top returns to SinglePlayScreen; at the top screen it returns false,
		// which ends the session.
		Assert.Contains("screen SinglePlayScreen", play.Run("send Shop OnClick", "key Escape", "look"));
		Assert.Contains("screen SinglePlayScreen", play.Run("send Top OnClick", "key Escape", "look"));
		Assert.True(play.Commands.Run("look"));
		Assert.False(play.Commands.Run("key Escape"));
	}

	[Fact]
	public void SavedDataSurvivesRestartAndEditsAreNoticed()
	{
		var play = new Play();
		var folder = PlayerPrefs.Folder;
		User.Money = 2100;
		User.Pepper = 7;
		Achivement.GamesContract = 4;
		play.Run("send Battle StartSingleGame");
		Score(play, 3);
		Fall(play);
		// Clicking shop item #2 is expected to make character 2 available and current before the
		// quest is opened by ad and the session is quit.
		play.Run("send LoseScreen/Menu OnClick", "send Shop OnClick", "send Item(Clone)#2 OnClick", "send QuestWindow Show", "send QuestWindow ShowAds", "send QuestWindow Hide", "key Escape");
		int money = User.Money, pepper = User.Pepper;
		var hero = User.Character;
		Assert.False(play.Commands.Run("key Escape"));
		var s = new Play(null, folder).Run("look");
		Assert.Contains("Money (200, 400) label \"" + money + "[$]\"", s);
		Assert.Contains("PepperCount (-200, 400) label \"" + pepper + "\"", s);
		Assert.Contains("label \"Best: 3\"", s);
		Assert.True(Characters.IsAvailable(2));
		Assert.Equal(Characters.Names[2], hero);
		Assert.Equal(hero, User.Character);
		Assert.True(Quest.IsActive());
		Assert.Equal(4, Achivement.GamesContract);
		var b = Convert.FromBase64String(PlayerPrefs.GetString("user_money"));
		// Inverting the second stored byte of user_money makes the next start show 0 money, so an
		// edited value is not accepted.
		b[1] ^= 0xFF;
		PlayerPrefs.SetString("user_money", Convert.ToBase64String(b));
		PlayerPrefs.Save();
		Assert.Contains("Money (200, 400) label \"0[$]\"", new Play(null, folder).Run("look"));
	}

	static int[] Decor(string look)
	{
		// The x, y pairs of every decor clone are flattened into one array, with x at even indexes
		// and y at odd ones.
		return Regex.Matches(look, @"Decor\(Clone\)#\d+ \((-?\d+), (-?\d+)\)").SelectMany(m => new[] { int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value) }).ToArray();
	}

	[Fact]
	public void DecorDriftsAndWrapsAsTheViewMoves()
	{
		var play = new Play();
		User.TutorialComplete = true;
		var start = Decor(play.Run("send Battle StartSingleGame", "wait 1", "look"));
		var drift = Decor(play.Run("wait 1", "look"));
		// 18 values means nine decor objects.
		Assert.Equal(18, start.Length);
		Assert.NotEqual(start, drift);
		// A value is outside when |x| > 2250 or |y| > 3072. The decor starts inside, and up to 50
		// more boxes must carry one past those bounds.
		Func<int[], bool> outside = d => d.Where((v, i) => i % 2 == 0 ? Math.Abs(v) > 2250 : Math.Abs(v) > 3072).Any();
		Assert.False(outside(drift));
		for (var i = 0; i < 10 && !outside(drift); i++)
		{
			Score(play, 5);
			drift = Decor(play.Run("look"));
		}
		Assert.True(outside(drift));
	}

	[Fact]
	public void SoundPlaysEffectsAndMusic()
	{
		var play = new Play();
		play.Run("send Battle StartSingleGame");
		// A swipe plays an effect. Play is expected to return 0.3 for known sounds and 0 for an
		// unknown name.
		Assert.EndsWith("audio playing effect", Line(play.Run(Swipe(), "look"), "ASound").Trim());
		Assert.Equal(0.3f, ASound.Play("jump"), 3);
		Assert.Equal(0f, ASound.Play("none"));
		Assert.Equal(0.3f, ASound.Current.Sounds.Play("coincollect"), 3);
		ASound.PlayDefaultMusic();
		var first = Line(play.Run("look"), "ASound");
		ASound.PlayNextMusic();
		var next = Line(play.Run("look"), "ASound");
		Assert.Contains("audio playing music_", first);
		Assert.Contains("audio playing music_", next);
		// PlayNextMusic must change the dump line, and after StopMusic no music line remains.
		Assert.NotEqual(first, next);
		ASound.StopMusic();
		Assert.DoesNotContain("music_", play.Run("wait 0.1", "look"));
	}

	[Fact]
	public void MessageBoxShowsCaptionBodyIconButtonsAndCallsBack()
	{
		var play = new Play();
		var calls = "";
		// Icon 1 shows sprite icon_1 and no Icon0. Cancel runs only the second callback, closes
		// the box and adds "C".
		MessageBox.Show("Title", "Text", 1, () => calls += "A", () => calls += "C");
		var s = play.Run("look");
		Assert.Contains("MessageBox/Caption (0, 200) label \"Title\"", s);
		Assert.Contains("MessageBox/Body (0, 100) label \"Text\"", s);
		Assert.Contains("MessageBox/Icon1 (-250, 200) sprite icon_1", s);
		Assert.DoesNotContain("Icon0", s);
		Assert.Contains("label \"OK\"", Line(s, "UISystem/MessageBox/Buttons/Accept"));
		Assert.Contains("label \"CANCEL\"", Line(s, "UISystem/MessageBox/Buttons/Cancel"));
		Assert.DoesNotContain("Buttons/Purchase", s);
		Assert.DoesNotContain("MessageBox/", play.Run("send MessageBox EventCancel", "look"));
		Assert.Equal("C", calls);
		// Purchase mode shows Purchase and Cancel but no Accept or icon. Accepting adds "P" and
		// the null cancel callback adds nothing, leaving "CP".
		MessageBox.Show("Buy", "Pay?", () => calls += "P", null, true);
		s = play.Run("look");
		Assert.Contains("Buttons/Purchase", s);
		Assert.Contains("Buttons/Cancel", s);
		Assert.DoesNotContain("Buttons/Accept", s);
		Assert.DoesNotContain("MessageBox/Icon", s);
		play.Run("send MessageBox EventAccept", "send MessageBox EventCancel");
		Assert.Equal("CP", calls);
	}
}
