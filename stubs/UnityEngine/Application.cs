// Stand-in for Unity's Application, Screen and SystemInfo: plain settable statics the host may change; files go under GAME_DATA_DIR.
using System;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage { Chinese, English, French, German, Indonesian, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Thai, Turkish, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string version = "1.0.0";
        public static string productName = "Game";
        public static string identifier = "com.example.game";
        public static SystemLanguage systemLanguage = Enum.TryParse(Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;   // the setting SYSTEM_LANGUAGE
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string LastOpenedURL;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static string dataPath => AppContext.BaseDirectory;
        public static string loadedLevelName => Engine.ActiveSceneName;
        public static string persistentDataPath
        {
            // Without GAME_DATA_DIR this is "save" under the working directory, created on each
            // read; Unity gives a fixed per-app folder.
            get { return Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "save").FullName; }
        }
        public static void OpenURL(string url) { LastOpenedURL = url; Console.WriteLine("OpenURL: " + url); }
        /// <summary>
        /// Only sets a flag, which Engine.Run checks between frames; Unity ends the player.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit"); Engine.QuitRequested = true; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Screen
    {
        public static int width = 720, height = 1280, sleepTimeout = SleepTimeout.SystemSetting;
        public static bool fullScreen;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SystemInfo
    {
        public static string deviceModel => "PC";
        public static string operatingSystem => Environment.OSVersion.ToString();
        // A stable id made once and kept in the data folder.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string p = Path.Combine(Application.persistentDataPath, "device_id.txt");
                // A random GUID, so deleting the file gives a new id; Unity's id comes from the
                // device.
                if (!File.Exists(p)) File.WriteAllText(p, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(p).Trim();
            }
        }
    }
}
