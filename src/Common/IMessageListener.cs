namespace Common
{
    /// <summary>
    /// Receives the messages a MessageMgr dispatches: the message name and its payload.
    /// </summary>
    public interface IMessageListener<T>
    {
        void OnMessage(string message, T obj);
    }
}
