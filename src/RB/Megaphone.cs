/*
 * Grants a megaphone buff to a player who arrives on this object. An arrival carrying
 * IgnoreMegaphone only puts the object to sleep. A player whose buff already starts also puts it
 * to sleep. A first arrival gets a new buff queued, and the object stays awake.
 */
using UnityEngine;

namespace RB
{
    /// <summary>
    /// 확성기.
    /// 
    /// 확성기 위에 올라가면 버프 부여.
    /// </summary>
    public sealed class Megaphone : StaticObject
    {
        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    {
                        if (obj.HasComponent("IgnoreMegaphone"))
                        {
                            ReserveSleep();
                            return;
                        }

                        // 당근토끼만 추가.
                        if (obj.HasFlag(StateFlag.Player))
                        {
                            // When StartComponent returns false, a fresh buff keyed BuffMegaphone
                            // is built with this object as its caller and queued as an Add
                            // command. The sound and effect play in both branches.
                            if (!obj.StartComponent("BuffMegaphone"))
                            {
                                var buff = new CBuffMegaphone { Caller = this };
                                buff.SetKey("BuffMegaphone");

                                obj.EnqueueComponent(new Common.QueueData<RabbitComponent> { Command = Common.Command.Add, Data = buff });
                            }
                            else
                            {
                                ReserveSleep();
                            }

                            // 여러개의 Miss hit가 발생하지 않도록 무시 처리.
                            AddFlag(StateFlag.CheckIgnore);

                            PlaySound(0);
                            PlayEffect(0, TargetTile.Transform);
                        }

                        break;
                    }
            }
        }
    }
}
