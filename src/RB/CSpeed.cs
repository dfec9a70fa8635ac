/*
 * Speed modifier. Starting it multiplies the owner's current speed by the per-mil factor in the
 * first data option and shows an effect. Stopping it divides by the same factor and returns the
 * effect, so a start and stop pair restores the speed.
 */
using RB;

namespace RB
{
    public class CSpeed : CActive
    {
        private Effect _effect;

        public CSpeed() { }

        protected override bool StartInternal()
        {
            DataClass.ComponentData data = GameMgr.DataMgr.ComponentDataMgr.GetData(this.Key);
            Owner.MultipleCurrentSpeed(BRIVETIXUtil.PerMil(data.Options[0]));

            // The effect plays only when none is held, so a repeated start does not stack effects.
            if (_effect == null)
            {
                _effect = PlayEffect(0, Owner.Transform);
            }

            return true;
        }

        protected override bool StopInternal()
        {
            DataClass.ComponentData data = GameMgr.DataMgr.ComponentDataMgr.GetData(this.Key);
            Owner.DivideCurrentSpeed(BRIVETIXUtil.PerMil(data.Options[0]));

            if (_effect)
            {
                _effect.Return();
                _effect = null;
            }

            return true;
        }
    }
}
