// Stand-in for the Unity engine (UnityEngine): Input (keys and one tap fed by Host for the next frame), KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<KeyCode> s_next_keys = new HashSet<KeyCode>(), s_keys = new HashSet<KeyCode>();
		static bool s_next_tap, s_tap;

		internal static void Key(KeyCode key) { s_next_keys.Add(key); }
		internal static void Tap() { s_next_tap = true; }

		internal static void BeginFrame()
		{
			HashSet<KeyCode> keys = s_keys;
			s_keys = s_next_keys;
			s_next_keys = keys;
			s_next_keys.Clear();
			s_tap = s_next_tap;
			s_next_tap = false;
		}

		// The one-frame input is cleared after the frame.
		internal static void EndFrame()
		{
			s_tap = false;
			s_keys.Clear();
		}

		internal static void Clear()
		{
			s_next_keys.Clear();
			s_keys.Clear();
			s_next_tap = s_tap = false;
		}

		// A key is held for exactly one frame.
		public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && s_tap; }
		public static bool GetMouseButton(int button) { return button == 0 && s_tap; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_tap; }
		// Taps land in the middle of the screen.
		public static Vector3 mousePosition { get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0); } }
		public static int touchCount { get { return 0; } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}
}
