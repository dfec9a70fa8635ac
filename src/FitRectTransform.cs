using UnityEngine;

/// <summary>
/// Keeps this rect on top of Target with Target's size, e.g. a popup's dim shade covering the whole
/// scene canvas while the popup itself sits inside a smaller menu.
/// </summary>
public class FitRectTransform : MonoBehaviour
{
    public RectTransform Target;

    private void LateUpdate()
    {
        var rectTransform = transform as RectTransform;
        if (Target == null || rectTransform == null)
        {
            return;
        }

        rectTransform.position = Target.position;
        rectTransform.sizeDelta = Target.rect.size;
    }
}
