// Stands in for UnityEngine.Input: keys and a single pointer (mouse and touch 0) fed by the console.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57, A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122, Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293, Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329 }

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();
		static readonly List<KeyCode> _pressNext = new List<KeyCode>(), _releaseNext = new List<KeyCode>();
		static bool _pointer, _pointerDown, _pointerUp, _pending, _pendingDown;
		static Vector2 _pointerPos, _pendingPos;

		public static bool GetKey(KeyCode key) => _held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => _up.Contains(key);

		public static bool GetMouseButton(int button) => button == 0 && _pointer;
		public static bool GetMouseButtonDown(int button) => button == 0 && _pointerDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && _pointerUp;
		public static Vector3 mousePosition => new Vector3(_pointerPos.x, _pointerPos.y, 0f);

		public static int touchCount => _pointer || _pointerUp ? 1 : 0;
		public static Touch GetTouch(int index) => new Touch
		{
			position = _pointerPos,
			phase = _pointerDown ? TouchPhase.Began : _pointerUp ? TouchPhase.Ended : TouchPhase.Stationary,
		};
		public static Touch[] touches => touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) };

		// Console: the key is down during the next frame and released on the one after.
		internal static void PressKey(KeyCode key) => _pressNext.Add(key);

		// Console/UI: the pointer (mouse button 0 and touch 0) goes down or up at the point on the next frame.
		internal static void SetPointer(Vector2 screenPoint, bool down)
		{
			_pending = true;
			_pendingDown = down;
			_pendingPos = screenPoint;
		}

		// First phase of a frame: apply what the console queued.
		internal static void BeginFrame()
		{
			_down.Clear();
			_up.Clear();
			foreach (KeyCode k in _releaseNext) { _held.Remove(k); _up.Add(k); }
			_releaseNext.Clear();
			foreach (KeyCode k in _pressNext) { _held.Add(k); _down.Add(k); _releaseNext.Add(k); }
			_pressNext.Clear();
			_pointerDown = _pointerUp = false;
			if (!_pending) return;
			_pending = false;
			_pointerDown = !_pointer && _pendingDown;
			_pointerUp = _pointer && !_pendingDown;
			_pointer = _pendingDown;
			_pointerPos = _pendingPos;
		}

		internal static void Reset()
		{
			_held.Clear(); _down.Clear(); _up.Clear(); _pressNext.Clear(); _releaseNext.Clear();
			_pointer = _pointerDown = _pointerUp = _pending = false;
		}
	}
}
