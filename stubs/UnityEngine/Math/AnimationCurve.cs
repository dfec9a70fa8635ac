// Stand-in for UnityEngine.AnimationCurve: the ease-in-out curve (flat tangents at both keys).
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		float _timeStart, _valueStart, _timeEnd, _valueEnd;

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
			=> new AnimationCurve { _timeStart = timeStart, _valueStart = valueStart, _timeEnd = timeEnd, _valueEnd = valueEnd };

		// Clamped outside the keys; the cubic Hermite with flat tangents between them
		public float Evaluate(float time)
		{
			if (time <= _timeStart)
				return _valueStart;
			if (time >= _timeEnd)
				return _valueEnd;
			float t = (time - _timeStart) / (_timeEnd - _timeStart);
			return _valueStart + (_valueEnd - _valueStart) * t * t * (3f - 2f * t);
		}
	}
}
