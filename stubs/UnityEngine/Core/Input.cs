// Stands in for UnityEngine.Input: key presses fed by the console.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

	public static class Input
	{
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>(), _pressNext = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) => _down.Contains(key);

		// Console: the key is down during the next frame.
		internal static void PressKey(KeyCode key) => _pressNext.Add(key);

		// First phase of a frame: apply what the console queued.
		internal static void BeginFrame()
		{
			_down.Clear();
			_down.UnionWith(_pressNext);
			_pressNext.Clear();
		}

		internal static void Reset()
		{
			_down.Clear();
			_pressNext.Clear();
		}
	}
}
