/*
 * Wraps a single shared MessageMgr with object payloads, so any code can add or remove listeners
 * and broadcast named messages through static calls without holding a manager instance.
 */
namespace Common
{
    /// <summary>
    /// App-wide messages (such as "ChangeLanguage") sent to every registered listener.
    /// </summary>
    public static class SystemEventMgr
    {
        /// <summary>
        /// Static readonly, so every caller shares this one listener table.
        /// </summary>
        private static readonly MessageMgr<object> _messageMgr = new MessageMgr<object>();

        public static void AddListener(string message, IMessageListener<object> listener)
        {
            _messageMgr.AddListener(message, listener);
        }

        public static void RemoveListener(string message, IMessageListener<object> listener)
        {
            _messageMgr.RemoveListener(message, listener);
        }

        public static void DispatchMessage(string message, object obj)
        {
            _messageMgr.DispatchMessage(message, obj);
        }
    }
}
