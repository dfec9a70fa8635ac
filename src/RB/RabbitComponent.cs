/*
 * Base for components attached to RabbitObjects, plus a factory that picks a subclass by key. Init
 * sets the key and copies Type and SubType from ComponentDataMgr when data exists, falling back to
 * Misc. It then marks the state Init and calls the InitInternal hook. The effect and sound helpers
 * look up the same key's data and select entries by index.
 */
using Common;
using DataClass;
using MiniJSON;
using UnityEngine;

namespace RB
{
    [ClassFactory(typeof(RabbitComponent))]
    public class RabbitComponent : BaseComponent<string, RabbitObject>
    {
        public RabbitObject Caller;

        public ComponentType Type;
        public ComponentSubType SubType;

        public RabbitComponent()
        {
        }

        public void Init(string key)
        {
            Key = key;
            if (GameMgr.DataMgr.ComponentDataMgr.IsExist(key))
            {
                ComponentData cData = GameMgr.DataMgr.ComponentDataMgr.GetData(key);
                Type = cData.Type;
                SubType = cData.SubType;
            }
            else
            {
                // SubType is not assigned on this path.
                Type = ComponentType.Misc;
            }

            State = ComponentState.Init;
            // InitInternal runs last, so subclasses can rely on Key, Type and State being set.
            InitInternal();
        }

        protected virtual void InitInternal()
        {
        }

        public override void Terminate()
        {
            // A started component is stopped before Owner is cleared, so Stop still sees its
            // owner.
            if (State == ComponentState.Started)
            {
                Stop();
            }

            Owner = null;
        }

        protected Effect GetEffect(int index, Transform parent)
        {
            var data = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);

            // A null EffectKeys array, an index past its end, or a failed lookup yields null.
            // SetParent with false keeps the effect's local transform values under the new parent.
            if (data.EffectKeys != null && index < data.EffectKeys.Length)
            {
                var effect = EffectMgr.GetEffect(data.EffectKeys[index]);

                if (effect)
                {
                    effect.transform.SetParent(parent, false);

                    return effect;
                }
            }

            return null;
        }

        protected Effect PlayEffect(int index, Transform parent)
        {
            var effect = GetEffect(index, parent);

            if (effect)
            {
                effect.Play();

                return effect;
            }

            return null;
        }

        protected void PlaySound(int index)
        {
            var data = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);

            // Out-of-range indexes play nothing. The sound is placed at the owner's position, so
            // Owner must be set.
            if (data.SoundKeys != null && index < data.SoundKeys.Length)
            {
                Persistent.SoundMgr.Play3D(data.SoundKeys[index], Owner.Transform.position);
            }
        }

        public static RabbitComponent Create(string key)
        {
            RabbitComponent component = null;

            // Named keys map to fixed subclasses, e.g. RapidOnPig and RapidDirection both build a
            // CSpeed. Any other key is resolved by its data Type.
            switch (key)
            {
                case "Collision":
                    component = new CCollision();
                    break;

                case "RapidOnCarrot":
                case "RapidOnChipmunk":
                case "RapidOnPig":
                case "RapidDirection":
                    component = new CSpeed();

                    break;

                case "RapidOnGrass":
                case "RapidOnDirt":
                    component = new CSpeedOnTile();
                    break;

                case "OnTrap":
                    component = new COnTrap();
                    break;

                default:
                    // Passive and unlisted types both get a plain RabbitComponent; only Active and
                    // Buff get subclasses.
                    switch (GameMgr.DataMgr.ComponentDataMgr.GetData(key).Type)
                    {
                        case ComponentType.Passive:
                            component = new RabbitComponent();
                            break;

                        case ComponentType.Active:
                            component = new CActive();
                            break;

                        case ComponentType.Buff:
                            component = new CBuff();
                            break;

                        default:
                            component = new RabbitComponent();
                            break;
                    }

                    break;
            }

            // Create does not call Init, so Key and Type stay unset until Init runs.
            return component;
        }
    }
}
