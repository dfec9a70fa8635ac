namespace Common
{
    /// <summary>
    /// The real-time connection layer. The game opens no real-time connection, so there is nothing to
    /// close when the app ends.
    /// </summary>
    public class NetworkMgr
    {
        public void Terminate()
        {
        }
    }
}
