/*
 * Kills objects that arrive on the lava unless they have the CanNotBurn flag or carry the
 * IgnoreLava component. Objects with CanExplode are exploded instead of burned. Every object that
 * passes those checks triggers the sound and an effect.
 */
using Common;
using UnityEngine;

namespace RB
{
    public sealed class Lava : StaticObject
    {
        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    if (obj.HasFlag(StateFlag.CanNotBurn))
                    {
                        return;
                    }

                    if (obj.HasComponent(ComponentState.IgnoreLava.ToString()))
                    {
                        return;
                    }

                    if (obj.HasFlag(StateFlag.CanExplode))
                    {
                        obj.Explode(Transform.position);
                    }
                    else
                    {
                        Burn(obj);
                    }
                    PlaySound(0);

                    var effect = GetEffect(0, obj.Transform);
                    // The effect takes the scale of the object it lands on, so it matches that
                    // object's size.
                    effect.transform.localScale = obj.Transform.localScale;
                    effect.Play();
                    break;
            }
        }

        private void Burn(RabbitObject obj)
        {
            // An object already burning is not killed a second time.
            if (obj.HasFlag(StateFlag.Burning))
            {
                return;
            }

            if (obj.HasFlag(StateFlag.CanNotBurn))
            {
                return;
            }

            obj.AddFlag(StateFlag.Burning);
            obj.Die();

            // Objects that burn out are scheduled to sleep. Others get torque from the lava's
            // position along their last direction and sleep after 5 seconds.
            if (obj.HasFlag(StateFlag.CanBurnOut))
            {
                obj.ReserveSleep();
            }
            else
            {
                obj.AddTorque(Transform.position, obj.GetLastDirection());
                obj.SmartSleep(5f);
            }
        }
    }
}
