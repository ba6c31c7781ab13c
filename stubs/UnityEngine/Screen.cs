// Stand-in for the Unity engine: Screen and SystemInfo, plain values the host may change.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
        public static float dpi { get; set; } = 160f;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Landscape;
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        private static string _deviceUniqueIdentifier;

        public static string deviceUniqueIdentifier
        {
            get { return _deviceUniqueIdentifier ?? (_deviceUniqueIdentifier = Guid.NewGuid().ToString("N")); }
            set { _deviceUniqueIdentifier = value; }
        }

        public static string deviceModel { get; set; } = "Stand-in";
        public static string deviceName { get; set; } = Environment.MachineName;
        public static string operatingSystem { get; set; } = Environment.OSVersion.ToString();
        public static int systemMemorySize { get; set; } = 2048;
        public static int graphicsMemorySize { get; set; } = 512;
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string graphicsDeviceName { get; set; } = "Stand-in";
        public static int maxTextureSize { get; set; } = 4096;
    }
}
