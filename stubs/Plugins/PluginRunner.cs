// Stands in for the SDKs' own update loops: a hidden object kept across scenes that steps tweens and delayed SDK answers each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Plugins
{
	internal class PluginRunner : MonoBehaviour
	{
		private static PluginRunner _instance;

		// Each step is called once a frame until it returns true
		private readonly List<Func<bool>> _steps = new List<Func<bool>>();

		public static void Add(Func<bool> step)
		{
			if (_instance == null)
			{
				var go = new GameObject("PluginRunner");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<PluginRunner>();
			}
			_instance._steps.Add(step);
		}

		/// <summary>Runs the action after the given seconds.</summary>
		public static void After(float seconds, Action action)
		{
			float left = seconds;
			Add(() =>
			{
				left -= Time.deltaTime;
				if (left > 0f)
					return false;
				action();
				return true;
			});
		}

		private void Update()
		{
			// Steps added while stepping run from the next frame
			var steps = _steps.ToArray();
			foreach (var step in steps)
			{
				if (step())
					_steps.Remove(step);
			}
		}
	}
}
