/*
 * Trap behaviour on an object that others arrive on. An arriving object that can break the owner
 * breaks it and plays a lowered effect. Otherwise a dynamic arrival without an "IgnoreTrap"
 * component triggers the trap, unless it is already running. Starting the trap queues a new
 * BuffTrap component onto the arriving object and plays an effect, with a sound on success.
 */
using RB;
using UnityEngine;

namespace RB
{
    public class COnTrap : CActive
    {
        public COnTrap() { }

        public override void Reset()
        {
        }

        public override void OnMessage(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    {
                        if (Owner.CanBreakBy(obj))
                        {
                            Owner.Break(obj);
                            var effect = GetEffect(1, Owner.Transform);
                            // Lowers the break effect half a unit below the owner's transform.
                            effect.transform.localPosition -= Vector3.up * 0.5f;
                            effect.Play();
                        }
                        else if (obj.GetObjectType() == RabbitObjectType.Dynamic
                            && obj.HasComponent("IgnoreTrap") == false
                            && State != ComponentState.Started)
                        {
                            // Caller must be set before Start, because StartInternal queues the
                            // buff onto it.
                            Caller = obj;
                            if (Start())
                            {
                                Persistent.SoundMgr.Play3D("FX_Trap", Owner.Transform.position);
                            }
                        }
                    }
                    break;
            }
        }

        protected override void InitInternal()
        {
            DataClass.ComponentData data = GameMgr.DataMgr.ComponentDataMgr.GetData(this.Key);
            // RunTime comes from the component data for this key, converted from per-mil.
            RunTime = BRIVETIXUtil.PerMil(data.RunTime);
            ElapsedTime = 0;
        }

        protected override bool StartInternal()
        {
            ElapsedTime = 0;

            CBuffTrap component = new CBuffTrap();
            component.SetKey("BuffTrap");

            // The buff goes through the caller's component queue with an Add command rather than
            // being attached directly.
            Caller.EnqueueComponent(new Common.QueueData<RabbitComponent>
            {
                Command = Common.Command.Add,
                Data = component
            });

            PlayEffect(0, Owner.Transform);
            return true;
        }
    }
}
