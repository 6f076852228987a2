// The maker's library (MTProtocol): CDebug, the game's log calls passed on to UnityEngine.Debug.
using UnityEngine;

namespace MTProtocol
{
    public class CDebug
    {
        public static void Log(object message)
        {
            Debug.Log(message);
        }

        public static void LogError(object message)
        {
            Debug.LogError(message);
        }
    }
}
