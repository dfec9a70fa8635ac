/*
 * Applies a mushroom buff to any dynamic object that arrives, then always goes to sleep, so it
 * acts once. Arrivals that are not dynamic change nothing.
 */
using UnityEngine;

namespace RB
{
    /// <summary>
    /// 버섯.
    /// 
    /// 마법버섯.
    /// </summary>
    public sealed class Mushroom : StaticObject
    {
        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    {
                        if (obj.GetObjectType() == RabbitObjectType.Dynamic)
                        {
                            if (obj.HasComponent("IgnoreMushroom"))
                            {
                                ReserveSleep();
                                return;
                            }

                            // The buff is queued as an Add command only when StartComponent
                            // returns false, and ReserveSleep follows either way. An object with
                            // IgnoreMushroom only puts the mushroom to sleep, with no sound or
                            // effect.
                            if (!obj.StartComponent("BuffMushroom"))
                            {
                                var buff = new CBuffMushroom { Caller = this };
                                buff.SetKey("BuffMushroom");

                                obj.EnqueueComponent(new Common.QueueData<RabbitComponent> { Command = Common.Command.Add, Data = buff });
                            }

                            ReserveSleep();

                            PlaySound(0);
                            PlayEffect(0, TargetTile.Transform);
                        }

                        break;
                    }
            }
        }
    }
}
