/*
 * Physics part that stays inert until started: Init adds a disabled box collider and a kinematic
 * Rigidbody, Start enables both, and Stop returns to that state through Reset. ColliderMessage
 * names the messages BaseObject dispatches for contacts.
 */
using DataClass;
using UnityEngine;

namespace Common
{
    public class ColliderMessage
    {
        public const string TriggerEnter = "TriggerEnter";
        public const string TriggerExit = "TriggerExit";
        public const string Collide = "Collide";
    }

    [ClassFactoryAttribute(typeof(BaseComponent<string, BaseObject>))]
    public class CColliderBase : BaseComponent<string, BaseObject>
    {
        public Collider Collider;
        public Rigidbody Rigidbody;

        /// <summary>
        /// Owner must already be set, as BaseObject.AddComponent does before Init.
        /// </summary>
        public override void Init()
        {
            Collider = Owner.GameObject.AddComponent<BoxCollider>();
            Collider.isTrigger = false;
            Collider.enabled = false;
            
            Rigidbody = Owner.GameObject.AddComponent<Rigidbody>();
            Rigidbody.isKinematic = true;
        }

        public override void Reset()
        {
            Collider.enabled = false;
            Rigidbody.isKinematic = true;
            // Velocities are zeroed so a restarted body does not resume its old motion.
            Rigidbody.velocity = new Vector3(0, 0, 0);
            Rigidbody.angularVelocity = new Vector3(0,0,0);
        }

        protected override bool StartInternal()
        {
            Collider.enabled = true;
            Rigidbody.isKinematic = false;
            
            return true;
        }

        protected override bool StopInternal()
        {
            Reset();
            
            return true;
        }
    }
}
