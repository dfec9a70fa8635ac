/*
 * Stacks the active child panels from top to bottom and sizes this panel to fit them. SetDirty
 * forces a canvas update and waits one frame so child sizes are settled, then lays out.
 */
using System.Collections;
using UnityEngine;

public class PanelAligner : MonoBehaviour
{
    public RectTransform This;
    public RectTransform[] Childs;
    public ScrollableList.Type AlignType;
    public Vector2 StartTopLeftMargin = Vector2.zero;
    public Vector2 ChildMargin = Vector2.zero;
    public Vector2 MinSize = Vector2.zero;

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

    /// <summary>
    /// Only Vertical lays anything out; for Horizontal, sizeMax stays zero and This.sizeDelta is
    /// set to zero.
    /// </summary>
    void ManagedUpdate(float elapsedTime)
    {
        var sizeMax = Vector2.zero;
        var nextStart = StartTopLeftMargin;

        switch (AlignType)
        {
            case ScrollableList.Type.Horizontal:
                break;
            case ScrollableList.Type.Vertical:
                var comp = new Vector2(0, ChildMargin.y);

                for (int i = 0; i < Childs.Length; ++i)
                {
                    if (Childs[i].gameObject.activeSelf)
                    {
                        Childs[i].anchoredPosition = nextStart;
                        // Each step is the child's height plus ChildMargin.y: children 40 and 60
                        // high with a margin of 10 start at y 0 and -50, and the panel height
                        // becomes 120. Inactive children take no space.
                        var y = (Childs[i].sizeDelta + comp).y;
                        nextStart += new Vector2(0, -y);
                        sizeMax = new Vector2(Mathf.Max(sizeMax.x, Childs[i].sizeDelta.x + ChildMargin.x), sizeMax.y + y);
                    }
                }

                // MinSize applies only to the width; the height is the sum of the steps, including
                // the margin after the last child.
                sizeMax.x = Mathf.Max(MinSize.x, sizeMax.x);
                break;
        }

        This.sizeDelta = sizeMax;
    }
}
