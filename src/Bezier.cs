using UnityEngine;

/// <summary>
/// A cubic Bezier curve from p0 to p3. The handles are given as offsets: the first control point is
/// p0 + startFactor and the second is p3 + endFactor.
/// </summary>
public class Bezier
{
    private readonly Vector3 _p0;
    private readonly Vector3 _p1;
    private readonly Vector3 _p2;
    private readonly Vector3 _p3;

    public Bezier(Vector3 p0, Vector3 startFactor, Vector3 endFactor, Vector3 p3)
    {
        _p0 = p0;
        _p1 = p0 + startFactor;
        _p2 = p3 + endFactor;
        _p3 = p3;
    }

    /// <summary>
    /// The point at t in [0, 1]; t = 0 gives p0 and t = 1 gives p3 exactly.
    /// </summary>
    public Vector3 GetPointAtTime(float t)
    {
        float u = 1f - t;
        return u * u * u * _p0 + 3f * u * u * t * _p1 + 3f * u * t * t * _p2 + t * t * t * _p3;
    }
}
