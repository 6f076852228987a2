// Stand-in for the Unity engine (UnityEngine): AudioClip (length from a WAV header), AudioSource (play state over
// simulated time, logged).
using System;
using System.Text;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		// Reads the length from the "fmt " and "data" chunks of a RIFF/WAVE file (0 when unreadable).
		internal static AudioClip FromWav(string name, byte[] bytes)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			if (bytes == null || bytes.Length < 12 || Encoding.ASCII.GetString(bytes, 0, 4) != "RIFF") return clip;
			int byteRate = 0, dataSize = -1;
			for (int i = 12; i + 8 <= bytes.Length; )
			{
				string id = Encoding.ASCII.GetString(bytes, i, 4);
				int size = BitConverter.ToInt32(bytes, i + 4);
				if (id == "fmt " && i + 20 <= bytes.Length) byteRate = BitConverter.ToInt32(bytes, i + 16);
				if (id == "data") { dataSize = Math.Min(size, bytes.Length - i - 8); break; }
				if (size < 0) break;
				i += 8 + size + (size & 1);
			}
			if (byteRate > 0 && dataSize >= 0) clip.length = (float)dataSize / byteRate;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		bool m_playing;
		float m_end_time;

		// Plays until the clip's length (scaled by pitch) has passed, or forever when looping.
		public bool isPlaying
		{
			get { return m_playing && clip != null && (loop || Time.realtimeSinceStartup < m_end_time); }
		}

		public void Play()
		{
			if (clip == null || !enabled || !gameObject.activeInHierarchy) return;
			m_playing = true;
			m_end_time = Time.realtimeSinceStartup + clip.length / Math.Max(Math.Abs(pitch), 0.01f);
			Debug.Log("[Audio] play " + clip.name);
		}

		public void Stop()
		{
			if (isPlaying) Debug.Log("[Audio] stop " + clip.name);
			m_playing = false;
		}
	}
}
