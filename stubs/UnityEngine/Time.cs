// Stand-in for the Unity engine (UnityEngine): Time, a simulated clock that Host steps frame by frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time, s_real;
		internal static bool s_in_fixed;
		static float s_delta;

		public static float time { get { return (float)s_time; } }
		// Inside FixedUpdate, deltaTime is the fixed step, as in Unity.
		public static float deltaTime { get { return s_in_fixed ? fixedDeltaTime : s_delta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get { return (float)s_real; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			s_real += dt;
			s_delta = dt * timeScale;
			s_time += s_delta;
		}

		// Moves the clock forward without a frame.
		internal static void Skip(float seconds)
		{
			s_real += seconds;
			s_time += seconds * timeScale;
		}
	}
}
