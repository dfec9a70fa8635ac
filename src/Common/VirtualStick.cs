/*
 * An on-screen stick. Pressing shows Pad at the touch point, and dragging moves InnerPad with the
 * pointer. Drag and swipe messages carry Parameter, one object reused for every message. Its local
 * position holds the normalized direction from the drag start in x and y, and the pixel distance
 * in z. Its y rotation holds the drag angle. Holding past 0.2 seconds sends InputPressed once, and
 * only the pointer that began the press is followed. Release hides the pad and restores the inner
 * image colour. Init must run before any touch because it creates Parameter and records
 * OriginColor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Common
{
    public class VirtualStick : GamePad
    {
        [Header("View")]
        public RectTransform Pad;

        public RectTransform InnerPad;
        public Image InnerPadImage;
        public Color OriginColor;

        public override void Init()
        {
            // Receivers get this same object in every message, so its values change with the next
            // drag event.
            Parameter = BaseObjectFactory.CreateEmpty(transform);
            Parameter.GameObject.name = "Actor";

            // For a pad 200 wide, Radius is 50.
            Radius = Pad.sizeDelta.x / 4.0f;
            OriginColor = InnerPadImage.color;
        }

        private void Update()
        {
            if (IsPressed)
            {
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

            if (false == isBound)
            {
                return;
            }

            IsPressed = true;
            PressTime = 0f;

            Pad.gameObject.SetActive(true);
            // touch is in TouchArea's local space, so the pad appears under the finger.
            Pad.anchoredPosition = touch;

            // Recentres the inner knob near its anchor for the new press.
            InnerPad.anchoredPosition = Vector2.one;

            LastPointerId = eventData.pointerId;

            DispatchMessage("InputStart");
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            if (LastPointerId != eventData.pointerId)
            {
                return;
            }

            LastPosition = eventData.position;
        }

        public override void OnDrag(PointerEventData eventData)
        {
            if (LastPointerId != eventData.pointerId)
            {
                return;
            }

            Vector3 direction = (eventData.position - LastPosition).normalized;
            // From (100,100) to (130,140), the direction is (0.6,0.8,50). Atan2 then gives about
            // 53.13 degrees.
            direction.z = Vector2.Distance(eventData.position, LastPosition);

            // eventData.delta is the motion since the previous drag event, so the knob follows the
            // finger with no limit applied here.
            InnerPad.anchoredPosition = InnerPad.anchoredPosition + eventData.delta;

            float radian = Mathf.Atan2(direction.y, direction.x);
            float angle = radian * Mathf.Rad2Deg;

            Parameter.Transform.localPosition = direction;
            // The screen-space angle becomes a rotation about the vertical axis, turning the 2D
            // drag into a heading.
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

            IsPressed = false;

            Pad.gameObject.SetActive(false);

            // Restores the colour recorded in Init.
            InnerPadImage.color = OriginColor;

            DispatchMessage("InputStop");
        }

        public override void OnMessage(string message, BaseObject obj)
        {
        }
    }
}
