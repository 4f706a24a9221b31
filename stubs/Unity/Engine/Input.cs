// Stand-in for the Unity engine (UnityEngine): Input (keys and mouse, set by the host) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>();
		static readonly bool[] _mouse = new bool[3], _mouseDown = new bool[3], _mouseUp = new bool[3];

		public static Vector3 mousePosition { get; set; }

		// Host: the key is held and "down" for the next frame only.
		public static void Press(KeyCode key)
		{
			_held.Add(key);
			_down.Add(key);
		}

		// Host: holds or releases a mouse button; the change counts as down or up for the next frame.
		public static void SetMouseButton(int button, bool held)
		{
			if (_mouse[button] == held) return;
			_mouse[button] = held;
			(held ? _mouseDown : _mouseUp)[button] = true;
		}

		public static bool GetKey(KeyCode key) { return _held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		public static bool anyKey { get { return _held.Count > 0 || _mouse[0] || _mouse[1] || _mouse[2]; } }
		public static bool GetMouseButtonDown(int button) { return _mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return _mouseUp[button]; }

		// After a frame: pressed keys go up, mouse changes stop being "this frame".
		internal static void EndFrame()
		{
			foreach (var k in _down) _held.Remove(k);
			_down.Clear();
			System.Array.Clear(_mouseDown, 0, 3);
			System.Array.Clear(_mouseUp, 0, 3);
		}

		internal static void Reset()
		{
			EndFrame();
			_held.Clear();
			System.Array.Clear(_mouse, 0, 3);
			mousePosition = Vector3.zero;
		}
	}
}
