/*
 * An active component that starts itself as soon as it is initialised and, when stopped, only
 * marks itself Dead.
 */
namespace RB
{
    public class CBuff : CActive
    {
        public CBuff() { }

        protected override void InitInternal()
        {
            base.InitInternal();
            Start();
        }

        protected override bool StopInternal()
        {
            State = ComponentState.Dead;
            return true;
        }
    }
}
