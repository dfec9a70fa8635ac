/*
 * Turns the object to face Target once on Awake, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LookAtTarget : MonoBehaviour
{
    public Transform Target;

    private void Awake()
    {
        gameObject.transform.LookAt(Target);
    }
}
