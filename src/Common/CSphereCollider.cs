/*
 * Adds a non-trigger SphereCollider and a Rigidbody to the owner's game object when Init runs,
 * storing them in the inherited Collider and Rigidbody fields.
 */
using UnityEngine;

namespace Common
{
    public class CSphereCollider : CColliderBase
    {
        #region Function
        public CSphereCollider()
        {
        }

        public override void Init()
        {
            Collider = Owner.GameObject.AddComponent<SphereCollider>();
            Collider.isTrigger = false;
            Rigidbody = Owner.GameObject.AddComponent<Rigidbody>();
        }

        #endregion
    }
}
