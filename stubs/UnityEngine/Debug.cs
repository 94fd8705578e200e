// Stand-in for UnityEngine (Unity engine): Debug — the log goes to the console (warnings and errors
// to the error stream), prefixed by its kind, and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write(Text(message), "", LogType.Log);
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write(Text(message), "", LogType.Warning);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Write(Text(message), "", LogType.Error);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        public static void LogException(Exception exception, Object context) => LogException(exception);

        private static string Text(object message) => message == null ? "Null" : message.ToString();

        private static void Write(string condition, string stackTrace, LogType type)
        {
            switch (type)
            {
                case LogType.Log: Console.WriteLine(condition); break;
                case LogType.Warning: Console.Error.WriteLine("[Warning] " + condition); break;
                case LogType.Error: Console.Error.WriteLine("[Error] " + condition); break;
                default: Console.Error.WriteLine("[Exception] " + condition + Environment.NewLine + stackTrace); break;
            }
            Application.Report(condition, stackTrace, type);
        }
    }
}
