/*
 * Log helpers that forward to UnityEngine.Debug. UIController uses Debug through the alias
 * `using Debug = ClientCore.LoggerHelper;`, AdCallback uses Info.
 */
namespace ClientCore
{
    public class LoggerHelper
    {
        public static void Debug(string msg)
        {
            UnityEngine.Debug.Log(msg);
        }

        /// <param name="show">whether the message is shown; false keeps it silent</param>
        public static void Info(string msg, bool show)
        {
            if (show)
            {
                UnityEngine.Debug.Log(msg);
            }
        }
    }
}
