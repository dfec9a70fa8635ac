/*
 * Turns this object every frame, in the editor as well, to face Direction with world up as up.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LookAtDirection : MonoBehaviour
{
    public Vector3 Direction;

    Transform _transform;

    void Awake()
    {
        _transform = transform;
    }

    void Update()
    {
        _transform.rotation = Quaternion.LookRotation(Direction, Vector3.up);
    }
}
