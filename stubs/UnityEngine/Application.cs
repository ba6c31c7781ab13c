// Stand-in for the Unity engine: Application. There are no scenes to load; paths come from EngineHost.
// The client is the Android build: the stand-in plays the Android player (Android.cs is its Java bridge).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }

        public static string temporaryCachePath
        {
            get
            {
                var path = Path.Combine(Path.GetTempPath(), "unity-standin", "cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static bool isEditor { get { return false; } }

        public static bool isPlaying { get { return true; } }

        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static int targetFrameRate { get; set; } = -1;

        public static string version { get; set; } = "1.0";

        // Nothing opens a browser here.
        public static void OpenURL(string url) { }

        // The host's hook for Quit.
        public static event Action Quitting;

        public static void Quit()
        {
            var handler = Quitting;
            if (handler != null) handler();
        }

        // Scenes are not rebuilt: nothing is loaded, the operation is done at once.
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return new AsyncOperation(); }

        public static AsyncOperation LoadLevelAdditiveAsync(int index) { return new AsyncOperation(); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
    }
}
