// Stand-in for the Unity engine: the log, printed to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }

        public static void LogWarning(object message) { Log("[Warning] " + message); }

        public static void LogError(object message) { Log("[Error] " + message); }
    }
}
