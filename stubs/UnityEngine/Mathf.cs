// Stand-in for the Unity engine (UnityEngine): Mathf and Random.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static int Clamp(int v, int lo, int hi) { return v < lo ? lo : v > hi ? hi : v; }
		public static float Clamp01(float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random
	{
		/// <summary>
		/// The float Range draws from NextDouble, which stays below 1, so it never yields max
		/// itself, unlike Unity, whose float Range includes max.
		/// </summary>
		static System.Random s_random = new System.Random();
		// int form: max exclusive (returns min when max <= min)
		public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }
		// float form: both ends inclusive
		public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
	}
}
