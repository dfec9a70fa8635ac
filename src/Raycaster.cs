/*
 * Turns a tap on this UI element into a pick of a scene object. On pointer release that is not the
 * end of a drag, it casts a ray from Camera through the touch point. It passes the first collider
 * hit to TouchFunc when that collider's tag equals TargetTag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Raycaster : MonoBehaviour, IPointerUpHandler
{
    public delegate void TouchCallback(GameObject obj);

    public Camera Camera;
    public TouchCallback TouchFunc;
    public string TargetTag;

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.dragging)
        {
            return;
        }

        var ray = Camera.ScreenPointToRay(eventData.position);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
        {
            if (hit.collider.tag == TargetTag)
            {
                TouchFunc(hit.collider.gameObject);
            }
        }
    }
}
