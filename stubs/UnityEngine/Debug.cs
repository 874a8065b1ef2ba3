// Stand-in for the Unity engine's Debug (UnityEngine): each message is one line on standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(Str(message)); }
        /// <summary>
        /// The context is ignored here, while in Unity it ties the message to that object in the
        /// editor's Console.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Str(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + Str(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Console.Out.WriteLine("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        static string Str(object message) { return message == null ? "Null" : message.ToString(); }
    }
}
