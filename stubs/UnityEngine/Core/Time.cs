// Stands in for UnityEngine.Time: a fixed frame of 1/60 s, advanced by the headless player loop.
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameSeconds = 1f / 60f, FixedSeconds = 0.02f;
		static float _time, _fixedTime;
		static bool _inFixedStep;
		internal static int FixedSteps;

		public static int frameCount { get; private set; }
		public static float deltaTime => _inFixedStep ? FixedSeconds : FrameSeconds;
		public static float time => _inFixedStep ? _fixedTime : _time;

		internal static void BeginFrame()
		{
			frameCount++;
			_time += FrameSeconds;
		}

		// True while another fixed step fits in the time (the caller runs it, then calls EndFixedStep).
		internal static bool BeginFixedStep()
		{
			if (_fixedTime + FixedSeconds > _time + 1e-5f) return false;
			_fixedTime += FixedSeconds;
			FixedSteps++;
			_inFixedStep = true;
			return true;
		}
		internal static void EndFixedStep() => _inFixedStep = false;

		internal static void Reset()
		{
			_time = _fixedTime = 0f;
			frameCount = FixedSteps = 0;
			_inFixedStep = false;
		}
	}
}
