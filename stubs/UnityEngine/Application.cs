// Stand-in for the Unity engine's Application (UnityEngine); a plain replacement so the game's scripts run.
using System;
using System.IO;

namespace UnityEngine
{
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        // PERSISTENT_DATA_PATH, else ~/.penguin-game; created if missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".penguin-game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() { Engine.Quit(); }
    }
}
