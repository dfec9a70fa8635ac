// Stand-in for UnityEngine.EventSystems: EventSystem, UIBehaviour, pointer event data and handler interfaces.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	// Base of the UI components; subclasses override the protected message methods
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }

		// A new child carrying a T: a standard part of a control made when none was set
		internal T AddChild<T>(string name) where T : Component
		{
			var go = new GameObject(name);
			go.transform.SetParent(transform, false);
			return go.AddComponent<T>();
		}
	}

	public class EventSystem : UIBehaviour
	{
		private static EventSystem _current;

		// Every scene has one in the game; here one is made on first use
		public static EventSystem current
		{
			get
			{
				if (_current == null)
					_current = new GameObject("EventSystem").AddComponent<EventSystem>();
				return _current;
			}
		}

		public int pixelDragThreshold = 10;

		// Pointer events queued by the console's tap, sent in this frame's Update as Unity's input module does
		internal readonly List<Action> Pending = new List<Action>();

		private void Update()
		{
			var calls = Pending.ToArray();
			Pending.Clear();
			foreach (var call in calls)
				call();
		}
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public int pointerId { get; set; }
		public bool dragging { get; set; }
	}
}
