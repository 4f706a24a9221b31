/*
 * Unit tests that build small scenes by hand, attach one kit component per GameObject and set its
 * fields, then step frames through SceneRunner and assert on positions, active flags, labels and
 * static values. In each scene test, RuleKit.Fresh() comes first and SceneRunner.Loading is set
 * before objects are created. SceneRunner.Activate is called once every field is wired, and only
 * then are frames run. Go creates the objects and Run advances time in fixed 1/30 s steps. Statics
 * such as the InputCtrl axes, ResolutionSwitchController.PixelSize and MessageRecorder.Got are
 * read directly and carry over between frames.
 */
using System.Collections;
using System.Linq;
using Assets.Scripts.UI;
using UnityEngine;
using Xunit;

public class KitTests
{
	/// <summary>
	/// Passing active false gives an object that starts hidden, so later asserts can show that a
	/// component switched it on or off.
	/// </summary>
	static GameObject Go(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The 0.001 slack stops float drift from adding a frame: Run(0.3f) steps at t = 0 … 0.2667,
	/// which is 9 frames, and then stops at t ≈ 0.3. Run(0.6f) likewise steps 18 frames.
	/// </summary>
	static void Run(float seconds)
	{
		for (float t = 0; t < seconds - 0.001f; t += 1 / 30f) SceneRunner.Frame(1 / 30f);
	}

	[Fact]
	public void InputKit_KeyButtonAndJoysticksDriveTheControls()
	{
		RuleKit.Fresh();
		// The joystick axes are static, so they are zeroed here so that an earlier test's stick
		// position cannot leak into the axis asserts.
		JoysticAxis.AxisX = JoysticAxis.AxisY = 0;
		SceneRunner.Loading = true;
		var ctrl = Go("Input").AddComponent<InputCtrl>();
		// The logical name "jump" is mapped to J; InputButton and IsControll refer to the control
		// only by that string.
		ctrl.Controlls = new[] { new InputEnum { Key = "jump", Code = KeyCode.J } };
		var button = Go("Jump").AddComponent<InputButton>();
		button.Key = "jump";
		var key = Go("Key").AddComponent<InputKey>();
		key.Key = KeyCode.Return;
		// Return is routed to the button object, so pressing Return reaches "jump" through the
		// button rather than through the J mapping.
		key.EventReciever = button.gameObject;
		var dir = Go("Dir").AddComponent<JoysticDirection>();
		var cam = Go("Cam").AddComponent<Camera>();
		var cross = Go("Cross").AddComponent<JoysticCross>();
		cross.transform.localPosition = new Vector3(0, 0, 10);
		cross.joystick = cross.transform;
		cross.Cam = cam;
		// The cross sits 10 units in front of the camera with radius 4; with this setup a press at
		// (616, 640) is expected to resolve to the right arm.
		cross.Radius = 4;
		// Right starts hidden and the other arms start visible, so the later asserts show that
		// only the chosen arm is switched on and the rest are hidden.
		cross.Left = Go("L"); cross.Right = Go("R", null, false); cross.Up = Go("U"); cross.Down = Go("D");
		SceneRunner.Activate();
		Run(0.6f);
		Input.Press(KeyCode.Return);
		// Jump reads true on the frame after Return and false one frame later, so a press routed
		// through the button counts for a single frame.
		SceneRunner.Frame(1 / 30f);
		Assert.True(InputCtrl.IsControll("jump"));
		SceneRunner.Frame(1 / 30f);
		Assert.False(InputCtrl.IsControll("jump"));
		// No frame is stepped here, so the direct J mapping is seen at once.
		Input.Press(KeyCode.J);
		Assert.True(InputCtrl.IsControll("jump"));

		// A stick at (0.5, -0.5) yields whole axis values 1 and -1.
		dir.OnJoystick(new Vector2(0.5f, -0.5f));
		Assert.Equal(new[] { 1, -1 }, new[] { InputCtrl.AxisX, InputCtrl.AxisY });
		// A held arrow key overrides the stick's X value without a frame step.
		Input.Press(KeyCode.LeftArrow);
		Assert.Equal(-1, InputCtrl.AxisX);
		SceneRunner.Frame(1 / 30f);

		// Holding the mouse at this point gives X 1 and Y 0 and shows only Right; releasing it
		// returns X to 0 and hides Right again.
		Input.mousePosition = new Vector3(616, 640);
		Input.SetMouseButton(0, true);
		SceneRunner.Frame(1 / 30f);
		Assert.Equal(new[] { 1, 0 }, new[] { InputCtrl.AxisX, InputCtrl.AxisY });
		Assert.True(cross.Right.activeSelf);
		Assert.False(cross.Left.activeSelf || cross.Up.activeSelf || cross.Down.activeSelf);
		Input.SetMouseButton(0, false);
		SceneRunner.Frame(1 / 30f);
		Assert.Equal(0, InputCtrl.AxisX);
		Assert.False(cross.Right.activeSelf);
	}

	[Fact]
	public void UIKit_LaysOutShowsFollowsAndApplies()
	{
		RuleKit.Fresh();
		// Money is set before the scene starts, so MoneyUpdater's first label reads 5.
		Game.Data.User.Money = 5;
		SceneRunner.Loading = true;
		var grid = Go("Grid").AddComponent<AUIGrid>();
		grid.IsCenter = true;
		// One cell is inactive. The expected x values are -200, 0 and 200, so the inactive cell
		// takes no slot and, with no cell width set, the spacing comes out at 200.
		var cells = new[] { Go("c0", grid.transform), Go("hidden", grid.transform, false), Go("c1", grid.transform), Go("c2", grid.transform) };
		var column = Go("Column").AddComponent<AUIGrid>();
		column.arrangement = AUIGrid.Arrangement.Vertical;
		column.IsCenter = true;
		// With cellHeight 50 and centring, three rows are expected at y 50, 0 and -50, all at x 0.
		column.cellHeight = 50;
		var rows = new[] { Go("r0", column.transform), Go("r1", column.transform), Go("r2", column.transform) };
		var shower = Go("Shower").AddComponent<UIControlsShower>();
		// After the 0.3 s run the first control (delay 0.1) is shown and the second (delay 0.5) is
		// not; it appears after the further 0.8 s.
		shower.Settings = new[] { new UIControlSettings { Control = Go("first"), Delay = 0.1f }, new UIControlSettings { Control = Go("second"), Delay = 0.5f } };
		var platform = Go("Platform").AddComponent<UIPlatform>();
		platform.TouchCtrl = new[] { Go("touch") };
		// Touch controls start visible and key controls hidden; after the run the asserts expect
		// the reverse.
		platform.KeyCtrl = new[] { Go("keys", null, false) };
		var sys = Go("UI").AddComponent<UISystem>();
		sys.Screens = new[] { Go("Menu").AddComponent<BaseScreen>(), Go("Shop").AddComponent<BaseScreen>() };
		sys.Windows = new BaseWindow[0];
		sys.Elements = new GameObject[0];
		// Menu is the start screen; the button click later makes Shop current and deactivates
		// Menu.
		sys.StartScreen = sys.Screens[0];
		sys.Screens[0].DependentObjects = sys.Screens[1].DependentObjects = new GameObject[0];
		var open = Go("OpenShop").AddComponent<UIScreenActiveButton>();
		open.ScreenName = "Shop";
		var source = Go("Main").AddComponent<Camera>();
		var view = Go("View").AddComponent<UIViewport>();
		view.sourceCamera = source;
		view.topLeft = Go("tl").transform;
		// With bottomRight left at the origin, the expected camera rect is (0, 0.5, 0.5, 0.5) with
		// orthographic size 0.5.
		view.topLeft.localPosition = new Vector3(-2.8125f, 5);
		view.bottomRight = Go("br").transform;
		var money = Go("Money").AddComponent<MoneyUpdater>();
		// The label follows User.Money with no frame step, going from 5 to 7 straight after the
		// assignment.
		money.Label = money.gameObject.AddComponent<UILabel>();
		var anim = Go("Anim").AddComponent<Animation>();
		// The clip speed starts at -1; enabling the object with PlayEnableAnimation on it is
		// expected to leave the speed at 1.
		anim["show"].speed = -1;
		anim.gameObject.SetActive(false);
		anim.gameObject.AddComponent<PlayEnableAnimation>().state = "show";
		var tw = Go("Tw").AddComponent<TwPosition>();
		tw.To = new Vector3(10, 0);
		// The tween goes to x 10 over 1 s, so it is near 3 after 0.3 s and exactly 10 once 1.1 s
		// has passed. The sync object is expected to match its world position at both checks.
		tw.Duration = 1;
		var sync = Go("Sync").AddComponent<ObjectPositionSync>();
		sync.Target = tw.transform;
		var settings = Go("Settings").AddComponent<BasicApplicationSettings>();
		// After the run, the asserts expect vSyncCount 0, targetFrameRate 30 and sleepTimeout -1.
		settings.NoSleep = true;
		SceneRunner.Activate();
		Run(0.3f);

		Assert.Equal(new[] { -200f, 0f, 200f }, new[] { cells[0].transform.localPosition.x, cells[2].transform.localPosition.x, cells[3].transform.localPosition.x });
		Assert.Equal(new[] { 0f, 50f, 0f, 0f, 0f, -50f }, rows.SelectMany(r => new[] { r.transform.localPosition.x, r.transform.localPosition.y }));
		Assert.True(shower.Settings[0].Control.activeSelf);
		Assert.False(shower.Settings[1].Control.activeSelf);
		Assert.True(platform.KeyCtrl[0].activeSelf);
		Assert.False(platform.TouchCtrl[0].activeSelf);
		open.SendMessage("OnClick");
		Assert.Same(sys.Screens[1], UI.CurrentScreen);
		Assert.False(sys.Screens[0].gameObject.activeSelf);
		var cam = view.GetComponent<Camera>();
		Assert.Equal(new[] { 0f, 0.5f, 0.5f, 0.5f, 0.5f }, new[] { cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height, cam.orthographicSize });
		Assert.Equal("5", money.Label.text);
		Game.Data.User.Money = 7;
		Assert.Equal("7", money.Label.text);
		anim.gameObject.SetActive(true);
		Assert.Equal(1, anim["show"].speed);
		Assert.Equal(3, tw.transform.localPosition.x, 2);
		Assert.Equal(tw.transform.position, sync.transform.position);
		Assert.Equal(new[] { 0, 30, -1 }, new[] { QualitySettings.vSyncCount, Application.targetFrameRate, Screen.sleepTimeout });
		Run(0.8f);
		Assert.True(shower.Settings[1].Control.activeSelf);
		Assert.Equal(10, tw.transform.localPosition.x);
		Assert.Equal(tw.transform.position, sync.transform.position);
	}

	[Fact]
	public void Effects_RotateMoveDestroyAndSendEvents()
	{
		RuleKit.Fresh();
		SceneRunner.Loading = true;
		var rot = Go("Rot").AddComponent<CFX2_AutoRotate>();
		// The object turns 90 degrees per second about Y, which the final check compares with the
		// sine and cosine of t·π/2.
		rot.speed = new Vector3(0, 90, 0);
		var burst = Go("Burst").AddComponent<CFX_AutoDestructShuriken>();
		// With a 1 s duration, the burst survives the 0.5 s run and is gone after the further 1.1
		// s.
		burst.GetComponent<ParticleSystem>().duration = 1;
		var holder = Go("Holder").AddComponent<CFX_AutodestructWhenNoChildren>().gameObject;
		// The holder has a single child, so destroying that child should make the holder destroy
		// itself within the 0.5 s run.
		var child = Go("child", holder.transform);
		var dir = Go("Dir").AddComponent<CFX_Demo_RandomDir>();
		// min equals max, so the random direction is fixed at 45 degrees about Y and can be
		// asserted.
		dir.min = dir.max = new Vector3(0, 45, 0);
		var mover = Go("Mover").AddComponent<CFX_Demo_RandomDirectionTranslate>();
		// The final check expects x = 30·t and y = 0, which is 30 units per second along baseDir.
		mover.baseDir = new Vector3(1, 0, 0);
		var orbit = Go("Orbit").AddComponent<CFX_Demo_RotateCamera>();
		orbit.rotationCenter = Go("Centre").transform;
		orbit.speed = 90;
		// The object starts 10 units along x from the centre and turns at 90 degrees per second,
		// so at time t it is expected at x = 10·cos(t·π/2), z = -10·sin(t·π/2).
		orbit.transform.localPosition = new Vector3(10, 0, 0);
		var fx = Go("Fx");
		fx.AddComponent<ParticleSystem>();
		fx.AddComponent<Renderer>();
		var sub = Go("Sub", fx.transform);
		sub.AddComponent<ParticleSystem>();
		sub.AddComponent<Renderer>();
		var order = fx.AddComponent<ParticleSystemSortingOrderHelper>();
		order.SortingLayerName = "FX";
		order.SortingOrder = 5;
		// SetChild copies the sorting order to the child but, per the assert, not the layer: Fx
		// gets FX/5 and Sub keeps Default/5.
		order.SetChild = true;
		// Sub's emission reads off right after Activate and back on after one frame.
		fx.AddComponent<CFX_ShurikenThreadFix>();
		var animator = Go("Animator").AddComponent<Animator>();
		animator.gameObject.AddComponent<MessageRecorder>();
		// State "hit" is entered by trigger "Hit" and lasts 1 s. The recorder is expected to hold
		// enter and mid after 0.5 s, and exit only after the later 1.1 s run.
		animator.AddState("hit", "Hit", 1, new MecanimEvent { EventStateEnter = "Enter", EventStateFrame = "Mid", FramePercent = 0.4f, EventStateExit = "Exit" });
		SceneRunner.Activate();
		Assert.False(sub.GetComponent<ParticleSystem>().enableEmission);
		Assert.Equal(45, dir.transform.eulerAngles.y, 2);
		animator.SetTrigger("Hit");
		SceneRunner.Frame(1 / 30f);
		Assert.True(sub.GetComponent<ParticleSystem>().enableEmission);
		Assert.Equal("FX 5 Default 5", fx.GetComponent<Renderer>().sortingLayerName + " " + fx.GetComponent<Renderer>().sortingOrder + " " + sub.GetComponent<Renderer>().sortingLayerName + " " + sub.GetComponent<Renderer>().sortingOrder);
		Object.Destroy(child);
		Run(0.5f);
		Assert.Equal(new[] { "enter", "mid" }, MessageRecorder.Got.ToArray());
		Assert.True(holder == null);
		Assert.True(burst != null);
		Run(1.1f);
		Assert.Equal(new[] { "enter", "mid", "exit" }, MessageRecorder.Got.ToArray());
		Assert.True(burst == null);
		// Time.time is read after all the runs. For example, at t = 2 the angle is π, so s = 0 and
		// c = -1. That gives forward (0, -1), orbit (-10, 0) and mover x 60, all compared to 2
		// decimals.
		float t = Time.time, s = (float)System.Math.Sin(t * Mathf.PI / 2), c = (float)System.Math.Cos(t * Mathf.PI / 2);
		var got = new[] { rot.transform.forward.x, rot.transform.forward.z, orbit.transform.position.x, orbit.transform.position.z, mover.transform.position.x, mover.transform.position.y };
		var want = new[] { s, c, 10 * c, -10 * s, 30 * t, 0 };
		for (int i = 0; i < got.Length; i++) Assert.Equal(want[i], got[i], 2);
	}

	[Fact]
	public void ResolutionSwitch_PicksTheScreenSizeAndLoadsItsAtlasAndTextures()
	{
		RuleKit.Fresh();
		var hd = SceneRunner.Prefab(Go("hd atlas").AddComponent<UIAtlas>());
		hd.pixelSize = 0.5f;
		// The high-detail atlas, with pixelSize 0.5, is registered under the second path joined
		// with the second atlas name.
		Resources.Register("GUI/SD/ui", hd);
		var logo = new Texture2D(4, 4);
		Resources.Register("GUI/SD/Textures/logo", logo);
		SceneRunner.Loading = true;
		var reference = Go("ui").AddComponent<UIAtlas>();
		var rs = Go("Resolution").AddComponent<ResolutionSwitchController>();
		rs.ResolutionHeights = new[] { 800, 1400 };
		rs.ResolutionPath = new[] { "GUI/LD", "GUI/SD" };
		rs.DebugLabel = rs.gameObject.AddComponent<UILabel>();
		// Index 1 is expected, which pairs height 1400 with path GUI/SD and atlas name "ui".
		// Together they give GUI/SD/ui, which becomes the reference atlas's replacement and sets
		// PixelSize 0.5.
		rs.Settings = new[] { new ResolutionSettings { ReferenceAtlas = reference, ResolutionAtlases = new[] { "ui_sd", "ui" } } };
		var tex = Go("Logo").AddComponent<TextureResolutionSwitchController>();
		tex.Texture = tex.gameObject.AddComponent<UITexture>();
		// With index 1 chosen, the texture is expected to come from GUI/SD/Textures/logo.
		tex.TextureName = "logo";
		SceneRunner.Activate();
		Assert.Equal(1, ResolutionSwitchController.ResolutionIndex);
		Assert.Equal("Resolution: GUI/SD", rs.DebugLabel.text);
		Assert.Same(hd, reference.replacement);
		Assert.Equal(0.5f, ResolutionSwitchController.PixelSize);
		Assert.Same(logo, tex.Texture.mainTexture);
		// PixelSize is static, so it is put back to 1 so that later tests do not start at 0.5.
		ResolutionSwitchController.PixelSize = 1;
	}

	[Fact]
	public void Utilities_LogToolsIdsExtensionsSingletonAndPools()
	{
		RuleKit.Fresh();
		// Log formats its arguments and LogParams joins them with ", "; each call ends in a
		// newline, and carriage returns are stripped before comparing.
		Assert.Equal("a 1\n1, b\n", Play.Log(() => { ADebug.Log("a {0}", 1); ADebug.LogParams(1, "b"); }).Replace("\r", ""));
		var parent = Go("Parent");
		Go("x", parent.transform);
		Go("y", parent.transform);
		ATools.RemoveAllChildren(parent.transform);
		Assert.Equal(0, parent.transform.childCount);
		// Three unique values from 0..3 must be exactly 0, 1 and 2, so the upper bound is
		// exclusive; asking for four from that range gives null.
		var all = ATools.RandomUniqueArray(3, 0, 3);
		System.Array.Sort(all);
		Assert.Equal(new[] { 0, 1, 2 }, all);
		Assert.Null(ATools.RandomUniqueArray(4, 0, 3));
		// The result must hold 10 itself, stay within 7..12 and contain three distinct values.
		var near = ATools.RandomUniqueArrayForNumber(10, 3, 100, 0);
		Assert.Contains(10, near);
		Assert.All(near, n => Assert.InRange(n, 7, 12));
		Assert.Equal(3, new System.Collections.Generic.HashSet<int>(near).Count);

		// A 3000-second frame passes first. The id must have five dash-separated parts and come
		// back unchanged after the prefs folder is assigned again.
		SceneRunner.Frame(3000);
		var id = AApplication.GetUniqueID();
		Assert.Equal(5, id.Split('-').Length);
		PlayerPrefs.Folder = PlayerPrefs.Folder;
		Assert.Equal(id, AApplication.GetUniqueID());
		Assert.False(AApplication.IsTouch());

		var hash = new Hashtable { { "n", " 42 " }, { "list", new ArrayList { "1", "x", 3 } } };
		// ToInt trims " 42 ", a missing key gives the supplied default, and ToIntArray turns a
		// non-number such as "x" into 0.
		Assert.Equal(42, hash.ToInt("n"));
		Assert.Equal(-1, hash.ToInt("none", -1));
		Assert.Equal(new[] { 1, 0, 3 }, hash["list"].ToIntArray());
		// Between clamps 15 to 10. GetItemOrNull returns the default 0 for an out-of-range index,
		// and RandomItem on an empty array gives null.
		Assert.Equal(10, 15.Between(0, 10));
		Assert.Equal(0, new[] { 1, 2 }.GetItemOrNull(5));
		Assert.Null(new GameObject[0].RandomItem());
		var prefab = SceneRunner.Prefab(Go("Item"));
		prefab.transform.localPosition = new Vector3(0, 2, 0);
		// The clone lands at the given position plus the prefab's local offset: (1, 0, 0) + (0, 2,
		// 0) = (1, 2, 0).
		Assert.Equal(new Vector3(1, 2, 0), prefab.Create(new Vector3(1, 0, 0), parent).transform.position);
		parent.transform.DestroyAllChildren();
		Assert.Equal(0, parent.transform.childCount);

		// Instance stays null until the component is added, and then it refers to that component.
		Assert.Null(HttpRequestMaster.Instance);
		var http = Go("Http").AddComponent<HttpRequestMaster>();
		Assert.Same(http, HttpRequestMaster.Instance);

		var pull = Go("Pull").AddComponent<GameObjectPull>();
		pull.Root = parent;
		pull.Prefab = prefab;
		pull.Count = 2;
		pull.GenerateWithStart = true;
		var list = Go("Pulls").AddComponent<GameObjectPullList>();
		list.List = new[] { pull };
		// With GenerateWithStart, one frame fills the root with Count = 2 children.
		SceneRunner.Frame(1 / 30f);
		Assert.Equal(2, parent.transform.childCount);
		var first = pull.GetAndActive();
		Assert.Same(pull.Items[1], list.GetRandom());
		pull.GetAndActive();
		Assert.Same(pull.Get(), pull.Items[2]);
		pull.HideAll();
		Assert.False(first.activeSelf);
		// After HideAll, the first item handed out is inactive and Get returns it again, so hidden
		// items are reused.
		Assert.Same(first, pull.Get());
	}
}
