// Stand-in for the uGUI controls (Selectable, Button, Scrollbar, ScrollRect, InputField), kept as state only.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public Animator animator => GetComponent<Animator>();

		// As Unity: a CanvasGroup above that is not interactable turns the control off
		internal bool IsInteractable()
		{
			foreach (var group in GetComponentsInParent<CanvasGroup>())
				if (!group.interactable)
					return false;
			return interactable;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		// A click reaches onClick only while the button is active and interactable
		public void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && IsInteractable())
				onClick.Invoke();
		}
	}

	public class Scrollbar : Selectable
	{
		public class ScrollEvent : UnityEvent<float> { }

		private float _value;

		public float size { get; set; } = 0.2f;
		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

		// Clamped to 0..1; a change is reported to onValueChanged
		public float value
		{
			get => _value;
			set
			{
				float v = Mathf.Clamp01(value);
				if (v == _value)
					return;
				_value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		private Scrollbar _verticalScrollbar;

		public Vector2 normalizedPosition { get; set; }
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

		// A standard scroll view has a vertical scrollbar
		public Scrollbar verticalScrollbar
		{
			get
			{
				if (_verticalScrollbar == null)
					_verticalScrollbar = AddChild<Scrollbar>("Scrollbar Vertical");
				return _verticalScrollbar;
			}
			set => _verticalScrollbar = value;
		}
	}

	public class InputField : Selectable
	{
		private Text _textComponent;

		public string text { get; set; } = "";
		public int characterLimit { get; set; }

		// A standard input field has its Text child
		public Text textComponent
		{
			get
			{
				if (_textComponent == null)
					_textComponent = AddChild<Text>("Text");
				return _textComponent;
			}
			set => _textComponent = value;
		}
	}
}
