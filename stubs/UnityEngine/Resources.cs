// Stand-in for the Unity engine: Resources. An asset is a file under EngineHost.ResourcesPath, named by its
// path without extension; it loads as a TextAsset (text and bytes). Other kinds of asset are not rebuilt: null;
// but a GameObject (a prefab) that isn't shipped loads as a blank placeholder, outside the scene, with what
// EngineHost.PrefabFills gives it, and a Material that isn't shipped as a blank material.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static string FindFile(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var full = Path.Combine(EngineHost.ResourcesPath, path.Replace('\\', '/'));
            if (File.Exists(full)) return full;
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var f in files)
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)) return f;
            return null;
        }

        private static Object LoadFile(string file, Type type)
        {
            if (file == null || !type.IsAssignableFrom(typeof(TextAsset))) return null;
            return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var file = FindFile(path);
            // A material that isn't shipped is blank art too.
            if (file == null && systemTypeInstance == typeof(Material) && !string.IsNullOrEmpty(path)) return new Material(Shader.Find("Standard")) { name = Path.GetFileName(path) };
            if (file != null || systemTypeInstance != typeof(GameObject) || string.IsNullOrEmpty(path)) return LoadFile(file, systemTypeInstance);
            var blank = BlankPrefab(Path.GetFileName(path));
            Action<GameObject> fill;
            if (EngineHost.PrefabFills.TryGetValue(path, out fill)) fill(blank);
            return blank;
        }

        // A prefab that isn't shipped: a blank placeholder asset, outside the scene.
        internal static GameObject BlankPrefab(string name)
        {
            var prefab = GameObject.NewPlaceholder(name);
            EngineHost.GameObjects.Remove(prefab);
            prefab.Asset = true;
            return prefab;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (var o in LoadAll(path, typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var list = new List<Object>();
            var dir = Path.Combine(EngineHost.ResourcesPath, path ?? string.Empty);
            if (!Directory.Exists(dir)) return list.ToArray();
            var files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var f in files)
            {
                var o = LoadFile(f, systemTypeInstance);
                if (o != null) list.Add(o);
            }
            return list.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { Asset = Load(path, type) }; }

        public static void UnloadAsset(Object assetToUnload) { }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
