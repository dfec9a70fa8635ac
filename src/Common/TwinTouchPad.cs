/*
 * Turns touches on TouchArea into named input messages. A press sends InputStart, then InputLeft
 * or InputRight depending on which half was touched. Holding past 0.2 seconds sends InputPressed
 * once, drags and swipes send InputDrag and InputSwipe with Parameter (the direction in its local
 * position, the angle in its y rotation), and release sends InputStop. Only the pointer that began
 * the press is followed. Init must run first so CenterPos and Parameter are set.
 */
using UnityEngine.EventSystems;
using UnityEngine;

namespace Common
{
    public class TwinTouchPad : GamePad
    {
        public float CenterPos;

        public override void Init()
        {
            // rect.x is the left edge in local space, so with rect.x -200 and a GetWidth of 400,
            // CenterPos is 0.
            CenterPos = TouchArea.rect.x + TouchArea.GetWidth() / 2.0f;

            // Drag and swipe messages carry this one object, as VirtualStick's do.
            Parameter = BaseObjectFactory.CreateEmpty(transform);
            Parameter.GameObject.name = "Actor";
        }

        private void Update()
        {
            if (IsPressed)
            {
                // Clearing IsPressed makes InputPressed fire only once per press. Below 0.2
                // seconds, the time keeps adding up from TimeMgr.
                if (PressTime > 0.2f)
                {
                    IsPressed = false;
                    DispatchMessage("InputPressed");
                }
                else
                {
                    PressTime += TimeMgr.GetTimeDelta();
                }
            }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            Vector2 touch = Vector2.zero;

            bool isBound = RectTransformUtility.ScreenPointToLocalPointInRectangle(
                TouchArea,
                eventData.position,
                Camera.main,
                out touch);

            // Screen points that cannot be mapped onto TouchArea's plane are ignored.
            if (false == isBound)
            {
                return;
            }

            IsPressed = true;
            PressTime = 0f;
            // Storing the pointer id lets the later handlers drop events from other fingers.
            LastPointerId = eventData.pointerId;

            DispatchMessage("InputStart");

            // Both touch and CenterPos are in TouchArea's local space, so the halves split at its
            // middle.
            if (touch.x < CenterPos)
            {
                DispatchMessage("InputLeft");
            }
            else
            {
                DispatchMessage("InputRight");
            }
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            if (LastPointerId != eventData.pointerId)
            {
                return;
            }

            // The drag start in screen pixels, from which drag and swipe directions are measured.
            LastPosition = eventData.position;
        }

        public override void OnDrag(PointerEventData eventData)
        {
            if (LastPointerId != eventData.pointerId)
            {
                return;
            }

            Vector3 direction = (eventData.position - LastPosition).normalized;
            direction.z = Vector2.Distance(eventData.position, LastPosition);

            float radian = Mathf.Atan2(direction.y, direction.x);
            float angle = radian * Mathf.Rad2Deg;

            Parameter.Transform.localPosition = direction;
            Parameter.Transform.eulerAngles = new Vector3(0, angle, 0);

            DispatchMessage("InputDrag", Parameter);
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            if (LastPointerId != eventData.pointerId)
            {
                return;
            }

            Vector3 direction = (eventData.position - LastPosition).normalized;
            direction.z = Vector2.Distance(eventData.position, LastPosition);

            float radian = Mathf.Atan2(direction.y, direction.x);
            float angle = radian * Mathf.Rad2Deg;

            Parameter.Transform.localPosition = direction;
            Parameter.Transform.eulerAngles = new Vector3(0, angle, 0);

            DispatchMessage("InputSwipe", Parameter);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (LastPointerId != eventData.pointerId)
            {
                return;
            }

            // A release before 0.2 seconds stops the hold timer, so InputPressed is not sent for
            // that press.
            IsPressed = false;
            DispatchMessage("InputStop");
        }

        public override void OnMessage(string message, BaseObject obj)
        {
        }
    }
}
