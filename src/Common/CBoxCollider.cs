/*
 * Adds a BoxCollider and a Rigidbody; unlike the base Init, the collider stays enabled and the
 * body non-kinematic.
 */
using DataClass;
using UnityEngine;

namespace Common
{
    public class CBoxCollider : CColliderBase
    {
        public override void Init()
        {
            Collider = Owner.GameObject.AddComponent<BoxCollider>();
            Collider.isTrigger = false;
            
            Rigidbody = Owner.GameObject.AddComponent<Rigidbody>();
        }
    }
}
