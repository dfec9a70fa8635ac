/*
 * Hides objects while they stand in the brush: arriving adds the Hiding flag and plays a sound,
 * and leaving removes the flag.
 */
using Common;

namespace RB
{
    public sealed class Brush : StaticObject
    {
        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    obj.AddFlag(StateFlag.Hiding);
                    PlaySound(0);
                    break;
                case "OnLeave":
                    obj.RemoveFlag(StateFlag.Hiding);
                    break;
            }
        }
    }
}
