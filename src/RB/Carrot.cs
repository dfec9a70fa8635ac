/*
 * A pickup that only players can collect. On arrival it tells the scene a carrot was eaten and
 * broadcasts EatCarrot to the world. If the player has the RapidOnCarrot component, that component
 * is started. The carrot then sleeps and plays its sound and effect.
 */
using Common;

namespace RB
{
    public sealed class Carrot : StaticObject
    {
        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    if (obj.HasFlag(StateFlag.Player))
                    {
                        Mediator.RabbitScene.EatCarrot();
                        GameWorld.DispatchMessage("EatCarrot", obj);

                        // The component is only started, never added, so a player that lacks it is
                        // not affected.
                        if (obj.HasComponent(ComponentState.RapidOnCarrot.ToString()))
                        {
                            obj.StartComponent(ComponentState.RapidOnCarrot.ToString());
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
