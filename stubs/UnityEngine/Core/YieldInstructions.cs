// Stands in for Unity's yield instructions, Coroutine and AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal string Name;
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal Headless.WaitKind Kind;
		internal object Waiting;
		internal float Until;
		internal int ReadyFrame;
		internal bool Done;
		internal readonly List<Coroutine> Waiters = new List<Coroutine>();
		internal Coroutine() { }
	}

	// A background operation; subclasses finish it with Complete() from the main thread (Poll runs each frame).
	public class AsyncOperation : YieldInstruction
	{
		internal static readonly List<AsyncOperation> Pending = new List<AsyncOperation>();

		bool _done;

		public AsyncOperation() { Pending.Add(this); }

		public bool isDone => _done;
		public float progress { get => _done ? 1f : Progress; }
		internal float Progress;
		public bool allowSceneActivation { get; set; } = true;

		internal void Complete()
		{
			if (_done) return;
			_done = true;
			Pending.Remove(this);
		}

		// Called once a frame while not done; override to check for completion and call Complete().
		internal virtual void Poll() { }
	}
}
