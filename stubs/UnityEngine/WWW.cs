// Stand-in for the Unity engine: WWW. A file path or a file:// url is read from disk (a "?query" is dropped);
// any other url ends with an error, since there is no network here. The read is done when the object is made.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly byte[] _bytes;
        private readonly string _error;
        private AssetBundle _assetBundle;

        public WWW(string url)
        {
            this.url = url;
            var path = LocalPath(url);
            if (path == null)
            {
                _error = "Cannot connect to destination host (no network): " + url;
                return;
            }
            try
            {
                _bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                _error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + path : e.Message;
            }
        }

        // The file a url names, or null when it is not a local file.
        internal static string LocalPath(string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            var q = url.IndexOf('?');
            if (q >= 0) url = url.Substring(0, q);
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                try { return new Uri(url).LocalPath; }
                catch (UriFormatException) { return Uri.UnescapeDataString(url.Substring(7)); }
            }
            if (url.Contains("://")) return null;
            return url;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            var www = new WWW(url);
            if (www.error == null) Caching.Add(url, version);
            return www;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return LoadFromCacheOrDownload(url, version); }

        public string url { get; private set; }

        public override bool keepWaiting { get { return false; } }

        public bool isDone { get { return true; } }

        public float progress { get { return 1f; } }

        public string error { get { return _error; } }

        public byte[] bytes { get { return _bytes ?? new byte[0]; } }

        public string text
        {
            get
            {
                var b = bytes;
                var hasBom = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF;
                return hasBom ? Encoding.UTF8.GetString(b, 3, b.Length - 3) : Encoding.UTF8.GetString(b);
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (_assetBundle == null && _bytes != null)
                    _assetBundle = new AssetBundle(_bytes, Path.GetFileNameWithoutExtension(LocalPath(url)));
                return _assetBundle;
            }
        }

        public void Dispose() { }
    }
}
