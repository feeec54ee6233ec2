// Stand-in for UnityEngine's Debug: prints through Headless.Log; errors also go to Headless.Errors.
using System;
using System.Reflection;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Headless.Log(Format(message)); }
        public static void LogWarning(object message) { Headless.Log("[warning] " + Format(message)); }

        public static void LogError(object message)
        {
            string text = Format(message);
            Headless.Errors.Add(text);
            Headless.Log("[error] " + text);
        }

        public static void LogException(Exception exception)
        {
            // Unwraps reflection wrappers here; Unity's LogException logs the exception as passed.
            while (exception is TargetInvocationException && exception.InnerException != null)
                exception = exception.InnerException;
            string text = exception == null ? "Null" : exception.ToString();
            Headless.Errors.Add(text);
            Headless.Log("[exception] " + text);
        }

        static string Format(object message)
        {
            if (message == null) return "Null";
            return message.ToString();
        }
    }
}
