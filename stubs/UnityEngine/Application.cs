// Stand-in for UnityEngine.Application and the device facts the game reads (SystemInfo, Handheld).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static LogCallback registered;

        // the folder PlayerPrefs and saved files live in; the variable GAME_PERSISTENT_DATA_PATH points it elsewhere
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "sniper-game-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        // the player runs in play mode; only the host's editor update (Host.RunEditorUpdate) runs in the editor, out of play mode
        public static bool isEditor { get { return Host.editMode; } }
        public static bool isPlaying { get { return !Host.editMode; } }
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage { get { return Host.systemLanguage; } }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;

        public static void Quit() { Host.QuitRequested = true; }
        public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
        public static bool CanStreamedLevelBeLoaded(string levelName) { return Host.BuildScenes.Contains(levelName) || Host.Scenes.ContainsKey(levelName); }
        public static void RegisterLogCallback(LogCallback handler) { registered = handler; }
        internal static void RaiseLog(string message, LogType type)
        {
            logMessageReceived?.Invoke(message, "", type);
            registered?.Invoke(message, "", type);
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in device"; } }
        public static string deviceName { get { return "Stand-in"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string graphicsDeviceName { get { return "None"; } }
        public static string graphicsDeviceType { get { return "Null"; } }
        public static string graphicsDeviceVendor { get { return "None"; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int processorFrequency { get { return 2000; } }
        public static string processorType { get { return "Stand-in CPU"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static bool supportsAccelerometer { get { return true; } }
        public static bool supportsGyroscope { get { return true; } }
    }

    public static class Handheld
    {
        public static int vibrations { get; internal set; }
        public static void Vibrate() { vibrations++; }
    }
}
