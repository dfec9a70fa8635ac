// Stand-in for UnityEngine.Random (seedable with InitState).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random _rng = new System.Random();

		public static void InitState(int seed) => _rng = new System.Random(seed);

		// [0, 1] inclusive, as Unity's
		public static float value => (float)(_rng.Next(0, 16777217) / 16777216.0);

		// max exclusive; max <= min gives min
		public static int Range(int min, int max) => max <= min ? min : _rng.Next(min, max);

		// max inclusive
		public static float Range(float min, float max) => min + (max - min) * value;
	}
}
