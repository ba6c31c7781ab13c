// Stand-in for the Unity engine: Screen and SystemInfo, plain values the host may change.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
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
        public static string operatingSystem { get; set; } = Environment.OSVersion.ToString();
    }
}
