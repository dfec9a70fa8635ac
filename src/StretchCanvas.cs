/*
 * Grows or shrinks Parent to follow Child's size plus a gap, on each enabled axis. SetDirty forces
 * a canvas update and waits one frame before measuring. Above the minimum, Parent changes by the
 * difference from the last recorded size, so any size Parent got elsewhere is kept as an offset.
 * At or below the minimum, Parent is set to the minimum.
 */
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
public class StretchCanvas : MonoBehaviour
{
    public RectTransform Parent;
    public RectTransform Child;
    public bool Width;
    public bool Height;
    public float WidthMin;
    public float WidthGap;
    public float HeightMin;
    public float HeightGap;
    public float LastWidth;
    public float LastHeight;

    public void SetDirty()
    {
        StartCoroutine(SetDirtyAsync());
    }

    IEnumerator SetDirtyAsync()
    {
        Canvas.ForceUpdateCanvases();
        yield return null;
        ManagedUpdate(0);
    }

    void ManagedUpdate(float elapsedTime)
    {
        if (Width)
        {
            if (WidthMin < Child.sizeDelta.x + WidthGap)
            {
                // A Child 300 wide with a gap of 40 and LastWidth 320 gives a change of +20, so
                // Parent widens by 20 and LastWidth becomes 340.
                float change = Mathf.Round(Child.sizeDelta.x + WidthGap - LastWidth);
                LastWidth = Child.sizeDelta.x + WidthGap;
                Parent.sizeDelta += new Vector2(change, 0);
            }
            else
            {
                Parent.sizeDelta = new Vector2(WidthMin, Parent.sizeDelta.y);
                // LastWidth becomes the minimum so that the next growth is measured from it.
                LastWidth = WidthMin;
            }
        }

        if (Height)
        {
            if (HeightMin < Child.sizeDelta.y + HeightGap)
            {
                float change = Mathf.Round(Child.sizeDelta.y + HeightGap - LastHeight);
                LastHeight = Child.sizeDelta.y + HeightGap;
                Parent.sizeDelta += new Vector2(0, change);
            }
            else
            {
                Parent.sizeDelta = new Vector2(Parent.sizeDelta.x, HeightMin);
                LastHeight = HeightMin;
            }
        }
    }
}
