// The start example: it does the engine's part. It makes the scene's start object, runs frames with
// simulated time and turns typed commands into the input a player gives (see README.md).
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// The data folder is the first argument or "data", made absolute and created if it does
		// not exist.
		string data_path = Path.GetFullPath(args.Length > 0 ? args[0] : "data");
		Directory.CreateDirectory(data_path);
		// An optional second argument names the RuntimePlatform exactly (Enum.Parse throws on an
		// unknown name); without it LinuxPlayer is used.
		Host.Reset(data_path, args.Length > 1 ? Enum.Parse<RuntimePlatform>(args[1]) : RuntimePlatform.LinuxPlayer);
		Host.CreateStartObject("GameStart", typeof(MTUIController), typeof(MTLoginWindowHandle), typeof(CTimer),
			typeof(CUmeng), typeof(admob), typeof(GopDispose));
		// One simulated second passes before the first command is read.
		Host.Wait(1f);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// The first word is the command and the remainder its argument, trimmed below, so
			// "click play button" gives "click" and "play button".
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
			switch (words[0])
			{
			case "click":
				if (!Host.Click(arg)) Console.WriteLine("[start] no active object " + arg);
				break;
			case "press":
				// The release and both steps happen even when no object was found.
				if (!Host.Press(arg, true)) Console.WriteLine("[start] no active object " + arg);
				Host.Step();
				Host.Press(arg, false);
				Host.Step();
				break;
			case "tap":
				Host.Tap();
				Host.Step();
				break;
			case "key":
				// The key name is matched ignoring case, so "key escape" gives KeyCode.Escape.
				Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				Host.Step();
				break;
			case "wait":
				Host.Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "pause":
				// Time skipped while paused, then one frame after resuming.
				Host.Pause(true);
				Host.Skip(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
				Host.Pause(false);
				Host.Step();
				break;
			case "show":
				Console.Write(Show());
				break;
			case "quit":
				Host.Quit();
				return 0;
			default:
				Console.WriteLine("[start] commands: click NAME, press NAME, tap, key escape, wait SECONDS, pause SECONDS, show, quit");
				break;
			}
		}
		// End of input quits the same way as "quit".
		Host.Quit();
		return 0;
	}

	// The look at the screen: every active window with its active objects, label texts, sprite and texture names.
	static string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject root in Host.Roots)
		{
			Transform panel = NGUITools.GetTrans(root.transform, "UIPanel");
			if (panel == null) continue;
			foreach (Transform window in panel)
			{
				// A window counts only if active in the hierarchy; below it activeSelf suffices,
				// because the parent is already active.
				if (window.gameObject.activeInHierarchy) ShowTree(window, 0, sb);
			}
		}
		return sb.ToString();
	}

	static void ShowTree(Transform trans, int depth, StringBuilder sb)
	{
		Vector3 pos = trans.localPosition;
		// Two spaces of indent per level, and the position rounded to whole units: (12.6,-3.2)
		// prints as "(13,-3)".
		sb.Append(new string(' ', depth * 2)).Append(trans.name).Append(string.Format(" ({0:0},{1:0})", pos.x, pos.y));
		UILabel label = trans.GetComponent<UILabel>();
		if (label != null) sb.Append(" label=\"").Append(label.text).Append('"');
		UISprite sprite = trans.GetComponent<UISprite>();
		if (sprite != null) sb.Append(" sprite=").Append(sprite.spriteName);
		UITexture texture = trans.GetComponent<UITexture>();
		if (texture != null && texture.mainTexture != null) sb.Append(" texture=").Append(texture.mainTexture.name);
		sb.AppendLine();
		foreach (Transform child in trans)
		{
			if (child.gameObject.activeSelf) ShowTree(child, depth + 1, sb);
		}
	}
}
