/*
 * Bomb that ignites at its own position in two cases: when an object able to break it arrives, or
 * unconditionally on SwitchOn, which a Switch sends to the object it is linked to.
 */
namespace RB
{
    /// <summary>
    /// 리모트 폭탄.
    /// 
    /// 누군가 밟으면 터짐.(스위치 필요)
    /// </summary>
    public class RemoteBomb : Bomb
    {
        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    {
                        if (!CanBreakBy(obj))
                        {
                            return;
                        }

                        Ignition(Transform.position);
                        break;
                    }
                case "SwitchOn":
                    {
                        Ignition(Transform.position);
                        break;
                    }
            }
        }
    }
}
