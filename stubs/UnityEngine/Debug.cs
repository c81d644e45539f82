// Stand-in for Unity 4's UnityEngine.Debug: one printed line per call, also kept in Player.Log.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Write(message == null ? "Null" : message.ToString());
        }

        /// <summary>
        /// Context is ignored; Unity uses it to highlight the object in the editor.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            Engine.Write("Warning: " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Engine.Write("Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }
    }
}
