/*
 * Once at start, scales the event system's drag threshold by screen DPI over 160, never lowering
 * it. A threshold of 10 at 480 dpi becomes 30.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragThresholdUtil : MonoBehaviour
{
    private void Start()
    {
        int pixelDragThreshold = EventSystem.current.pixelDragThreshold;
        EventSystem.current.pixelDragThreshold = Mathf.Max(
            pixelDragThreshold,
            (int) (pixelDragThreshold * Screen.dpi / 160f));
    }
}
