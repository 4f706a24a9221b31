/*
 * Turns typed lines into actions on the running scene. The first word picks a command: call a
 * method on a named object by reflection, set a toggle, feed a swipe or tap to BattleInput
 * objects, press a key or set a wait. For every non-blank line Run then steps SceneRunner.Frame
 * and afterwards prints the scene or quits. Path names each object by its place in the hierarchy,
 * and Find, Look and the error messages all use those paths, so names typed by the player match
 * what look prints. Send leaves the method search to Method and the argument parsing to Convert.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

// Runs a player's typed commands against the scene; each runs at least one frame of 1/30 s.
public class Commands
{
	/// <summary>
	/// Shared with SceneBuilder, which runs the scene's first frame with it; 1/30 is about 0.033 s.
	/// </summary>
	public const float FrameTime = 1f / 30;

	readonly TextWriter _out;
	bool _quit;

	public Commands(TextWriter output)
	{
		_out = output;
		// Run's result turns false once this event fires, whatever raised it.
		Application.quitting += () => _quit = true;
	}

	// Runs one command line; false once the player quits.
	public bool Run(string line)
	{
		// A null separator array splits on any whitespace and empty entries are dropped, so "  tap
		// " gives the single word "tap".
		var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			// A blank line runs no frame and keeps the loop going.
			return true;
		}
		string arg = words.Length > 1 ? words[1] : null;
		int frames = 1;
		switch (words[0])
		{
			case "send":
				if (words.Length < 3)
				{
					_out.WriteLine("usage: send <object> <method> [arg]");
					break;
				}
				var target = Find(words[1]);
				if (target == null)
				{
					_out.WriteLine("no object " + words[1]);
					break;
				}
				var collider = target.GetComponent<Collider>();
				// An object with no Collider can still be sent to; only a disabled one blocks it.
				if (collider != null && !collider.enabled)
				{
					_out.WriteLine("can't press " + words[1]);
					break;
				}
				// Every word after the method becomes one argument joined by single spaces: "send
				// Popup Show a  b" passes "a b"; with only three words the argument is null.
				if (!Send(target, words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null))
				{
					_out.WriteLine("no method " + words[2] + " on " + words[1]);
				}
				break;
			case "toggle":
				// The toggle needs both a name and a state word; with fewer words Find is skipped
				// and the message names arg, which may be null.
				var toggleGo = words.Length > 2 ? Find(arg) : null;
				var toggle = toggleGo == null ? null : toggleGo.GetComponent<UIToggle>();
				if (toggle == null)
				{
					_out.WriteLine("no toggle " + arg);
					break;
				}
				// Any state word but "on" turns the toggle off.
				toggle.value = words[2] == "on";
				break;
			case "swipe":
				// Only the four diagonals are accepted; a missing or other direction leaves delta
				// zero and prints usage.
				var delta = arg == "up-right" ? new Vector2(1, 1) : arg == "up-left" ? new Vector2(-1, 1) : arg == "down-right" ? new Vector2(1, -1) : arg == "down-left" ? new Vector2(-1, -1) : Vector2.zero;
				if (delta == Vector2.zero)
				{
					_out.WriteLine("usage: swipe up-right|up-left|down-right|down-left");
					break;
				}
				// Each axis is scaled to 100, so up-left reaches BattleInput as a drag of (-100,
				// 100).
				Press(delta * 100);
				break;
			case "tap":
				Press(Vector2.zero);
				break;
			case "key":
				KeyCode key;
				// Key names match case-insensitively; a missing arg fails the parse and prints the
				// error.
				if (!Enum.TryParse(arg, true, out key))
				{
					_out.WriteLine("no key " + arg);
					break;
				}
				Input.Press(key);
				break;
			case "wait":
				float seconds;
				// Parsed with the invariant culture, so the decimal point is always a dot; an
				// unparsable or missing value leaves the default of one frame.
				if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				{
					// Seconds become whole frames: 0.5 / (1/30) = 15 frames, while 0.01 rounds to
					// 0 and is raised to 1.
					frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
				}
				break;
			// Both are handled after the frames below, so look prints the state that frame
			// produced.
			case "look":
			case "quit":
				break;
			default:
				_out.WriteLine("commands: send, toggle, swipe, tap, key, wait, look, quit");
				break;
		}
		// Frames run after every command, including ones that printed an error or usage.
		for (var i = 0; i < frames; i++)
		{
			SceneRunner.Frame(FrameTime);
		}
		if (words[0] == "look")
		{
			Look();
		}
		else if (words[0] == "quit")
		{
			Application.Quit();
		}
		return !_quit;
	}

	// A swipe (or a tap when delta is zero) on the battle, as NGUI reports it to BattleInput.
	static void Press(Vector2 delta)
	{
		// Press, optional drag and release reach each active BattleInput object within one call,
		// with no frame between them.
		foreach (var go in SceneRunner.Objects)
		{
			if (go.GetComponent<BattleInput>() != null && go.activeInHierarchy)
			{
				go.SendMessage("OnPress", true);
				if (delta != Vector2.zero)
				{
					go.SendMessage("OnDrag", delta);
				}
				go.SendMessage("OnPress", false);
			}
		}
	}

	// What the player sees: every visible widget and toggle with its path and position.
	public void Look()
	{
		if (UISystem.Instance != null && UISystem.Instance.CurrentScreen != null)
		{
			_out.WriteLine("screen " + UISystem.Instance.CurrentScreen.Name);
		}
		foreach (var go in SceneRunner.Objects)
		{
			// Only roots start the walk; the recursive Look reaches each child, so nothing is
			// printed twice.
			if (go.transform.parent == null)
			{
				Look(go.transform);
			}
		}
	}

	void Look(Transform t)
	{
		// Returning here also skips every child, so an inactive or zero-width branch prints
		// nothing below it.
		if (!t.gameObject.activeInHierarchy || t.lossyScale.x == 0)
		{
			return;
		}
		var sb = new StringBuilder();
		var label = t.GetComponent<UILabel>();
		var sprite = t.GetComponent<UISprite>();
		var texture = t.GetComponent<UITexture>();
		var toggle = t.GetComponent<UIToggle>();
		var particles = t.GetComponent<ParticleSystem>();
		if (label != null && label.text != "")
		{
			// Newlines are escaped so each object stays on one output line.
			sb.Append(" label \"" + label.text.Replace("\n", "\\n") + "\"");
		}
		if (sprite != null && sprite.alpha > 0)
		{
			sb.Append(" sprite " + sprite.spriteName);
			if (sprite.fillAmount < 1)
			{
				// Fill is shown only when partial, e.g. 0.25 prints " fill 0.25".
				sb.Append(" fill " + sprite.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
			}
			if (sprite.color != Color.white)
			{
				var c = sprite.color;
				// Only non-white colors are printed, with up to two decimals: (1, 0.6, 0.6, 1)
				// prints " color 1,0.6,0.6,1".
				sb.Append(string.Format(CultureInfo.InvariantCulture, " color {0:0.##},{1:0.##},{2:0.##},{3:0.##}", c.r, c.g, c.b, c.a));
			}
		}
		if (texture != null)
		{
			sb.Append(" texture " + (texture.mainTexture == null ? "none" : texture.mainTexture.name));
		}
		if (toggle != null)
		{
			sb.Append(" toggle " + (toggle.value ? "on" : "off"));
		}
		if (particles != null)
		{
			sb.Append(" particles");
		}
		foreach (var audio in t.GetComponents<AudioSource>())
		{
			// A source is listed when playing or when silenced by mute or zero volume; a playing
			// source with no clip is reported as an effect.
			if (audio.isPlaying || audio.mute || audio.volume == 0)
			{
				sb.Append(" audio" + (audio.isPlaying ? " playing " + (audio.clip == null ? "effect" : audio.clip.name) : "") + (audio.mute || audio.volume == 0 ? " muted" : ""));
			}
		}
		// Objects with nothing to report print no line, but their children are still visited
		// below.
		if (sb.Length > 0)
		{
			var p = t.position;
			_out.WriteLine(Path(t) + " (" + Mathf.RoundToInt(p.x) + ", " + Mathf.RoundToInt(p.y) + ")" + sb);
		}
		for (var i = 0; i < t.childCount; i++)
		{
			Look(t.GetChild(i));
		}
	}

	// The object's path; among siblings of the same name, "#k" tells the k-th.
	public static string Path(Transform t)
	{
		var p = t.parent;
		if (p == null)
		{
			return t.name;
		}
		// k counts same-named siblings before t and same counts all of them: for children A, B, A
		// the second A gives "P/A#1" and B gets no suffix.
		int k = 0, same = 0;
		for (var i = 0; i < p.childCount; i++)
		{
			if (p.GetChild(i).name == t.name)
			{
				if (p.GetChild(i) == t)
				{
					k = same;
				}
				same++;
			}
		}
		return Path(p) + "/" + t.name + (same > 1 ? "#" + k : "");
	}

	// A scene object by name, path or end of path, active ones first, inactive ones too.
	public static GameObject Find(string name)
	{
		// The first active match in SceneRunner.Objects wins at once; otherwise the first inactive
		// match is kept. The suffix test needs a "/" boundary, so "Play" matches ".../Play" but
		// not ".../PvPlay".
		GameObject found = null;
		foreach (var go in SceneRunner.Objects)
		{
			var path = Path(go.transform);
			if (go.name == name || path == name || path.EndsWith("/" + name))
			{
				if (go.activeInHierarchy)
				{
					return go;
				}
				found = found ?? go;
			}
		}
		return found;
	}

	// As a button wired to the method: it reaches each component of the object that has it (active
	// or not), with the argument converted to the parameter's type.
	static bool Send(GameObject go, string method, string arg)
	{
		var sent = false;
		foreach (var c in go.GetComponents<Component>())
		{
			// Types are walked from the most derived down to object; the first one declaring a
			// fitting method is used and the break moves on to the next component, so each
			// component is called at most once.
			for (var type = c.GetType(); type != null; type = type.BaseType)
			{
				var m = Method(type, method, arg);
				if (m == null)
				{
					continue;
				}
				var ps = m.GetParameters();
				var args = new object[ps.Length];
				for (var i = 0; i < ps.Length; i++)
				{
					// Only the first parameter gets the converted text; every later one, and the
					// first too when there is no text, takes its declared default, which Method
					// has checked is optional.
					args[i] = i == 0 && arg != null ? Convert(arg, ps[0].ParameterType) : ps[i].DefaultValue;
				}
				try
				{
					m.Invoke(m.IsStatic ? null : c, args);
				}
				catch (TargetInvocationException e)
				{
					// An exception thrown by the method is logged and the send still counts as
					// done.
					Debug.LogError(e.InnerException.ToString());
				}
				sent = true;
				break;
			}
		}
		return sent;
	}

	static MethodInfo Method(Type type, string name, string arg)
	{
		// DeclaredOnly keeps each type to its own methods, since Send walks the base types itself;
		// NonPublic lets private handlers be found.
		var flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		foreach (var m in type.GetMethods(flags))
		{
			var ps = m.GetParameters();
			int given = arg == null ? 0 : 1;
			if (m.Name != name || ps.Length < given || m.IsGenericMethod)
			{
				continue;
			}
			// A method fits when the text converts to its first parameter and all later parameters
			// are optional; among overloads, the first fitting one in GetMethods order is taken.
			var fits = given == 0 || Convert(arg, ps[0].ParameterType) != null;
			for (var i = given; i < ps.Length; i++)
			{
				fits &= ps[i].IsOptional;
			}
			if (fits)
			{
				return m;
			}
		}
		return null;
	}

	static object Convert(string arg, Type type)
	{
		try
		{
			if (type.IsEnum)
			{
				return Enum.Parse(type, arg, true);
			}
			// Enums parse case-insensitively, string and object take the text unchanged, and
			// anything else goes through ChangeType: "3" to int gives 3, while "abc" throws and
			// yields null, which Method reads as not fitting.
			return type == typeof(string) || type == typeof(object) ? arg : System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
		}
		catch (Exception)
		{
			return null;
		}
	}
}
