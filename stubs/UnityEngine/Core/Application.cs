// Stand-in for UnityEngine's Application, RuntimePlatform, Time and Debug (Unity engine is not on this machine).
// Time advances only through EngineLoop.Frame; Debug writes to the console only when GAME_LOG=1.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        // Set by Quit(): the host reads it to know that the game asked to close.
        public static bool quitRequested;

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Path.GetTempPath(), "motorbike-game-data");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static bool isPlaying => true;

        // The game runs as a player on the device, never inside the editor.
        public static bool isEditor => false;

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() => quitRequested = true;
    }

    public static class Time
    {
        internal static int s_frameCount;
        internal static double s_time;
        internal static double s_realtime;
        internal static float s_deltaTime;
        internal static float s_unscaledDeltaTime;

        public static float deltaTime => s_deltaTime;

        public static float unscaledDeltaTime => s_unscaledDeltaTime;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float time => (float)s_time;

        public static float timeScale { get; set; } = 1f;

        // Simulated: the sum of the frames' unscaled steps.
        public static float realtimeSinceStartup => (float)s_realtime;

        public static int frameCount => s_frameCount;

        internal static void ResetAll()
        {
            s_frameCount = 0;
            s_time = 0;
            s_realtime = 0;
            s_deltaTime = 0f;
            s_unscaledDeltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        internal static bool Enabled => Environment.GetEnvironmentVariable("GAME_LOG") == "1";

        public static void Log(object message)
        {
            if (Enabled)
            {
                Console.WriteLine(message);
            }
        }

        public static void LogWarning(object message)
        {
            if (Enabled)
            {
                Console.WriteLine("Warning: " + message);
            }
        }

        public static void LogError(object message)
        {
            if (Enabled)
            {
                Console.WriteLine("Error: " + message);
            }
        }
    }
}
