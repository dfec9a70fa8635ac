/*
 * Base class for an owner's AI behaviours, which the behaviour controller switches between.
 * Initialisation looks up the owner's "BehaviourController" and "Move" components and then calls
 * InitSub, so subclasses set up with both already assigned. Start runs last. Fire is a behaviour's
 * attempt to take over, and CanChangeState lets the active behaviour refuse any switch.
 */
using UnityEngine;

namespace RB
{
    public abstract class CBehaviour : RabbitComponent
    {
        public CMovement MoveComponent;
        protected CBehaviourController Controller;

        protected CBehaviour() { }

        protected override void InitInternal()
        {
            if (Owner == null)
            {
                return;
            }

            Controller = Owner.GetComponent<CBehaviourController>("BehaviourController");
            if (Controller == null)
            {
            }
            MoveComponent = Owner.GetComponent<CMovement>("Move");
            if (MoveComponent == null)
            {
            }
            InitSub();
            Start();
        }

        protected virtual void InitSub() { }

        public abstract bool Fire(RabbitObject obj);

        /// <summary>
        /// The controller's FireComponent calls this on the current behaviour. It returns false
        /// while the owner stays, is trapped, is force-moving, is dead or is rushing, and no other
        /// behaviour can be fired during that time.
        /// </summary>
        public virtual bool CanChangeState()
        {
            if (Owner.IsMoveState(MoveState.Stay))
            {
                return false;
            }
            if (Owner.IsMoveState(MoveState.Trapped))
            {
                return false;
            }
            if (Owner.HasFlag(StateFlag.ForceMoving))
            {
                return false;
            }
            if (Owner.HasFlag(StateFlag.Dead))
            {
                return false;
            }
            if (Owner.HasFlag(StateFlag.Rushing))
            {
                return false;
            }
            return true;
        }
    }
}
