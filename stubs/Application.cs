// Stand-in for Unity's UnityEngine.Application and UnityEngine.Debug (log lines go to Console.Out).
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Set by Engine.Reset.</summary>
        public static string persistentDataPath { get; internal set; } = ".";

        /// <summary>Asks the host to stop (Engine.QuitRequested).</summary>
        public static void Quit()
        {
            // Unity's player shuts down on Quit; this stub only sets the flag and returns, so the
            // game keeps running.
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(Format(message));
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + Format(message));
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + Format(message));
        }

        static string Format(object message)
        {
            return message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture);
        }
    }
}
