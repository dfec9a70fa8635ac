using UnityEngine;

namespace Common
{
    /// <summary>
    /// Trace output of the asset-bundle updater, written to the Unity log.
    /// </summary>
    public static class Log
    {
        public static void TraceWarning(string message)
        {
            Debug.LogWarning(message);
        }

        public static void TraceDebug(string message)
        {
            Debug.Log(message);
        }
    }
}
