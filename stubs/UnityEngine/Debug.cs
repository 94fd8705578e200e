// Stand-in for UnityEngine (Unity engine): Debug — the log goes to the console (warnings, errors and
// exceptions to the error stream, prefixed by their kind).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Error.WriteLine("[Warning] " + Text(message));
        public static void LogError(object message) => Console.Error.WriteLine("[Error] " + Text(message));
        public static void LogException(Exception exception) => Console.Error.WriteLine("[Exception] " + exception);

        private static string Text(object message) => message == null ? "Null" : message.ToString();
    }
}
