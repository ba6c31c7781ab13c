// Stand-in for the Unity engine: Screen and SystemInfo, plain values the host may change.
using System;
using System.Security.Cryptography;
using System.Text;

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
            get { return _deviceUniqueIdentifier ?? (_deviceUniqueIdentifier = MachineId()); }
            set { _deviceUniqueIdentifier = value; }
        }

        // Stays the same on one machine and user, as a device's id does.
        private static string MachineId()
        {
            using (var sha = SHA1.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        public static string deviceModel { get; set; } = "Stand-in";
        public static string operatingSystem { get; set; } = Environment.OSVersion.ToString();
    }
}
