// Stand-in for the Unity engine: AssetBundle. A bundle here is a plain file: its bytes are the bundle's
// one asset, a TextAsset (mainAsset). Caching is the engine's versioned cache: files are read, nothing is kept.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private TextAsset _asset;

        internal AssetBundle(byte[] bytes, string name)
        {
            _asset = new TextAsset(bytes) { name = name };
            this.name = name;
        }

        public Object mainAsset { get { return _asset; } }

        public static AssetBundle LoadFromMemory(byte[] binary) { return binary == null ? null : new AssetBundle(binary, string.Empty); }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest { Bundle = LoadFromMemory(binary) };
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? new AssetBundle(File.ReadAllBytes(path), Path.GetFileNameWithoutExtension(path)) : null;
        }

        public bool Contains(string name) { return _asset != null && _asset.name == name; }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        // The bundle holds one asset: it answers any name with it when the type fits.
        public Object LoadAsset(string name, Type type)
        {
            return _asset != null && type.IsInstanceOfType(_asset) ? _asset : null;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var asset = LoadAsset(name, type);
            return new AssetBundleRequest { Asset = asset, Assets = asset == null ? new Object[0] : new[] { asset } };
        }

        public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }

        public T[] LoadAllAssets<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in LoadAllAssets(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public Object[] LoadAllAssets(Type type)
        {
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
