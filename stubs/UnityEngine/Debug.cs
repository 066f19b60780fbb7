// Stand-in for Unity's UnityEngine.Debug: log lines go to stderr (stdout belongs to the Player).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write("", message);
        public static void LogError(object message) => Write("Error: ", message);

        static void Write(string level, object message) => Console.Error.WriteLine(level + (message ?? "Null"));
    }
}
