/*
 * The client log that ToolsFunctions writes to; each kind of line goes to UnityEngine.Debug.
 */
using ClientCore;
using UnityEngine;

namespace LogUtil
{
    public class LogManager : TSingleton<LogManager>
    {
        private LogManager()
        {
        }

        public void LogError(string msg)
        {
            Debug.LogError(msg);
        }

        public void LogException(string msg)
        {
            Debug.LogError(msg);
        }

        public void LogRecord(string msg)
        {
            Debug.Log(msg);
        }

        public void LogWarning(string msg)
        {
            Debug.LogWarning(msg);
        }
    }
}
