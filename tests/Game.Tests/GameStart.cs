using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as a Unity game does: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Starts the game the way the start example does: one data folder for the whole test run (the game reads
	/// persistentDataPath into statics once), the start object with its six components, then frames.
	/// </summary>
	public static class GameStart
	{
		public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

		// The ad server setting points at a folder of this run, so no test reaches a network server.
		public static readonly string AdServerPath = Path.Combine(DataPath, "adserver") + "/";

		static StringWriter sLog;

		/// <summary>
		/// A new start of the game. fresh clears the saved settings and files first, as on a first install.
		/// </summary>
		public static GameObject Run(bool fresh = true, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
		{
			Host.Reset(DataPath, platform);
			if (fresh)
			{
				PlayerPrefs.DeleteAll();
				foreach (string file in Directory.GetFiles(DataPath)) File.Delete(file);
			}
			// A start is a new program: the store events of earlier starts' shop windows are gone.
			foreach (FieldInfo evt in typeof(OpenIABEventManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
				evt.SetValue(null, null);
			Directory.CreateDirectory(AdServerPath);
			MTProtocol.CNet.m_server_url = "file://" + AdServerPath;
			sLog = new StringWriter();
			Console.SetOut(sLog);
			GameObject start = Host.CreateStartObject("GameStart", typeof(MTUIController), typeof(MTLoginWindowHandle),
				typeof(CTimer), typeof(CUmeng), typeof(admob), typeof(GopDispose));
			Host.Wait(1f);
			return start;
		}

		/// <summary>What the game has logged since the last Run.</summary>
		public static string Log { get { return sLog == null ? string.Empty : sLog.ToString(); } }

		public static bool IsShown(EnumUIWindow window)
		{
			Transform trans = MTUIController.GetUIWindow(window);
			return trans != null && trans.gameObject.activeInHierarchy;
		}

		public static T Label<T>(string path) where T : Component
		{
			return Host.Find(path).GetComponent<T>();
		}
	}
}
