// Stand-in for UnityEngine's Debug: prints through Headless.Log; errors also go to Headless.Errors.
using System;
using System.Reflection;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Headless.Log(Format(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Headless.Log("[warning] " + Format(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }

        public static void LogError(object message)
        {
            string text = Format(message);
            Headless.Errors.Add(text);
            Headless.Log("[error] " + text);
        }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            while (exception is TargetInvocationException && exception.InnerException != null)
                exception = exception.InnerException;
            string text = exception == null ? "Null" : exception.ToString();
            Headless.Errors.Add(text);
            Headless.Log("[exception] " + text);
        }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        static string Format(object message)
        {
            if (message == null) return "Null";
            return message.ToString();
        }
    }
}
