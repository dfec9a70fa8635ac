// Stands in for DOTween (DG.Tweening): the RectTransform.DOAnchorPosX tween with SetEase and OnComplete, stepped each frame.
using System;
using Plugins;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { Linear, InQuart, OutQuart }

	public delegate void TweenCallback();

	public class Tween
	{
		private readonly float _duration;
		private readonly Action<float> _apply;
		private Ease _ease = Ease.Linear;
		private TweenCallback _onComplete;
		private float _elapsed;

		internal Tween(float duration, Func<bool> isTargetGone, Action<float> apply)
		{
			_duration = duration;
			_apply = apply;
			PluginRunner.Add(() =>
			{
				// A tween whose target was destroyed is dropped silently
				if (isTargetGone())
					return true;
				_elapsed += Time.deltaTime;
				float t = _duration <= 0f ? 1f : Mathf.Clamp01(_elapsed / _duration);
				_apply(Evaluate(t));
				if (t < 1f)
					return false;
				_onComplete?.Invoke();
				return true;
			});
		}

		public Tween SetEase(Ease ease)
		{
			_ease = ease;
			return this;
		}

		public Tween OnComplete(TweenCallback action)
		{
			_onComplete = action;
			return this;
		}

		private float Evaluate(float t)
		{
			switch (_ease)
			{
				case Ease.InQuart:
					return t * t * t * t;
				case Ease.OutQuart:
					float u = 1f - t;
					return 1f - u * u * u * u;
				default:
					return t;
			}
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>Moves anchoredPosition.x from its current value to endValue over duration seconds.</summary>
		public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration)
		{
			float startValue = target.anchoredPosition.x;
			return new Tween(duration, () => target == null, t =>
			{
				var position = target.anchoredPosition;
				position.x = startValue + (endValue - startValue) * t;
				target.anchoredPosition = position;
			});
		}
	}
}
