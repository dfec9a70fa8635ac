/*
 * A coin that only a player's dynamic object can collect. Collecting it adds gold to the scene and
 * makes the coin sleep with its sound and effect. When the coin dies, its floating animator
 * switches to FloatingStop.
 */
using Common;
using UnityEngine;

namespace RB
{
    public sealed class Gold : StaticObject
    {
        [Header("Gold")]
        public Animator Floating;

        protected override void DieSub()
        {
            base.DieSub();
            Floating.Play("FloatingStop");
        }

        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    if (obj.GetObjectType() == RabbitObjectType.Dynamic)
                    {
                        if (obj.HasFlag(StateFlag.Player))
                        {
                            Mediator.RabbitScene.AddGold();
                            ReserveSleep();
                            PlaySound(0);
                            PlayEffect(0, TargetTile.Transform);
                        }
                    }
                    break;
            }
        }
    }
}
