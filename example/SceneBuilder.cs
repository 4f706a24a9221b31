/*
 * Constructs in code the object tree the game expects: sound, HTTP and resolution singletons, the
 * battle field with its camera, and the UI root with its screens and windows, assigning each game
 * component's fields and cross-links as it goes. Objects are made through Go, which takes a
 * GameObject, a Component or null as parent and sets local position and active state, while Label,
 * Sprite, Button and Toggle layer NGUI widgets on top. Prefabs for boxes, decor, shop rows,
 * effects and characters are built the same way and passed through SceneRunner.Prefab. Build sets
 * SceneRunner.Loading first and activates the scene and runs one frame only once every link is
 * assigned.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.UI;
using Game.UI;
using Specials;
using UnityEngine;

// The scene the game's Unity project would load: its objects, Inspector values and links, and the
// prefabs it loads or instantiates. No game logic.
public static class SceneBuilder
{
	/// <summary>
	/// Body sprite names append these to the lower-cased character name, so a row named Hero gets
	/// hero_tr, hero_tl, hero_br and hero_bl.
	/// </summary>
	static readonly string[] Directions = { "tr", "tl", "br", "bl" };
	/// <summary>
	/// Characters take these specials in turn by row index, so row 0 gets Charge and row 5 gets
	/// Charge again.
	/// </summary>
	static readonly Type[] SpecialTypes = { typeof(Charge), typeof(Dripping), typeof(Freezing), typeof(Jumping), typeof(Warp) };
	/// <summary>
	/// Each name becomes a SoundItem holding a 0.3 s clip of the same name.
	/// </summary>
	static readonly string[] Effects = { "swipe_01", "swipe_02", "wrong", "jump", "speedup", "slowdown", "disorientation", "coincollect", "peppercollect" };

	// Builds and activates the scene and runs its first frame; server, when given, is
	// HttpRequestMaster.serverAdress.
	public static void Build(string server)
	{
		// Set before any object or component below is created.
		SceneRunner.Loading = true;

		var sound = Go("ASound", null);
		var asound = Add<ASound>(sound);
		// Music and effects get separate AudioSources on one object; GameSettings and UIManager
		// are later given these same two sources.
		asound.MusicSource = Add<AudioSource>(sound);
		asound.EffectSource = Add<AudioSource>(sound);
		asound.MusicVolume = 1;
		asound.Musics = new[] { Clip("music_1", 90), Clip("music_2", 120) };
		var items = new List<SoundItem>();
		foreach (var e in Effects)
		{
			items.Add(new SoundItem { Name = e, Clip = Clip(e, 0.3f) });
		}
		asound.Effects = items.ToArray();
		asound.Sounds = Add<SoundPack>(sound);
		asound.Sounds.Source = asound.EffectSource;
		// The SoundPack plays through the effect source and shares the same array that was
		// assigned to Effects.
		asound.Sounds.Items = asound.Effects;

		var http = Add<HttpRequestMaster>(Go("HttpRequestMaster", null));
		// A null or empty server keeps whatever serverAdress the component starts with.
		if (!string.IsNullOrEmpty(server))
		{
			http.serverAdress = server;
		}

		var res = Add<ResolutionSwitchController>(Go("ResolutionSwitchController", null));
		// The two arrays pair by index: the single height 4096 goes with the path GUI/SD.
		res.ResolutionHeights = new[] { 4096 };
		res.ResolutionPath = new[] { "GUI/SD" };
		res.Settings = new ResolutionSettings[0];

		// The battle: the field of boxes and characters, shown with the game and lose screens.
		var battleGo = Go("Battle", null);
		var battle = Add<Battle>(battleGo);
		// Field starts inactive; the game and lose screens list it as a dependent object further
		// down.
		var field = Go("Field", battleGo, 0, 0, false);
		battle.RootTransform = field.transform;
		battle.BoxSize = 100;
		battle.BoxDeltaX = 100;
		battle.BoxDeltaY = 60;
		battle.LineMin = 3;
		battle.LineMax = 7;
		battle.MoveBox = new[] { "box_move", "box_reverse" };
		battle.NormalBox = "box";
		battle.ReverseBox = "box_reverse";
		battle.NormalBoxColor = Color.white;
		battle.ReverseBoxColor = new Color(1, 0.6f, 0.6f);
		battle.InverColorBoxes = new Color(0.5f, 0.5f, 1);
		// The pool component sits on Battle but fills Boxes under Field with 40 copies of the box
		// prefab.
		battle.Pull = Add<GameObjectPull>(battleGo);
		battle.Pull.Root = Go("Boxes", field);
		battle.Pull.Prefab = BoxPrefab();
		battle.Pull.Count = 40;
		battle.Pull.GenerateWithStart = true;
		battle.PlayerRoot = Go("PlayerRoot", field).transform;
		battle.PlayerCharacter = Go("PlayerCharacter", battle.PlayerRoot.gameObject);
		battle.AiRoot = Go("AiRoot", field).transform;
		battle.AiCharacter = Go("AiCharacter", battle.AiRoot.gameObject);
		// Eye is also the camera's sync target and the LevelGenerator's Ship.
		battle.Eye = Go("Eye", field).transform;

		var decor = Go("Decor", field);
		var level = Add<LevelGenerator>(decor);
		level.ChunkRadius = 1;
		level.Ship = battle.Eye;
		level.MaxDecorObjects = 9;
		level.Objects = Add<ObjectPool>(decor);
		level.Objects.CountObjects = 12;
		// Decor draws from a pool of 12 copies of one prefab, with at most 9 decor objects.
		level.Objects.Prefabs = new[] { DecorPrefab() };

		var camera = Go("Camera", null);
		Add<Camera>(camera);
		Add<ObjectPositionSync>(camera).Target = battle.Eye;

		// Reloads the character table and registers one prefab per row.
		CharacterPrefabs();

		// The UI and its screens; every screen starts hidden, UISystem shows the start screen.
		var root = Go("UISystem", null);
		var ui = Add<UISystem>(root);
		// The hard-back event is the method name Quit, aimed at the UISystem object itself.
		ui.HardBackEventObject = root;
		ui.HardBackEventFunc = "Quit";
		ui.Elements = new GameObject[0];

		// This base screen is the one listed in ui.Screens; SinglePlayerScreen is a second
		// component on the same object holding its labels. No back screen is given.
		var single = Screen<BaseScreen>(root, "SinglePlayScreen", null);
		var sps = Add<SinglePlayerScreen>(single.gameObject);
		sps.BestScore = Label(single, "BestScore", "", 0, 300);
		sps.PepperCount = Label(single, "PepperCount", "", -200, 400);
		sps.Money = Label(single, "Money", "", 200, 400);
		Add<MoneyUpdater>(single.gameObject).Label = Label(single, "Coins", "", 0, 500);
		Label(single, "Play", "PLAY", 0, 0);
		// Button targets are matched by object name, so "MultyPlayScreen" must equal the name
		// passed to Screen below.
		var pvp = Button(single, "PvP", "PvP", 0, -150, "MultyPlayScreen");
		var disabler = Add<PvPDisabler>(pvp);
		disabler.Back = Add<UISprite>(pvp);
		disabler.Back.spriteName = "button";
		// PvPDisabler holds the button's sprite and Collider; Commands refuses to send to this
		// object while that Collider is disabled.
		disabler.Collider = Add<Collider>(pvp);
		MenuButtons(single);

		var multi = Screen<MultyplayerScreen>(root, "MultyPlayScreen", single);
		multi.ChampName = Label(multi, "ChampName", "", 0, 400);
		multi.ChampRate = Label(multi, "ChampRate", "", 0, 350);
		multi.ChampIco = Add<UITexture>(Go("ChampIco", multi, -150, 380));
		multi.PlayerRate = Label(multi, "PlayerRate", "", 0, 250);
		multi.PepperCount = Label(multi, "PepperCount", "", -200, 500);
		Label(multi, "Play", "PLAY", 0, 0);
		Button(multi, "Back", "BACK", -300, 500, "SinglePlayScreen");
		MenuButtons(multi);

		var game = Screen<GameScreen>(root, "GameScreen", single);
		game.UserSingleScore = Label(game, "SingleScore", "", 0, 450);
		game.UserName = Label(game, "UserName", "", -300, 450);
		game.UserScore = Label(game, "UserScore", "", -300, 400);
		game.EnemyName = Label(game, "EnemyName", "", 300, 450);
		game.EnemyScore = Label(game, "EnemyScore", "", 300, 400);
		game.LockGame = Go("LockGame", game, 0, 0, false);
		game.BtnPepper = Go("BtnPepper", game, -300, -450);
		// Battle's pepper button animation lives on BtnPepper, the same object that holds the
		// pepper count and cooldown.
		battle.PepperButton = Add<Animation>(game.BtnPepper);
		game.PepperCount = Label(game.BtnPepper, "PepperCount", "", 0, 0);
		game.PapperCooldown = Sprite(game.BtnPepper, "PepperCooldown", "cooldown", 0, 0);
		game.BtnSpec = Go("BtnSpec", game, 300, -450);
		Label(game.BtnSpec, "Label", "SPECIAL", 0, 0);
		game.SpecialCooldown = Sprite(game.BtnSpec, "SpecialCooldown", "cooldown", 0, 0);
		// BattleInput is nested in the hidden GameScreen, so Commands' swipes and taps reach it
		// only while that screen is active.
		var input = Add<BattleInput>(Go("Input", game));
		input.Ctrl = battle;
		// Hand places each hand at its tween's from point, and the tween loops to the to point:
		// HandLeft moves from (150, -150) to (-150, 150).
		battle.HandLeft = Hand<TweenPosition>(game, "HandLeft", new Vector3(150, -150), new Vector3(-150, 150));
		battle.HandRight = Hand<TweenPosition>(game, "HandRight", new Vector3(-150, -150), new Vector3(150, 150));
		battle.HandTap = Hand<TweenScale>(game, "HandTap", Vector3.one, new Vector3(0.8f, 0.8f, 1));
		// For the scale tween Hand used Vector3.one as the start position, placing it at (1, 1);
		// this moves it to (0, -200).
		battle.HandTap.transform.localPosition = new Vector3(0, -200, 0);

		var lose = Screen<LoseScreen>(root, "LoseScreen", single);
		lose.Battle = battle;
		lose.Score = Label(lose, "Score", "", 0, 300);
		lose.Best = Label(lose, "Best", "", 0, 250);
		Label(lose, "Continue", "CONTINUE", 0, 0);
		lose.ContinuePrice = Label(lose, "ContinuePrice", "", 0, -50);
		Label(lose, "Next", "NEXT", 0, -150);
		Button(lose, "Menu", "MENU", 0, -300, "SinglePlayScreen");

		// Multiplayer results go back to the multiplayer screen, the single-player lose screen to
		// the single play screen.
		var mlose = Screen<MLoseScreen>(root, "MultiLoseScreen", multi);
		mlose.Battle = battle;
		mlose.PlayerRate = Label(mlose, "PlayerRate", "", 0, 400);
		mlose.WinName = Label(mlose, "WinName", "", -200, 250);
		mlose.WinScore = Label(mlose, "WinScore", "", -200, 200);
		mlose.LoseName = Label(mlose, "LoseName", "", 200, 250);
		mlose.LoseScore = Label(mlose, "LoseScore", "", 200, 200);
		Button(mlose, "Menu", "MENU", 0, -150, "MultyPlayScreen");
		foreach (var s in new BaseScreen[] { game, lose, mlose })
		{
			// Replaces the empty DependentObjects that Screen set, so these three share the
			// inactive Field.
			s.DependentObjects = new[] { field };
		}

		var top = Screen<TopScreen>(root, "TopScreen", null);
		top.Player = TopRow(top, "You", 450);
		top.Items = new TopItem[10];
		// Show order: the player row at no delay, the title at 0.05 s, then rows at 0.1 + i *
		// 0.05, so Row10 appears at 0.55 s.
		var shown = new List<UIControlSettings> { new UIControlSettings { Control = top.Player.gameObject } };
		var title = Go("Title", top, 0, 550);
		Label(title, "Label", "TOP", 0, 0);
		shown.Add(new UIControlSettings { Control = title, Delay = 0.05f });
		for (var i = 0; i < top.Items.Length; i++)
		{
			// Rows step down 80 units: Row1 at y 350, Row10 at -370.
			top.Items[i] = TopRow(top, "Row" + (i + 1), 350 - i * 80);
			shown.Add(new UIControlSettings { Control = top.Items[i].gameObject, Delay = 0.1f + i * 0.05f });
		}
		top.Shower = Add<UIControlsShower>(Go("Shower", top));
		top.Shower.NativeControl = true;
		top.Shower.Settings = shown.ToArray();
		// The three pages share toggle group 1, all start off, and each change calls OnTopChange
		// on the top screen.
		top.DailyPage = Toggle(top, "DailyPage", -300, -500, 1, false, top, "OnTopChange");
		top.WorldPage = Toggle(top, "WorldPage", 0, -500, 1, false, top, "OnTopChange");
		top.FriendsPage = Toggle(top, "FriendsPage", 300, -500, 1, false, top, "OnTopChange");
		Label(top, "Back", "BACK", -300, 600);

		var charScreen = Screen<BaseScreen>(root, "CharacterShop", single);
		var shopGo = Go("Characters", charScreen, -300, 300);
		var shop = Add<CharacterShop>(shopGo);
		shop.Battle = battle;
		shop.Grid = Add<UIGrid>(shopGo);
		shop.Grid.arrangement = UIGrid.Arrangement.Vertical;
		shop.Grid.cellHeight = 150;
		// The pool's root is the grid object itself, and no Count is set, unlike the box pool.
		shop.Items = Add<GameObjectPull>(shopGo);
		shop.Items.Root = shopGo;
		shop.Items.Prefab = ShopRowPrefab();
		Label(charScreen, "Back", "BACK", -300, 500);
		Add<MoneyUpdater>(charScreen.gameObject).Label = Label(charScreen, "Coins", "", 300, 500);

		var moneyShop = Screen<BaseScreen>(root, "MoneyShop", single);
		var billing = Add<Billing>(moneyShop.gameObject);
		var values = new[] { 1000, 2000, 4000, 8000, 12000 };
		billing.ShopItems = new ShopItem[values.Length];
		for (var i = 0; i < values.Length; i++)
		{
			// Gold rows are named by value and spaced 120 down: Gold1000 at y 300 through
			// Gold12000 at -180.
			billing.ShopItems[i] = ShopRow(moneyShop, "Gold" + values[i], values[i], 300 - i * 120);
		}
		// The video row sits one step lower at -300 and is not placed in ShopItems.
		ShopRow(moneyShop, "Video", 50, 300 - values.Length * 120).IsVideo = true;
		Button(moneyShop, "Back", "BACK", -300, 500, "SinglePlayScreen");
		Add<MoneyUpdater>(moneyShop.gameObject).Label = Label(moneyShop, "Coins", "", 300, 500);

		// Windows, in the order Back closes them.
		var box = Window<MessageBoxWindow>(root, "MessageBox");
		box.Caption = Label(box, "Caption", "", 0, 200);
		box.Body = Label(box, "Body", "", 0, 100);
		box.Icons = new GameObject[3];
		for (var i = 0; i < box.Icons.Length; i++)
		{
			// The three icons share one position and all start inactive.
			box.Icons[i] = Sprite(box, "Icon" + i, "icon_" + i, -250, 200, false).gameObject;
		}
		var buttons = Go("Buttons", box, 0, -150);
		box.ButtonGrid = Add<AUIGrid>(buttons);
		box.ButtonGrid.IsCenter = true;
		box.ButtonAccept = Label(buttons, "Accept", "OK", 0, 0).gameObject;
		// All three buttons share one local position inside the AUIGrid, which is set to center
		// them.
		box.ButtonCancel = Label(buttons, "Cancel", "CANCEL", 0, 0).gameObject;
		box.ButtonPurchase = Label(buttons, "Purchase", "BUY", 0, 0).gameObject;

		var moneyWindow = Window<MoneyWindow>(root, "MoneyWindow");
		moneyWindow.Money = Label(moneyWindow, "Money", "", 0, 0);
		Label(moneyWindow, "Ok", "OK", 0, -150);

		var quest = Window<QuestWindow>(root, "QuestWindow");
		quest.Description = Label(quest, "Description", "", 0, 200);
		// The four control groups sit at one spot and all start active.
		quest.OpenControlls = Go("OpenControlls", quest, 0, 0);
		quest.OpenTime = Label(quest.OpenControlls, "OpenTime", "", 0, 50);
		Label(quest.OpenControlls, "WatchVideo", "OPEN NOW", 0, -50);
		quest.QuestControlls = Go("QuestControlls", quest, 0, 0);
		Label(quest.QuestControlls, "Active", "IN PROGRESS", 0, 0);
		quest.RewardMoneyControlls = Go("RewardMoneyControlls", quest, 0, 0);
		Label(quest.RewardMoneyControlls, "Pickup", "+250 [$]", 0, 0);
		quest.RewardPepperControlls = Go("RewardPepperControlls", quest, 0, 0);
		Label(quest.RewardPepperControlls, "Pickup", "+10 PEPPER", 0, 0);
		Label(quest, "Close", "CLOSE", 0, -200);

		var settings = Window<GameSettings>(root, "GameSettings");
		var manager = Add<UIManager>(settings.gameObject);
		// Chained assignments give GameSettings and UIManager the same sources and toggles.
		settings.MusicSource = manager.MusicSource = asound.MusicSource;
		settings.SoundSource = manager.SoundSource = asound.EffectSource;
		// Each toggle's onChange calls the settings handler first, then the manager's; Music and
		// Sound sit in group 0 and start on, while Eng and Rus share group 2 with Eng on.
		settings.Music = manager.Music = Toggle(settings, "Music", 0, 200, 0, true, settings, "OnSourceControl", manager, "MusicUpdate");
		settings.Sound = manager.Sound = Toggle(settings, "Sound", 0, 100, 0, true, settings, "OnSourceControl", manager, "SoundUpdate");
		settings.Eng = Toggle(settings, "Eng", -150, 0, 2, true, settings, "OnChangeLang", manager, "LangUpdate");
		settings.Rus = Toggle(settings, "Rus", 150, 0, 2, false, settings, "OnChangeLang", manager, "LangUpdate");
		manager.Lang = new[] { settings.Eng, settings.Rus };
		Label(settings, "Close", "CLOSE", 0, -200);

		ui.Screens = new[] { single, multi, game, lose, mlose, top, charScreen, moneyShop };
		ui.Windows = new BaseWindow[] { box, moneyWindow, quest, settings };
		ui.StartScreen = single;

		// Activation and the first 1/30 s frame come only after every reference is assigned.
		SceneRunner.Activate();
		SceneRunner.Frame(Commands.FrameTime);
	}

	static GameObject BoxPrefab()
	{
		var go = new GameObject("Box");
		var box = Add<Box>(go);
		box.Sprite = Add<UISprite>(go);
		box.Sprite.spriteName = "box";
		box.AnimatedAlpha = Add<AnimatedAlpha>(go);
		// The overlays all start inactive, and the built object is handed to SceneRunner.Prefab,
		// whose result the pool receives.
		box.PuddleObj = Sprite(go, "Puddle", "puddle", 0, 0, false);
		box.PuddleInvertObj = Sprite(go, "PuddleInvert", "puddle_invert", 0, 0, false);
		box.PepperObj = Sprite(go, "Pepper", "pepper", 0, 0, false);
		box.MoneyObj = Sprite(go, "Money", "coin", 0, 0, false);
		return SceneRunner.Prefab(go);
	}

	static GameObject DecorPrefab()
	{
		var go = new GameObject("Decor");
		var mover = Add<ObjectMover>(go);
		mover.Texture = Add<UISprite>(go);
		mover.Tween = Add<TweenAlpha>(go);
		// The decor tween fades alpha from 0 to 1.
		mover.Tween.from = 0;
		mover.Tween.to = 1;
		return SceneRunner.Prefab(go);
	}

	// One character per row of the characters table, each with its special.
	static void CharacterPrefabs()
	{
		// Rows are read again here; their order decides each character's special.
		CsvLoader.Load();
		for (var i = 0; i < CsvLoader.CsvData.Count; i++)
		{
			var row = CsvLoader.CsvData[i];
			var name = row.Name;
			var go = new GameObject(name);
			var player = Add<Player>(go);
			player.Anim = Add<Animator>(go);
			player.Root = Add<UIPanel>(go);
			Add<AnimatedAlpha>(go);
			player.Bodies = new GameObject[Directions.Length];
			for (var d = 0; d < Directions.Length; d++)
			{
				player.Bodies[d] = Sprite(go, "Body_" + Directions[d], name.ToLower() + "_" + Directions[d], 0, 0, false).gameObject;
			}
			// Falling fires OnDead at 90% and BigJump fires OnWarp at 50% of its 0.5 s state.
			player.Anim.AddState("Falling", "Falling", 0.5f, new MecanimEvent { EventStateFrame = "OnDead", FramePercent = 0.9f });
			player.Anim.AddState("BigJump", "BigJump", 0.5f, new MecanimEvent { EventStateFrame = "OnWarp", FramePercent = 0.5f });
			var special = (BaseSpecial)go.AddComponent(SpecialTypes[i % SpecialTypes.Length]);
			// The clip is named after the special's type, e.g. "charge", and lasts 0.5 s.
			special.SoundEffect = Clip(special.GetType().Name.ToLower(), 0.5f);
			special.Count = row.SpecDistance;
			// The table gives milliseconds: 1500 becomes 1.5 s.
			special.Cooldown = row.SpecCooldown / 1000f;
			player.Special = special;
			// Charge also doubles move speed and gets an inactive particle child; Freezing,
			// Jumping and Warp get an effect prefab, and Dripping gets nothing extra.
			if (special is Charge)
			{
				special.MoveSpeedMultiply = 2;
				((Charge)special).Particles = new[] { Add<ParticleSystem>(Go("ChargeFx", go, 0, 0, false)) };
			}
			else if (special is Freezing)
			{
				((Freezing)special).EffectPrefab = EffectPrefab("FreezeFx");
			}
			else if (special is Jumping)
			{
				((Jumping)special).EffectPrefab = EffectPrefab("JumpFx");
			}
			else if (special is Warp)
			{
				((Warp)special).Effect = EffectPrefab("WarpFx");
			}
			// Registered by the path Characters/ plus the row name.
			Resources.Register("Characters/" + name, SceneRunner.Prefab(go));
		}
	}

	static GameObject EffectPrefab(string name)
	{
		var go = new GameObject(name);
		// Effects play for 1 s and carry an auto-destruct component.
		Add<ParticleSystem>(go).duration = 1;
		Add<CFX_AutoDestructShuriken>(go);
		return SceneRunner.Prefab(go);
	}

	static GameObject ShopRowPrefab()
	{
		var go = new GameObject("Item");
		var item = Add<CharacterShopItem>(go);
		item.Icon = Add<UITexture>(Go("Icon", go, 0, 0));
		item.Caption = Label(go, "Caption", "", 150, 0);
		// Checked, Select and Buy all share x 400.
		item.Checked = Sprite(go, "Checked", "check", 400, 0).gameObject;
		item.ButtonSelect = Label(go, "Select", "SELECT", 400, 0).gameObject;
		item.ButtonBuy = Label(go, "Buy", "BUY 2000", 400, 0).gameObject;
		return SceneRunner.Prefab(go);
	}

	static ShopItem ShopRow(Component parent, string name, int value, float y)
	{
		var item = Add<ShopItem>(Go(name, parent, 0, y));
		item.Value = value;
		// The money label shows the value with [$], e.g. "1000 [$]"; the price starts empty.
		item.Money = Label(item, "Money", value + " [$]", -150, 0);
		item.Price = Label(item, "Price", "", 150, 0);
		return item;
	}

	static TopItem TopRow(Component parent, string name, float y)
	{
		var row = Add<TopItem>(Go(name, parent, 0, y));
		row.Number = Label(row, "Number", "", -300, 0);
		row.Icon = Add<UITexture>(Go("Icon", row, -200, 0));
		row.Name = Label(row, "Name", "", 0, 0);
		row.Score = Label(row, "Score", "", 300, 0);
		return row;
	}

	static void MenuButtons(Component screen)
	{
		Button(screen, "Shop", "CHARACTERS", -200, -300, "CharacterShop");
		Button(screen, "Top", "TOP", 0, -300, "TopScreen");
		Button(screen, "Store", "[$]", 200, -300, "MoneyShop");
		Label(screen, "Quest", "QUEST", -200, -450);
		Label(screen, "Settings", "SETTINGS", 200, -450);
	}

	static T Hand<T>(Component parent, string name, Vector3 from, Vector3 to) where T : UITweener
	{
		// The hand starts inactive at from.x, from.y.
		var go = Go(name, parent, from.x, from.y, false);
		Add<UISprite>(go).spriteName = name.ToLower();
		var tween = Add<T>(go);
		tween.style = UITweener.Style.Loop;
		// Any tween other than TweenPosition is treated as TweenScale.
		if (tween is TweenPosition)
		{
			((TweenPosition)(object)tween).from = from;
			((TweenPosition)(object)tween).to = to;
		}
		else
		{
			((TweenScale)(object)tween).from = from;
			((TweenScale)(object)tween).to = to;
		}
		return tween;
	}

	static T Screen<T>(GameObject root, string name, BaseScreen back) where T : BaseScreen
	{
		// Screens start inactive with an empty DependentObjects array.
		var screen = Add<T>(Go(name, root, 0, 0, false));
		screen.HardBackScreen = back;
		screen.DependentObjects = new GameObject[0];
		return screen;
	}

	static T Window<T>(GameObject root, string name) where T : BaseWindow
	{
		return Add<T>(Go(name, root, 0, 0, false));
	}

	// A button that opens a screen (UIScreenActiveButton); other buttons are labels wired by name.
	static GameObject Button(Component parent, string name, string text, float x, float y, string screen)
	{
		var go = Label(parent, name, text, x, y).gameObject;
		// ScreenName holds a screen object's name as Screen gave it.
		Add<UIScreenActiveButton>(go).ScreenName = screen;
		return go;
	}

	// A toggle (checked as the scene saved it) whose change calls each (target, method) pair given.
	static UIToggle Toggle(Component parent, string name, float x, float y, int group, bool on, params object[] calls)
	{
		var go = Go(name, parent, x, y);
		Add<UISprite>(go).spriteName = "checkbox";
		var toggle = Add<UIToggle>(go);
		toggle.value = on;
		toggle.group = group;
		// calls comes in pairs, target then method name; each pair is added to onChange in order,
		// and an odd count fails on the missing name.
		for (var i = 0; i < calls.Length; i += 2)
		{
			toggle.onChange.Add(new EventDelegate((MonoBehaviour)calls[i], (string)calls[i + 1]));
		}
		return toggle;
	}

	static UILabel Label(object parent, string name, string text, float x, float y)
	{
		var label = Add<UILabel>(Go(name, parent, x, y));
		label.text = text;
		return label;
	}

	static UISprite Sprite(object parent, string name, string sprite, float x, float y, bool active = true)
	{
		var s = Add<UISprite>(Go(name, parent, x, y, active));
		s.spriteName = sprite;
		return s;
	}

	static AudioClip Clip(string name, float seconds)
	{
		// Mono clips at 44100 Hz with seconds * 44100 samples: 0.3 s gives 13230 samples and 90 s
		// gives 3969000.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	static GameObject Go(string name, object parent, float x = 0, float y = 0, bool active = true)
	{
		var go = new GameObject(name);
		// parent may be a Component, a GameObject or null; null leaves a root object.
		var p = parent is Component ? ((Component)parent).gameObject : (GameObject)parent;
		if (p != null)
		{
			go.transform.parent = p.transform;
		}
		// Set after parenting, so x and y are relative to the parent.
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	static T Add<T>(Component c) where T : Component
	{
		return c.gameObject.AddComponent<T>();
	}
}
