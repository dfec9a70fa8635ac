/*
 * Rideable tree that hides whatever stands on it: OnArrive adds the Hiding flag and OnLeave
 * removes it.
 */
using UnityEngine;

namespace RB
{
    /// <summary>
    /// 나무.
    /// 
    /// 올라탈 수 있는 객체만 올라가며, 올라간 객체는 숨김 상태가 된다.
    /// </summary>
    public sealed class Tree : RideableObject
    {
        /// <summary>
        /// Overrides the hook that RideableObject wires into its InvisibleTile, so only objects
        /// with CanClimbTree can be placed on the tree.
        /// </summary>
        public override bool CanPlaceTo(RabbitObject obj)
        {
            return obj.HasComponent("CanClimbTree");
        }

        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    {
                        obj.AddFlag(StateFlag.Hiding);
                        PlaySound(0);
                        break;
                    }
                case "OnLeave":
                    {
                        obj.RemoveFlag(StateFlag.Hiding);
                        break;
                    }
            }
        }
    }
}
