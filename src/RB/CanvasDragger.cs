using UnityEngine;
using UnityEngine.EventSystems;

namespace RB
{
    /// <summary>
    /// Turns the model Owner about the vertical axis when the player drags across the canvas; while
    /// IsRevolution is set the model also turns by itself.
    /// </summary>
    public class CanvasDragger : MonoBehaviour, IDragHandler
    {
        // Degrees per dragged pixel and per second of revolution.
        private const float DragDegreesPerPixel = 0.5f;
        private const float RevolutionDegreesPerSecond = 30f;

        public Transform Owner;
        public bool IsRevolution;

        private void Update()
        {
            if (IsRevolution && Owner != null)
            {
                Turn(RevolutionDegreesPerSecond * Time.deltaTime);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (Owner != null)
            {
                Turn(-eventData.delta.x * DragDegreesPerPixel);
            }
        }

        private void Turn(float degrees)
        {
            Owner.rotation = Quaternion.AngleAxis(degrees, Vector3.up) * Owner.rotation;
        }
    }
}
