// Stand-in for the Unity engine (UnityEngine): Animation and AnimationClip (timing and the clip's end event only).
using System;
using System.Globalization;

namespace UnityEngine
{
	// A clip with a length in seconds and, optionally, the function its end event sends.
	public class AnimationClip : Object
	{
		public float length;
		public string function;

		// "name:seconds[:function]"
		public static AnimationClip Parse(string text)
		{
			string[] parts = text.Split(':');
			AnimationClip clip = new AnimationClip();
			clip.name = parts[0];
			clip.length = parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 0;
			clip.function = parts.Length > 2 ? parts[2] : null;
			return clip;
		}
	}

	// Plays one clip at a time over scaled game time; when it has played its length it stops and the
	// object gets SendMessage(function) if the clip names one. Only objects active in the hierarchy advance.
	public sealed class Animation : Behaviour
	{
		AnimationClip[] clips = new AnimationClip[0];
		[NonSerialized] AnimationClip m_playing;
		[NonSerialized] float m_time;

		AnimationClip Find(string name)
		{
			foreach (AnimationClip c in clips) if (c.name == name) return c;
			return null;
		}

		public bool isPlaying { get { return m_playing != null; } }
		public bool IsPlaying(string name) { return m_playing != null && m_playing.name == name; }

		public bool Play() { return clips.Length > 0 && Play(clips[0].name); }
		// Starts the clip; a clip already playing goes on.
		public bool Play(string animation)
		{
			AnimationClip clip = Find(animation);
			if (clip == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found! (" + name + ")");
				return false;
			}
			if (m_playing != clip)
			{
				m_playing = clip;
				m_time = 0;
			}
			return true;
		}

		public void Stop() { m_playing = null; }

		internal static void StepAll(float dt)
		{
			foreach (Animation a in FindObjectsOfType<Animation>())
			{
				if (a.m_playing == null || !a.m_enabled || a.m_destroyed || !a.gameObject.activeInHierarchy) continue;
				a.m_time += dt;
				if (a.m_time < a.m_playing.length) continue;
				string function = a.m_playing.function;
				a.m_playing = null;
				if (!string.IsNullOrEmpty(function)) a.gameObject.SendMessage(function, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
