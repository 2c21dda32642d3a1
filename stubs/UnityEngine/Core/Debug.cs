// Stand-in for Unity's Debug: writes the log to the console ("[warn] ", "[error] " before warnings and errors).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("[warn] " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[error] " + message);
        }

        public static void LogException(Exception exception)
        {
            LogError(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
        }
    }
}
