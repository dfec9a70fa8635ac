/*
 * Base for touch pads. Unity's event system calls the pointer and drag handlers, which are all
 * empty here so that subclasses can override them. Subclasses report input through
 * DispatchMessage, which forwards to a private MessageMgr that holds listeners registered by
 * message name. Start calls the virtual Init.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Common
{
    /// <summary>
    /// Base of the touch pads: receives the pointer events on TouchArea and sends input messages
    /// (with Parameter as payload) to its listeners. Init runs on Start, before any touch.
    /// </summary>
    public abstract class GamePad : MonoBehaviour, IMessageListener<BaseObject>,
        IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform TouchArea;
        public BaseObject Parameter;
        public float Radius;

        protected bool IsPressed;
        protected float PressTime;
        protected int LastPointerId;
        protected Vector2 LastPosition;

        /// <summary>
        /// Each pad has its own registry, so a listener added on one pad does not hear another
        /// pad's messages.
        /// </summary>
        private readonly MessageMgr<BaseObject> _messageMgr = new MessageMgr<BaseObject>();

        protected void Start()
        {
            Init();
        }

        public virtual void Init()
        {
        }

        public void AddListener(string message, IMessageListener<BaseObject> listener)
        {
            _messageMgr.AddListener(message, listener);
        }

        public void RemoveListener(string message, IMessageListener<BaseObject> listener)
        {
            _messageMgr.RemoveListener(message, listener);
        }

        /// <summary>
        /// obj defaults to null, so a message can be sent without a payload.
        /// </summary>
        public void DispatchMessage(string message, BaseObject obj = null)
        {
            _messageMgr.DispatchMessage(message, obj);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        /// <summary>
        /// Does nothing, so a pad registered as a listener ignores messages unless a subclass
        /// overrides this.
        /// </summary>
        public virtual void OnMessage(string message, BaseObject obj)
        {
        }
    }
}
