// Stand-in for the Unity engine (UnityEngine): Screen, SleepTimeout, Application, RuntimePlatform, PlayerPrefs
// and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Starts at 960 by 640 here, while Unity reports the real window or display size.
		/// </summary>
		public static int width { get; internal set; } = 960;
		public static int height { get; internal set; } = 640;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		static string s_persistent = Path.Combine(Path.GetTempPath(), "unity_stand_in");

		// Set by Host; the editor unless the host gives another.
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;

		// Set by Host; the folder is created when set.
		public static string persistentDataPath
		{
			get { return s_persistent; }
			// Settable here, and clearing s_loaded_dir makes the next PlayerPrefs access reload
			// from the new folder; Unity's persistentDataPath is read-only.
			set { s_persistent = value; Directory.CreateDirectory(value); PlayerPrefs.s_loaded_dir = null; }
		}

		/// <summary>
		/// Only prints the address here; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL: " + url); }
		/// <summary>
		/// Only prints a line here and the program keeps running, while Unity closes the player.
		/// </summary>
		public static void Quit() { Console.WriteLine("[Application] Quit"); }

		// Writes a blank screen-sized PNG to persistentDataPath/filename.
		public static void CaptureScreenshot(string filename)
		{
			Directory.CreateDirectory(s_persistent);
			File.WriteAllBytes(Path.Combine(s_persistent, filename), Texture2D.BlankPng(Screen.width, Screen.height));
		}
	}

	// Kept in persistentDataPath/playerprefs.txt, one "type<TAB>key<TAB>value" line a key; written on each change
	// and read again from the file whenever persistentDataPath is set (Host.Reset: a new start of the program).
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_prefs = new Dictionary<string, object>();
		internal static string s_loaded_dir;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (s_loaded_dir != Application.persistentDataPath) Load();
				return s_prefs;
			}
		}

		static void Load()
		{
			s_loaded_dir = Application.persistentDataPath;
			s_prefs = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), value = Unescape(parts[2]);
				if (parts[0] == "i") s_prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (parts[0] == "f") s_prefs[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else s_prefs[key] = value;
			}
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Prefs)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
					: Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static void Set(string key, object value) { Prefs[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
	}

	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
		public static void Log(object message) { Console.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.WriteLine("[Warning] " + Text(message)); }
		public static void LogError(object message) { Console.WriteLine("[Error] " + Text(message)); }
	}
}
