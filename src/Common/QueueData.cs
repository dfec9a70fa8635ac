namespace Common
{
    /// <summary>
    /// What a queued entry asks for: adding its data or removing it.
    /// </summary>
    public enum Command
    {
        Add,
        Remove
    }

    /// <summary>
    /// One queued change, applied later by its owner (components of an object, objects of a manager).
    /// </summary>
    public class QueueData<T>
    {
        public Command Command;
        public T Data;
    }
}
