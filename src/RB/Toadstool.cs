/*
 * Applies a toadstool buff to any dynamic object that arrives, plays a sound and an effect at its
 * target tile, and always goes to sleep afterward. Arrivals that are not dynamic change nothing.
 */
namespace RB
{
    /// <summary>
    /// 독버섯. (CBuffToadstool작동)
    /// </summary>
    public sealed class Toadstool : StaticObject
    {
        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    {
                        if (obj.GetObjectType() == RabbitObjectType.Dynamic)
                        {
                            // An object with IgnoreToadstool only puts the toadstool to sleep,
                            // with no buff, sound or effect.
                            if (obj.HasComponent("IgnoreToadstool"))
                            {
                                ReserveSleep();
                                return;
                            }

                            // The Add command is queued only when StartComponent returns false.
                            if (!obj.StartComponent("BuffToadstool"))
                            {
                                var buff = new CBuffToadstool { Caller = this };
                                buff.SetKey("BuffToadstool");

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
