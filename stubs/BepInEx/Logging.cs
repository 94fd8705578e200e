// Stand-in for BepInEx's logging: a named log source whose lines go to the console.
using System;

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        private readonly string source;

        internal ManualLogSource(string source)
        {
            this.source = source;
        }

        public void LogWarning(object data) => Write("warning", data);
        public void LogInfo(object data) => Write("info", data);
        public void LogDebug(object data) => Write("debug", data);

        private void Write(string level, object data) => Console.WriteLine($"{source} {level}: {data}");
    }
}
