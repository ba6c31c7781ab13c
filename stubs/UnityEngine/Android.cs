// Stand-in for the Unity engine: the Java bridge of Android builds. There is no Java here: calls answer
// blank values (a blank Java object, an empty string or array, a number's default), but for android.os.StatFs, whose block size and free-block count are this machine's real
// free space on the disk that holds the path.
using System;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private const int BlockSize = 4096;
        private readonly string _className;
        private readonly object[] _args;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
            _args = args ?? new object[0];
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (_className == "android.os.StatFs")
            {
                switch (methodName)
                {
                    case "getBlockSize": return Convert<T>(BlockSize);
                    case "getAvailableBlocks": return Convert<T>(Math.Min(int.MaxValue, FreeBytes() / BlockSize));
                    case "getBlockSizeLong": return Convert<T>((long)BlockSize);
                    case "getAvailableBlocksLong": return Convert<T>(FreeBytes() / BlockSize);
                    case "getAvailableBytes": return Convert<T>(FreeBytes());
                }
            }
            return Blank<T>(methodName);
        }

        internal static T Blank<T>(string name)
        {
            var type = typeof(T);
            if (type == typeof(string)) return (T)(object)string.Empty;
            if (type.IsArray) return (T)(object)Array.CreateInstance(type.GetElementType(), 0);
            if (type == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass(name);
            if (type == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
            return default(T);
        }

        private static T Convert<T>(object value) { return (T)System.Convert.ChangeType(value, typeof(T)); }

        // Free bytes of the mounted drive whose root is the longest prefix of the path.
        private long FreeBytes()
        {
            var path = Path.GetFullPath(_args.Length > 0 && _args[0] != null ? _args[0].ToString() : Directory.GetCurrentDirectory());
            DriveInfo best = null;
            foreach (var d in DriveInfo.GetDrives())
            {
                try
                {
                    var root = d.RootDirectory.FullName;
                    if (!path.StartsWith(root, StringComparison.Ordinal) || !d.IsReady) continue;
                    if (best == null || root.Length > best.RootDirectory.FullName.Length) best = d;
                }
                catch (Exception) { }
            }
            return best == null ? 0L : best.AvailableFreeSpace;
        }

        public void Call(string methodName, params object[] args) { }

        public T Get<T>(string fieldName) { return Blank<T>(fieldName); }

        public void Set<T>(string fieldName, T val) { }

        public T GetStatic<T>(string fieldName) { return Blank<T>(fieldName); }

        public void SetStatic<T>(string fieldName, T val) { }

        public T CallStatic<T>(string methodName, params object[] args) { return Blank<T>(methodName); }

        public void CallStatic(string methodName, params object[] args) { }

        public IntPtr GetRawObject() { return IntPtr.Zero; }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNIHelper
    {
        public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array) { return AndroidJavaObject.Blank<ArrayType>(null); }
    }
}
