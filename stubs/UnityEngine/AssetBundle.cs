// Stand-in for the Unity engine: AssetBundle. A bundle here is a plain file: its bytes are the bundle's
// one asset (mainAsset), a Texture2D when they are a PNG image, else a TextAsset. Caching is the engine's versioned cache: files are read, nothing is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private Object _asset;

        internal AssetBundle(byte[] bytes, string name)
        {
            var texture = new Texture2D(0, 0);
            var png = bytes.Length >= 8 && bytes[0] == 0x89 && bytes[1] == (byte)'P' && texture.LoadImage(bytes);
            _asset = png ? (Object)texture : new TextAsset(bytes);
            _asset.name = name;
            this.name = name;
        }

        public Object mainAsset { get { return _asset; } }

        public static AssetBundle LoadFromMemory(byte[] binary) { return binary == null ? null : new AssetBundle(binary, string.Empty); }

        public Object[] LoadAllAssets(Type type)
        {
            // A prefab asked of a bundle that holds none is art that isn't shipped: a blank placeholder.
            if (type == typeof(GameObject) && _asset != null) return new Object[] { Resources.BlankPrefab(name) };
            return _asset != null && type.IsInstanceOfType(_asset) ? new Object[] { _asset } : new Object[0];
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && _asset != null) _asset.IsDestroyed = true;
            _asset = null;
            IsDestroyed = true;
        }
    }

    // The engine's versioned bundle cache: it remembers which url and version WWW.LoadFromCacheOrDownload
    // has read; the bytes themselves stay in their files.
    public static class Caching
    {
        private static readonly HashSet<string> Cached = new HashSet<string>();

        internal static void Add(string url, int version) { Cached.Add(version + "|" + url); }

        public static bool IsVersionCached(string url, int version) { return Cached.Contains(version + "|" + url); }

        public static bool CleanCache()
        {
            Cached.Clear();
            return true;
        }

        public static bool ready { get { return true; } }
    }
}
