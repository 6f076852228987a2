// Stand-in for the Unity engine (UnityEngine): Host, the entry point that the start example and the tests drive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		// Seconds per frame.
		public static float FrameTime = 1f / 30f;

		// Destroys every scene object (OnDisable/OnDestroy sent), clears input, pending invokes, coroutines
		// and destroys and the Resources cache, sets Application.persistentDataPath and Application.platform. The clock
		// keeps running.
		public static void Reset(string persistentDataPath, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
		{
			PlayerLoop.Reset();
			Input.Clear();
			Resources.Clear();
			Time.timeScale = 1f;
			Application.persistentDataPath = persistentDataPath;
			Application.platform = platform;
		}

		// A scene object with these components added in order (each gets Awake and OnEnable at once).
		public static GameObject CreateStartObject(string name, params Type[] components)
		{
			GameObject go = new GameObject(name);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		// Per frame: clock, Start, Update, coroutines, invokes, LateUpdate, animations, fixed steps
		// (FixedUpdate, physics), pending destroys; then the one-frame input is cleared.
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) PlayerLoop.Frame(FrameTime);
		}

		// Steps frames until that much simulated (unscaled) time has passed.
		public static void Wait(float seconds)
		{
			double end = Time.s_real + seconds - 1e-6;
			while (Time.s_real < end && FrameTime > 0) Step();
		}

		// Moves the clock forward without running frames.
		public static void Skip(float seconds) { Time.Skip(seconds); }

		// Held down during the next frame (GetKey true).
		public static void Key(KeyCode key) { Input.Key(key); }

		// Fire1 / mouse button 0 down during the next frame.
		public static void Tap() { Input.Tap(); }

		// An object active in the hierarchy whose name, or path suffix "a/b/c", matches; the most recently created first.
		public static GameObject Find(string nameOrPath) { return PlayerLoop.Find(nameOrPath); }

		// OnPress(pressed) to the object, as NGUI's UICamera sends it. False when no such object is active.
		public static bool Press(string nameOrPath, bool pressed)
		{
			GameObject go = Find(nameOrPath);
			if (go == null) return false;
			go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
			return true;
		}

		// OnPress(true), OnPress(false), OnClick to the object, then one frame. False when no such object is active.
		public static bool Click(string nameOrPath)
		{
			GameObject go = Find(nameOrPath);
			if (go == null) return false;
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Step();
			return true;
		}

		public static void Pause(bool paused) { PlayerLoop.Broadcast("OnApplicationPause", paused); }

		public static void Quit() { PlayerLoop.Broadcast("OnApplicationQuit", null); }

		// Scene root objects, in creation order.
		public static List<GameObject> Roots
		{
			get { return PlayerLoop.s_objects.FindAll(go => !go.m_destroyed && go.transform.m_parent == null); }
		}
	}
}
