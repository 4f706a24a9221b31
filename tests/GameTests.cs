/*
 * Plays the game end to end through Play's text commands (look, send, swipe, tap, wait, key) and
 * checks both the text Run returns and the static state in User, Battle and Time. Swipe reads the
 * body and the box under the character from a look and picks the right or the wrong swipe. Step
 * and Stand play one stretch, and Lose ends a game by swiping wrong. Each test first builds a Play
 * through new Play, Game or Versus, and values in User are set after it. A new Play(null,
 * PlayerPrefs.Folder) then shows what was saved.
 */
using System;
using System.Text.RegularExpressions;
using Game.Data;
using UnityEngine;
using Xunit;

// Games played through the start's commands, then the rules of the battle they rest on.
public class GameTests
{
	/// <summary>
	/// Parallel to Swipes: Swipes[d] answers Dirs[d], and both arrays hold opposite directions at d
	/// and 3 - d. So Swipes[3 - d] is the turned swipe; for tr, index 0 gives up-right and index 3
	/// gives down-left.
	/// </summary>
	static readonly string[] Dirs = { "tr", "tl", "br", "bl" };
	/// <summary>
	/// Counts the taps Stand makes while time stands still. It is static, so the tutorial test
	/// resets it before counting.
	/// </summary>
	static int Taps;
	static readonly string[] Swipes = { "up-right", "up-left", "down-right", "down-left" };

	// The swipe a player reads from the screen: the body's direction, turned on a reverse box or inverted boxes.
	static string Swipe(string look, bool wrong = false)
	{
		// Captures the body's two-letter direction and its coordinates. The box regex then matches
		// only the box at those same coordinates, the one the character stands on.
		var body = Regex.Match(look, @"/Body_(\w\w) \((-?\d+), (-?\d+)\)");
		// Group 2 is the box's sprite name. Group 3 is present when the line carries a colour
		// starting 0.5, the tint the inverting-puddle test checks on boxes.
		var box = Regex.Match(look, @"Box\(Clone\)(#\d+)? \(" + body.Groups[2] + ", " + body.Groups[3] + @"\) sprite (\w+)( color 0.5)?");
		var d = Array.IndexOf(Dirs, body.Groups[1].Value);
		// Each condition flips the swipe, so two of them cancel. For example, Body_tl on
		// box_reverse with no tint and wrong false gives d 1 and turn true, so the swipe is
		// Swipes[2], down-right.
		var turn = (box.Groups[2].Value == "box_reverse") ^ box.Groups[3].Success ^ wrong;
		return "swipe " + Swipes[turn ? 3 - d : d];
	}

	// Plays one stretch: swipes, taps a hinted puddle, runs frames until the character stands or falls.
	public static string Step(Play p, bool wrong = false)
	{
		p.Run(Swipe(p.Run("look"), wrong));
		return Stand(p);
	}

	static string Stand(Play p)
	{
		var player = Battle.Instance.Player;
		// The cap of 200 frames keeps a character that never stands or falls from hanging the
		// test.
		for (var i = 0; i < 200 && !player.IsStay && !player.IsDead; i++)
		{
			// While timeScale is 0 the loop taps, as a tutorial hint waits for one. Otherwise wait
			// 0 lets the game run on.
			Taps += Time.timeScale == 0 ? 1 : 0;
			p.Run(Time.timeScale == 0 ? "tap" : "wait 0");
		}
		return p.Run("look");
	}

	// The boxes and characters of a look.
	static string Field(string look)
	{
		// Keeps only box and character lines, one Match per line because . stops at a newline, so
		// two looks that differ only in the HUD compare equal.
		return string.Join("\n", Regex.Matches(look, ".*/(Boxes|PlayerRoot|AiRoot)/.*"));
	}

	static Play Game(bool tutorialDone = true, int money = 0, int pepper = 0)
	{
		// Passes Play.TutorialDone() where reloads pass PlayerPrefs.Folder; null starts a game
		// whose tutorial is not done.
		var p = new Play(null, tutorialDone ? Play.TutorialDone() : null);
		// Set after the Play is built, so these values replace whatever its construction left in
		// User.
		User.Money = money;
		User.Pepper = pepper;
		return p;
	}

	static string Lose(Play p)
	{
		// A wrong swipe makes the character fall, as the reverse-box test checks through IsDead,
		// and wait 2 gives the lose screen time to come up.
		Step(p, true);
		return p.Run("wait 2", "look");
	}

	[Fact]
	public void MainMenuShowsRecordsAndGreysPvPUntilTutorial()
	{
		var p = new Play();
		var look = p.Run("look");
		// Before the tutorial, PvP is tinted grey and pressing it is refused, so the single-play
		// screen stays.
		Assert.Contains("PvP (0, -150) label \"PvP\" sprite button color 0.5,0.5,0.5,1", look);
		Assert.StartsWith("can't press PvP\nscreen SinglePlayScreen\n", p.Run("send PvP OnClick", "look"));
		User.BestScore = 12;
		User.Money = 77;
		User.Pepper = 5;
		User.TutorialComplete = true;
		User.Save();
		// After User.Save, a reload shows the stored values, and the PvP line ends with no colour,
		// so the button is no longer grey.
		look = new Play(null, PlayerPrefs.Folder).Run("look");
		Assert.Contains("BestScore (0, 300) label \"Best: 12\"", look);
		Assert.Contains("PepperCount (-200, 400) label \"5\"", look);
		Assert.Contains("Money (200, 400) label \"77[$]\"", look);
		Assert.Contains("PvP (0, -150) label \"PvP\" sprite button\n", look);
	}

	[Fact]
	public void SingleGameScoresStretchesAndEndsInLoseScreen()
	{
		var p = Game();
		var look = "";
		// Play.Log returns the text logged while the action runs, which is where the interstitial
		// ad appears.
		var ads = Play.Log(() =>
		{
			look = p.Run("send Battle StartSingleGame", "look");
			Assert.Contains("screen GameScreen", look);
			Assert.Contains("Box(Clone)#0 (0, 0) sprite", look);
			for (var i = 0; i < 6; i++)
			{
				look = Step(p);
			}
			Assert.Contains("SingleScore (0, 450) label \"6\"", look);
			Assert.DoesNotContain(" (0, 0) sprite box", look);
			look = Lose(p);
		});
		Assert.Contains("screen LoseScreen", look);
		Assert.Contains("label \"SCORE: 6\"", look);
		Assert.Contains("label \"BEST: 6\"", look);
		Assert.Contains("[Ads] interstitial", ads);
		Assert.Contains("Best: 6", new Play(null, PlayerPrefs.Folder).Run("look"));
	}

	[Fact]
	public void TutorialStopsTimeUntilTheHintedMoveAndEndsAfterSecondPuddle()
	{
		// A tutorial game left with Escape must give the time scale back to 1.
		Game(false).Run("send Battle StartSingleGame", "key Escape");
		Assert.Equal(1f, Time.timeScale);
		var p = Game(false);
		var look = p.Run("send Battle StartSingleGame", "look");
		Assert.Equal(0f, Time.timeScale);
		// With time stopped, five seconds of waiting change neither boxes nor characters.
		Assert.Equal(Field(look), Field(p.Run("wait 5", "look")));
		Assert.Contains("HandRight (-130, -130) sprite hand", look);
		look = Step(p);
		Assert.Equal(0f, Time.timeScale);
		Assert.Matches("Hand(Left|Right) .* sprite hand", look);
		Assert.Contains("SingleScore (0, 450) label \"2\"", Step(p));
		// From here Taps counts the tutorial's pauses. The tutorial must end after exactly two of
		// them, with the player alive and past a score of 10, within 60 stretches.
		Taps = 0;
		for (var i = 0; i < 60 && !User.TutorialComplete; i++)
		{
			Assert.True(Taps < 2);
			Step(p);
		}
		Assert.True(User.TutorialComplete);
		Assert.Equal(2, Taps);
		Assert.True(Battle.Instance.Player.Score > 10);
		Assert.False(Battle.Instance.Player.IsDead);
	}

	[Fact]
	public void ContinueCostsDoublingPriceKeepsScoreNextStartsOver()
	{
		var p = Game(money: 100);
		p.Run("send Battle StartSingleGame");
		Step(p);
		Step(p);
		Assert.Contains("ContinuePrice (0, -50) label \"30\"", Lose(p));
		// Money is read just before each continue, so coins picked up while playing don't upset
		// the check of the price: 30, then 60, then 120.
		var money = User.Money;
		var look = p.Run("send LoseScreen OnContinue", "look");
		Assert.Contains("SingleScore (0, 450) label \"2\"", look);
		Assert.Equal(money - 30, User.Money);
		Step(p);
		look = Lose(p);
		Assert.Contains("SCORE: 3", look);
		Assert.Contains("ContinuePrice (0, -50) label \"60\"", look);
		money = User.Money;
		p.Run("send LoseScreen OnContinue");
		Assert.Equal(money - 60, User.Money);
		Assert.Contains("ContinuePrice (0, -50) label \"120\"", Lose(p));
		// OnNext starts a new game from score 0 instead of continuing.
		Assert.Contains("SingleScore (0, 450) label \"0\"", p.Run("send LoseScreen OnNext", "look"));
		Lose(p);
		money = User.Money;
		// Without the money to continue, the money shop opens and nothing is charged.
		Assert.Contains("screen MoneyShop", p.Run("send LoseScreen OnContinue", "look"));
		Assert.Equal(money, User.Money);
	}

	[Fact]
	public void NextGameAfterLeavingARunningOneStartsAfreshOnTheFirstBox()
	{
		var p = Game();
		p.Run("send Battle StartSingleGame", "wait 0.5", "swipe up-right");
		// Flags every pooled box as pepper and money, so anything left over from the abandoned
		// game would show on the new line.
		foreach (var box in Battle.Instance.Pull.Items)
		{
			box.GetComponent<Box>().IsPepper = box.GetComponent<Box>().IsMoney = true;
		}
		p.Run("key Escape", "send Battle StartSingleGame");
		for (var n = Battle.Line.Start; n != null; n = n.Next)
		{
			// && binds tighter than ||, so a pepper on any box fails the test, while money fails
			// it only on a box that is not IsMove.
			Assert.False(n.Object.IsPepper || n.Object.IsMoney && !n.Object.IsMove);
		}
		Assert.Contains("/Body_tr (0, 0)", p.Run("look"));
		Step(p);
		Assert.Equal(1, Battle.Instance.Player.Score);
	}

	static Play Versus(string character = "Chili", int rate = 0)
	{
		var p = Game();
		User.Character = character;
		User.Rate = User.WeeklyRate = rate;
		p.Run("send PvP OnClick", "send Battle StartMultiGame");
		return p;
	}

	[Fact]
	public void VersusRacesTheAiAndLosingCostsRating()
	{
		var p = Game();
		User.WeeklyRate = User.Rate = 5;
		var look = p.Run("send PvP OnClick", "look");
		Assert.Contains("screen MultyPlayScreen", look);
		Assert.Contains("PlayerRate (0, 250) label \"Rating: 5\"", look);
		var enemy = Enemy.Name;
		look = p.Run("send Battle StartMultiGame", "wait 1", "look");
		Assert.Contains("EnemyName (300, 450) label \"" + enemy + "\"", look);
		Assert.Matches("EnemyScore \\(300, 400\\) label \"[1-9]", look);
		look = Lose(p);
		Assert.Contains("screen MultiLoseScreen", look);
		Assert.Contains("WinName (-200, 250) label \"" + enemy + "\"", look);
		Assert.Contains("LoseName (200, 250) label \"Player\"", look);
		// Losing at rating 5 shows -1, leaves a rating of 4 and pays no money.
		Assert.Contains("Rating: -1", look);
		Assert.Equal(4, User.Rate);
		Assert.Equal(0, User.Money);
		p.Run("send MultiLoseScreen/Menu OnClick");
		Assert.NotEqual(enemy, Enemy.Name);
	}

	static void PlayUntil(Play p, float time)
	{
		// Steps whole stretches until game time passes the mark, so the position reached can vary
		// by up to a stretch.
		while (Time.time < time)
		{
			Step(p);
		}
	}

	[Fact]
	public void PepperSpendsOneAndRunsThePlayerFaster()
	{
		var p = Game(pepper: 2);
		p.Run("send Battle StartSingleGame");
		PlayUntil(p, 5.5f);
		var at = Battle.Instance.Player.current.Object.Index;
		var look = p.Run("send Battle OnMoveSpeed", "look");
		Assert.Equal(1, User.Pepper);
		Assert.Contains("BtnPepper/PepperCount (-300, -450) label \"1\"", look);
		Assert.Matches("PepperCooldown .* fill (0.9|1.00)", look);
		// A second pepper during the cooldown spends nothing. Within that second the player gets
		// 12 to 20 boxes past where the first pepper was used.
		p.Run("send Battle OnMoveSpeed", "wait 1");
		Assert.Equal(1, User.Pepper);
		Assert.InRange(Battle.Instance.Player.current.Object.Index - at, 12, 20);
	}

	[Fact]
	public void SpecialChargeRunsAheadAndFillsItsCooldown()
	{
		var p = Versus();
		PlayUntil(p, 5.5f);
		var at = Battle.Instance.Player.current.Object.Index;
		var look = p.Run("key S", "look");
		Assert.Matches("BtnSpec/SpecialCooldown .* fill (0.9|1.00)", look);
		Assert.Contains("ChargeFx (", look);
		p.Run("wait 0.5");
		Assert.True(Battle.Instance.Player.current.Object.Index >= at + 5);
	}

	// The boxes of the stretch ahead of the player, the corner last.
	static System.Collections.Generic.List<Box> Ahead()
	{
		var list = new System.Collections.Generic.List<Box>();
		// Starts at the box after the player's and stops after the first box that is not IsMove,
		// so that corner ends the list.
		for (var n = Battle.Instance.Player.current.Next; n != null; n = n.Next)
		{
			list.Add(n.Object);
			if (!n.Object.IsMove)
			{
				break;
			}
		}
		return list;
	}

	[Fact]
	public void CoinAndPepperOnTheWayArePickedUp()
	{
		var p = Game();
		p.Run("send Battle StartSingleGame");
		Step(p);
		int money = User.Money, pepper = User.Pepper;
		var boxes = Ahead();
		for (var i = 0; i < boxes.Count; i++)
		{
			// Clears the puddles so nothing slows or turns the run, then puts a coin on the first
			// box ahead and a pepper on the second.
			boxes[i].IsPuddle = boxes[i].IsPuddleInvert = false;
			boxes[i].IsMoney = i == 0;
			boxes[i].IsPepper = i == 1;
		}
		// The coin's line in a look, built from the box's rounded world position.
		var coin = "/Money (" + Mathf.RoundToInt(boxes[0].transform.position.x) + ", " + Mathf.RoundToInt(boxes[0].transform.position.y) + ") sprite coin";
		Assert.Contains(coin, p.Run("look"));
		Assert.DoesNotContain(coin, Step(p));
		Assert.Equal(money + 1, User.Money);
		Assert.Equal(pepper + 1, User.Pepper);
	}

	[Fact]
	public void CharacterShopBuysFor2000OrOpensMoneyShopAndSelects()
	{
		var p = Game();
		var look = p.Run("send Shop OnClick", "look");
		Assert.Contains("screen CharacterShop", look);
		foreach (var name in Characters.Names)
		{
			Assert.Matches("Item\\(Clone\\)#\\d/Icon .* texture " + name + "\n.*Caption .* label \"" + name.ToUpper() + "\"", look);
		}
		Assert.Equal(4, Regex.Matches(look, "BUY 2000").Count);
		// With no money, clicking item #1 opens the money shop and keeps Chili selected.
		Assert.Contains("screen MoneyShop", p.Run("send Item(Clone)#1 OnClick", "look"));
		Assert.Equal("Chili", User.Character);
		User.Money = 2500;
		look = p.Run("send Shop OnClick", "send Item(Clone)#1 OnClick", "look");
		// With 2500 the purchase costs 2000 and selects item #1, which the reload shows is Jelly.
		Assert.Equal(500, User.Money);
		Assert.Contains("Item(Clone)#1/Checked", look);
		Assert.Contains("Item(Clone)#0/Select", look);
		// Back returns to whichever play screen the shop was opened from.
		Assert.Contains("screen SinglePlayScreen", p.Run("send Characters OnBack", "look"));
		Assert.Contains("screen MultyPlayScreen", p.Run("send PvP OnClick", "send Shop OnClick", "send Characters OnBack", "look"));
		new Play(null, PlayerPrefs.Folder);
		Assert.Equal("Jelly", User.Character);
		Assert.True(Characters.IsAvailable(1));
	}

	[Fact]
	public void MoneyShopListsPricesBuyingAnswersUnpaidVideoPays()
	{
		var p = Game();
		var look = "";
		var log = Play.Log(() => look = p.Run("send Store OnClick", "send Gold4000 OnClick", "look"));
		Assert.Contains("screen MoneyShop", look);
		// 0.99 USD is the fixed metadata the Purchasing stub gives every product, and the log line
		// is that stub declining the purchase of 4000.gold.coin.
		Assert.Contains("Gold1000/Price (150, 300) label \"0.99 USD\"", look);
		Assert.Contains("4000.gold.coin declined: unpaid", log);
		Assert.DoesNotContain("MoneyWindow", look);
		Assert.Equal(0, User.Money);
		Assert.Contains("MoneyWindow/Money (0, 0) label \"50\"", p.Run("send Video OnClick", "look"));
		Assert.Equal(50, User.Money);
	}

	[Fact]
	public void BillingProcessPurchasePaysTheChosenItem()
	{
		var p = Game();
		p.Run("send Store OnClick", "send Gold4000 OnClick");
		// The product id is gold, yet 4000 is paid, so the amount follows the Gold4000 item
		// clicked before.
		var product = new UnityEngine.Purchasing.Product { definition = new UnityEngine.Purchasing.ProductDefinition { id = "gold" } };
		var result = Commands.Find("MoneyShop").GetComponent<Billing>().ProcessPurchase(new UnityEngine.Purchasing.PurchaseEventArgs { purchasedProduct = product });
		Assert.Equal(UnityEngine.Purchasing.PurchaseProcessingResult.Complete, result);
		Assert.Equal(4000, User.Money);
		Assert.Contains("MoneyWindow/Money (0, 0) label \"4000\"", p.Run("look"));
		Assert.Contains("4000", new Play(null, PlayerPrefs.Folder).Run("look"));
	}

	// Puts a character on the box of that index, the AI standing still.
	static Player Place(Player pl, int index)
	{
		// Turns off the AI script so a placed AI stays where it is put. Placing walks the line
		// from its start to the box with that index.
		Battle.Instance.AI.GetComponent<Assets.Scripts.AI.CharacterAI>().enabled = false;
		var n = Battle.Line.Start;
		while (n.Object.Index != index)
		{
			n = n.Next;
		}
		pl.SetPosition(n);
		return pl;
	}

	[Fact]
	public void SpecialsAreEffectiveOnlyAtTheirDistances()
	{
		// character, then (player box, enemy box, effective) triples
		var cases = new[] { "Chili 3 3 0 3 6 1 3 9 0", "Jelly 5 3 1 3 5 0", "Frosty 3 5 1 3 6 0", "Popcorn 1 5 1 1 4 0 1 8 0", "Ghost 5 2 1 5 1 0 1 5 1" };
		// Read in triples from w[1]: "Chili 3 3 0 3 6 1 3 9 0" means Chili on box 3 misses an
		// enemy on 3, reaches one on 6 and misses one on 9.
		foreach (var c in cases)
		{
			var w = c.Split(' ');
			Versus(w[0]);
			for (var i = 1; i < w.Length; i += 3)
			{
				Place(Battle.Instance.Player, int.Parse(w[i]));
				Place(Battle.Instance.AI, int.Parse(w[i + 1]));
				Assert.True(Battle.Instance.Player.Special.IsEffectively() == (w[i + 2] == "1"), c + " at " + i);
			}
		}
	}

	[Fact]
	public void EachSpecialDoesItsWork()
	{
		var p = Versus("Jelly");
		var pl = Place(Battle.Instance.Player, 0);
		pl.Special.Activate();
		Assert.Contains("Box(Clone)#0/Puddle (0, 0) sprite puddle", p.Run("look"));
		p = Versus("Frosty");
		pl = Place(Battle.Instance.Player, 0);
		var ai = Place(Battle.Instance.AI, 4);
		// Frosty does not stun the AI four boxes away; at three boxes it stuns it and shows the
		// freeze effect.
		pl.Special.Activate();
		Assert.True(ai.StunTime < Time.time);
		Place(ai, 3);
		pl.Special.Activate();
		Assert.True(ai.StunTime > Time.time);
		Assert.Contains("FreezeFx(Clone)", p.Run("look"));
		p = Versus("Popcorn");
		pl = Place(Battle.Instance.Player, 0);
		ai = Place(Battle.Instance.AI, 3);
		pl.Special.Activate();
		// Popcorn's special starts a jump at once and stuns the AI three boxes ahead.
		Assert.True(pl.JumpTime < 1);
		Assert.Contains("JumpFx(Clone)", p.Run("wait 0.5", "look"));
		Assert.True(ai.StunTime > Time.time);
		p = Versus("Ghost");
		pl = Place(Battle.Instance.Player, 0);
		pl.Special.Activate();
		// Ghost warps from box 0 to box 5.
		Assert.Equal(5, pl.current.Object.Index);
		Assert.Contains("WarpFx(Clone)", p.Run("look"));
		p = Versus("Chili");
		pl = Place(Battle.Instance.Player, 0);
		ai = Place(Battle.Instance.AI, 2);
		pl.Special.Activate();
		// Chili's charge needs half a second to reach the AI on box 2 and stun it.
		p.Run("wait 0.5");
		Assert.True(ai.StunTime > Time.time);
	}

	[Fact]
	public void PathRunsInStretchesOfLineMinToLineMaxWithoutDoublingBack()
	{
		var p = Game();
		p.Run("send Battle StartSingleGame");
		for (var s = 0; s < 8; s++)
		{
			Step(p);
			Vector3 last = Vector3.zero;
			// Starting at -99 lets the stretch before the first corner, whose start lies off the
			// line, pass the len < 0 test unjudged.
			var len = -99;
			var reverse = false;
			for (var n = Battle.Line.Start; n.Next != null; n = n.Next)
			{
				var d = n.Next.Object.transform.localPosition - n.Object.transform.localPosition;
				// Neighbouring boxes are one diagonal step apart, 100 across and 60 up or down.
				Assert.True(Mathf.Abs(d.x) == 100 && Mathf.Abs(d.y) == 60);
				len++;
				// At a corner the path must not double back and must change its direction or its
				// reverse flag. The stretch since the last corner must also count from LineMin to
				// LineMax - 1 boxes.
				if (!n.Object.IsMove)
				{
					Assert.NotEqual(-last, d);
					Assert.True(d != last || n.Next.Object.IsReverse != reverse);
					Assert.True(len < 0 || len >= Battle.Instance.LineMin && len < Battle.Instance.LineMax, "stretch of " + len);
					len = 0;
				}
				last = d;
				reverse = n.Object.IsReverse;
			}
		}
		// A box shown at once grows to full size.
		var box = Battle.Instance.Pull.GetAndActive().GetComponent<Box>();
		// BoxUpdate is called by hand after each wait 0, and the box must reach unit scale within
		// 10 frames.
		box.DropTime = 99;
		box.Show(0);
		for (var i = 0; i < 10; i++)
		{
			p.Run("wait 0");
			box.BoxUpdate();
		}
		Assert.Equal(Vector3.one, box.transform.localScale);
	}

	[Fact]
	public void ReverseBoxTurnsTheSwipe()
	{
		var p = Game();
		var look = p.Run("send Battle StartSingleGame", "look");
		var player = Battle.Instance.Player;
		for (var turned = 0; turned < 2; turned++)
		{
			// Steps until the player's root coordinates sit on a box_reverse sprite in the look.
			while (!look.Contains(player.RootTransform.localPosition.x + ", " + player.RootTransform.localPosition.y + ") sprite box_reverse"))
			{
				look = Step(p);
			}
			var score = player.Score;
			// The first time, Swipe turns the swipe and the player scores. The second time the
			// wrong swipe is taken, so the player falls and the score stays.
			look = Step(p, turned == 1);
			Assert.Equal(turned == 1, player.IsDead);
			Assert.Equal(turned == 1 ? score : score + 1, player.Score);
		}
	}

	[Fact]
	public void PuddleSlowsUnlessJumpedOver()
	{
		var p = Game();
		p.Run("send Battle StartSingleGame");
		Step(p);
		// Crosses a stretch with a puddle only on its second box, tapping right after the swipe to
		// jump or waiting to walk through. The time taken is divided by the box count, so
		// stretches of different lengths compare.
		Func<bool, float> cross = jump =>
		{
			var boxes = Ahead();
			foreach (var b in boxes)
			{
				b.IsPuddleInvert = b.IsPepper = b.IsMoney = false;
				b.IsPuddle = b == boxes[1];
			}
			var t = Time.time;
			p.Run(Swipe(p.Run("look")), jump ? "tap" : "wait 0");
			Stand(p);
			return (Time.time - t) * 7.5f / boxes.Count;
		};
		Assert.InRange(cross(true), 0.9f, 1.5f);
		Assert.True(cross(false) > 2);
		Assert.False(Battle.Instance.Player.IsDead);
	}

	[Fact]
	public void InvertingPuddleInvertsControlsAndBoxColour()
	{
		var p = Game();
		p.Run("send Battle StartSingleGame");
		Step(p);
		foreach (var b in Ahead())
		{
			b.IsPuddle = b.IsPepper = b.IsMoney = false;
			// Ahead() is recomputed on each pass but gives the same list while the player stands,
			// so only the first box ahead gets the inverting puddle.
			b.IsPuddleInvert = b == Ahead()[0];
		}
		var look = Step(p);
		Assert.True(User.InvertInput);
		// Swipe reads this tint through its 0.5 colour group, so the next step still scores and
		// the total reaches 3.
		Assert.Matches("Box\\(Clone\\).* color 0.5,0.5,1,1", look);
		Step(p);
		Assert.Equal(3, Battle.Instance.Player.Score);
	}
}
