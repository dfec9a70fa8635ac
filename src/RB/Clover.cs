/*
 * A pickup that any dynamic object can collect. It grants or restarts the BuffClover component and
 * then sleeps with its sound and effect on the target tile.
 */
using Common;

namespace RB
{
    public sealed class Clover : StaticObject
    {
        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    if (obj.GetObjectType() == RabbitObjectType.Dynamic)
                    {
                        // If starting an existing BuffClover fails, a new one is built with this
                        // clover as its caller. It is then queued with Command.Add through the
                        // object's component queue rather than attached at once.
                        if (!obj.StartComponent(ComponentState.BuffClover.ToString()))
                        {
                            var buff = new CBuffClover()
                            {
                                Caller = this
                            };
                            buff.SetKey(ComponentState.BuffClover.ToString());
                            obj.EnqueueComponent(new QueueData<RabbitComponent> { Command = Command.Add, Data = buff });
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
