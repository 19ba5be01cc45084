// Stand-in for UnityEngine.Debug: every line goes to Application.logMessageReceived, as in the Unity player.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // The stack trace passed on is always empty here; Unity by default supplies the
            // calling script's trace.
            Application.Log(message?.ToString() ?? "Null", string.Empty, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Application.Log(message?.ToString() ?? "Null", string.Empty, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Application.Log(message?.ToString() ?? "Null", string.Empty, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception);
        }
    }
}
