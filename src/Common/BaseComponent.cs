/*
 * Base for keyed behaviour parts owned by an object: state starts at None, Start moves it to
 * Started and Stop to Stopped, and subclasses hook in through StartInternal and StopInternal.
 * BaseObject updates only Started parts.
 */
namespace Common
{
    public abstract class BaseComponent<TComponentKey, TObject> : IMessageListener<TObject>
    {
        protected TComponentKey Key;
        protected TObject Owner;

        protected ComponentState State;

        public enum ComponentState
        {
            None,
            Init,
            Started,
            Stopped,
            Dead
        }

        protected BaseComponent()
        { }

        public TComponentKey GetKey() { return Key; }
        public void SetKey(TComponentKey key) { Key = key; }

        public bool IsState(ComponentState state) { return State == state; }

        public void SetOwner(TObject owner) { Owner = owner; }
        public virtual TObject GetOwner() { return Owner; }

        public virtual void Init() { }
        public virtual void Terminate() { }

        public virtual void ManagedUpdate() { }
        public virtual void OnMessage(string message, TObject obj) { }

        public virtual void Reset() { }

        public bool Start()
        {
            // Starting twice returns true without calling StartInternal. State is set first, so a
            // part whose StartInternal returns false, the default, still counts as Started and is
            // updated.
            if (State == ComponentState.Started) return true;

            State = ComponentState.Started;
            return StartInternal();
        }

        public bool Stop()
        {
            // Stopping a part that is not Started returns false and leaves its state.
            if (State != ComponentState.Started) return false;

            State = ComponentState.Stopped;
            return StopInternal();
        }

        protected virtual bool StartInternal() { return false; }
        protected virtual bool StopInternal() { return false; }
    }
}
