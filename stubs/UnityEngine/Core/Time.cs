// Stands in for UnityEngine.Time: a fixed frame of 1/60 s, advanced by the headless player loop.
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameSeconds = 1f / 60f;
		static float _time, _unscaledTime, _fixedTime;
		internal static bool InFixedStep;
		internal static int FixedSteps;

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }
		public static float deltaTime => InFixedStep ? fixedDeltaTime : FrameSeconds * timeScale;
		public static float unscaledDeltaTime => FrameSeconds;
		public static float time => InFixedStep ? _fixedTime : _time;
		public static float unscaledTime => _unscaledTime;
		public static float realtimeSinceStartup => _unscaledTime;

		internal static void BeginFrame()
		{
			frameCount++;
			_unscaledTime += FrameSeconds;
			_time += FrameSeconds * timeScale;
		}

		// True while another fixed step fits in the scaled time (the caller runs it, then calls EndFixedStep).
		internal static bool BeginFixedStep()
		{
			if (fixedDeltaTime <= 0f || _fixedTime + fixedDeltaTime > _time + 1e-5f) return false;
			_fixedTime += fixedDeltaTime;
			FixedSteps++;
			InFixedStep = true;
			return true;
		}
		internal static void EndFixedStep() => InFixedStep = false;

		internal static void Reset()
		{
			_time = _unscaledTime = _fixedTime = 0f;
			frameCount = FixedSteps = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			InFixedStep = false;
		}
	}
}
