// Stand-in for the Unity engine: Debug. Messages go to Console.Error and to the MessageLogged event.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        // Hook for the host: each message with its kind. Console output can be turned off.
        public static event Action<LogType, string> MessageLogged;
        public static bool WriteToConsole = true;

        /// <summary>
        /// Always false here; Unity gives true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        private static void Write(LogType type, string message)
        {
            if (WriteToConsole) Console.Error.WriteLine("[" + type + "] " + message);
            var handler = MessageLogged;
            if (handler != null) handler(type, message);
        }

        private static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(LogType.Log, Text(message)); }
        /// <summary>
        /// Context is dropped; Unity uses it to select the object in the Editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, Text(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, Text(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.ToString()); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
    }
}
