/*
 * Gives a slime buff to dynamic objects that arrive. It sleeps when the arriving object has
 * IgnoreSlime or when StartComponent returns true. Otherwise it stays awake after queueing a new
 * BuffSlime. It plays a sound but no effect.
 */
namespace RB
{
    /// <summary>
    /// 슬라임.
    /// 
    /// 위에 올라서면 재시작 버튼 이외 컨트롤 불가.
    /// </summary>
    public sealed class Slime : StaticObject
    {
        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    {
                        if (obj.GetObjectType() == RabbitObjectType.Dynamic)
                        {
                            if (obj.HasComponent("IgnoreSlime"))
                            {
                                ReserveSleep();
                                return;
                            }

                            // StartComponent returning false is the only case in which a new
                            // CBuffSlime, with this object as its caller, is queued as an Add
                            // command.
                            if (!obj.StartComponent("BuffSlime"))
                            {
                                var buff = new CBuffSlime { Caller = this };
                                buff.SetKey("BuffSlime");

                                obj.EnqueueComponent(new Common.QueueData<RabbitComponent> { Command = Common.Command.Add, Data = buff });
                            }
                            else
                            {
                                ReserveSleep();
                            }

                            // 여러개의 Miss hit가 발생하지 않도록 무시 처리.
                            AddFlag(StateFlag.CheckIgnore);

                            PlaySound(0);
                        }

                        break;
                    }
            }
        }
    }
}
