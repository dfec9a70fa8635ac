/*
 * Computes one axis-aligned box around the renderers under this object and draws it as a white
 * wire cube when the object is selected. Each calculation first resets the box to a zero-size
 * point at the average center of the direct children's renderers, then grows it to enclose their
 * bounds. The recursive one starts from the first renderer it finds instead, since with no
 * renderer on a direct child that point is the origin.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TotalBounds : MonoBehaviour
{
    public Bounds TotalBound = new Bounds();

    public void CalcBounds()
    {
        CreateCenterBounds();

        foreach (Transform child in transform)
        {
            var r = child.gameObject.GetComponent<Renderer>();
            if (r)
            {
                // Only the direct children's own renderers are added; deeper descendants are
                // ignored.
                TotalBound.Encapsulate(r.bounds);
            }
        }
    }

    public void CalcBoundsRecursive()
    {
        CreateCenterBounds();
        bool started = false;

        foreach (Transform child in transform)
        {
            // Includes the child's own renderer and those of its descendants.
            var renderers = child.gameObject.GetComponentsInChildren<Renderer>();

            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i])
                {
                    if (started)
                        TotalBound.Encapsulate(renderers[i].bounds);
                    else
                        TotalBound = renderers[i].bounds;
                    started = true;
                }
            }
        }
    }

    void CreateCenterBounds()
    {
        Vector3 center = Vector3.zero;
        int count = 0;
        foreach (Transform child in transform)
        {
            var r = child.gameObject.GetComponent<Renderer>();
            if (r)
            {
                center += r.bounds.center;
                count++;
            }
        }
        if (count > 0)
        {
            // Centers at (0,0,0) and (2,0,0) give (1,0,0); with no renderers, the box stays at the
            // origin.
            center /= count;
        }
        TotalBound = new Bounds(center, Vector3.zero);
    }

    void AddBoundsRecursive(Transform child)
    {
        foreach (Transform sub in child)
        {
            var r = sub.GetComponent<Renderer>();
            if (r)
            {
                TotalBound.Encapsulate(r.bounds);
            }
            AddBoundsRecursive(sub);
        }
    }

    public void Reset()
    {
        CreateCenterBounds();
    }

    private void OnDrawGizmosSelected()
    {
        var center = TotalBound.center;
        var size = TotalBound.size;
        Gizmos.color = Color.white;
        Gizmos.DrawWireCube(center, size);
    }
}
