/*
 * A rideable box that breaks when an object allowed by CanBreakBy arrives on it. Stop messages are
 * passed on to its InvisibleTile.
 */
using Common;
using UnityEngine;

namespace RB
{
    public sealed class Box : RideableObject
    {
        /// <summary>
        /// A player or a rushing object can break the box only if it also carries the CanBreakBox
        /// component.
        /// </summary>
        public override bool CanBreakBy(RabbitObject target)
        {
            if (target.HasFlag(StateFlag.Player) && target.HasComponent(ComponentState.CanBreakBox.ToString()))
            {
                return true;
            }

            if (target.HasFlag(StateFlag.Rushing) && target.HasComponent(ComponentState.CanBreakBox.ToString()))
            {
                return true;
            }

            return false;
        }

        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnStop":
                    InvisibleTile.DispatchMessage(message, obj);
                    break;
                case "OnArrive":
                    // For objects that cannot break the box, the return skips the sleep, the sound
                    // and the effect.
                    if (!CanBreakBy(obj))
                    {
                        return;
                    }

                    // The box is scheduled to sleep rather than removed at once. Its first sound
                    // and first effect then play under the parent transform.
                    ReserveSleep();
                    PlaySound(0);
                    PlayEffect(0, Transform.parent);
                    break;
            }
        }
    }
}
