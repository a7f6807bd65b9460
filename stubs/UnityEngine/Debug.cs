// Stand-in for the Unity engine: the log, written to the console (standard error, so that standard output stays the host's).
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Debug
    {
        static void Write(LogType type, string text, string stackTrace)
        {
            string prefix = type == LogType.Log ? "" : type + ": ";
            Console.Error.WriteLine(prefix + text);
            Application.RaiseLog(text, stackTrace, type);
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message == null ? "Null" : message.ToString(), "");
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message == null ? "Null" : message.ToString(), "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message == null ? "Null" : message.ToString(), "");
        }

        public static void LogException(Exception exception)
        {
            // Unity logs the exception as it is given; this stub first unwraps
            // TargetInvocationException layers to the innermost cause.
            while (exception is System.Reflection.TargetInvocationException && exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace, exception.StackTrace ?? "");
        }

        /// <summary>Draws nothing: there is no rendering.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }
}
