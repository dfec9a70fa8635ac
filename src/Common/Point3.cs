// A serializable 3-D point written into map files as {"x":..,"y":..,"z":..}.
using System;
using UnityEngine;

/// <summary>
/// Position or euler angles kept as three floats; ClassSerializer writes the keys x, y, z.
/// </summary>
[Serializable]
[Common.ClassSerialize]
public struct Point3
{
    public float x;
    public float y;
    public float z;

    public Point3(Vector3 vector)
    {
        x = vector.x;
        y = vector.y;
        z = vector.z;
    }

    /// <summary>
    /// With round set, each component is rounded to the nearest whole number (the editor snaps
    /// positions and euler angles that way).
    /// </summary>
    public Point3(Vector3 vector, bool round)
        : this(vector)
    {
        if (round)
        {
            x = Mathf.Round(x);
            y = Mathf.Round(y);
            z = Mathf.Round(z);
        }
    }

    public Vector3 ToVector3()
    {
        return new Vector3(x, y, z);
    }
}
