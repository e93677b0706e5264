// Stands in for Unity's device-facing statics: Application, Screen, Time, Input, SystemInfo, Debug and their enums.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Application
    {
        public static string persistentDataPath => Engine.DataPath;
        public static string streamingAssetsPath => Engine.StreamingAssetsPath;
        public static NetworkReachability internetReachability => Engine.Reachability;
        /// <summary>
        /// Always Android, whatever runs the stub, where Unity reports the actual platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;   // kept; the frame loop stays at Engine.FramesPerSecond
        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);
        public static void Quit() => Engine.Quit();
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait 1080×1920 at 420 dpi, where Unity reports the real display.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 420;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/FramesPerSecond, where Unity measures the real frame time.
        /// </summary>
        public static float deltaTime => 1f / Engine.FramesPerSecond;
        public static float time => (float)Engine.FrameCount / Engine.FramesPerSecond;
        public static float realtimeSinceStartup => time + (float)Engine.AwaySeconds;   // keeps counting while the app is away
    }

    public static class Input
    {
        /// <summary>
        /// Only Escape is ever down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && Engine.backDown;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "00000000000000000000000000000000";
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + (message?.ToString() ?? "Null"));
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + (message?.ToString() ?? "Null"));

        // An exception from game code, as Unity's console shows it: type, message, first stack lines.
        public static void LogException(Exception e)
        {
            var lines = (e.StackTrace ?? "").Split('\n').Where(l => !l.Contains("System.Reflection.")).Take(3).Select(l => l.TrimEnd());
            LogError($"{e.GetType().Name}: {e.Message}\n{string.Join("\n", lines)}");
        }
    }
}
