/*
 * Keeps the app's registry of bundles in a singleton component that is created on first use and
 * also hosts every bundle and loader coroutine. Entries are held twice, by tag and by URL, and
 * saved to info.json under the cache directory so each tag and its file are found again on the
 * next start. Initialisation picks the cache directory, reloads info.json through
 * ThreadHelper.WaitJob and then sets IsReady, and until then Get and Flush do nothing. A packaged
 * per-platform list of native resource names is also read at start for IsNativeCached.
 */
namespace BundleCaching
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    using UnityEngine;

    using Object = UnityEngine.Object;

    public class BundleCache : MonoBehaviour
    {
        /// <summary>
        /// 1024 × 1024 bytes.
        /// </summary>
        public const uint MegaByte = 1048576;
        /// <summary>
        /// Server prefix put before every bundle URL when downloading; it has to be set before any
        /// download starts.
        /// </summary>
        public static string RootUrlPath;

        private static BundleCache _instance;
        /// <summary>
        /// Both maps hold the same Bundle objects and are changed together in Get, Remove,
        /// ClearCacheFolder and initialisation.
        /// </summary>
        private readonly Dictionary<string, Bundle> _bundleTags = new Dictionary<string, Bundle>();
        private readonly Dictionary<string, Bundle> _bundleUrls = new Dictionary<string, Bundle>();
        /// <summary>
        /// Lower-case file names without extension from the packaged cacheList; only whether a key
        /// is present is checked.
        /// </summary>
        private volatile Dictionary<string, bool> _nativeCache = new Dictionary<string, bool>();

        /// <summary>
        /// Set once info.json has been read or found absent.
        /// </summary>
        private volatile bool _isReady;

        public static string CacheDir { get; private set; }

        public static bool HasInstance { get { return _instance != null; } }

        /// <summary>
        /// The first access builds the GameObject and runs initialisation; if that fails the
        /// instance still exists but never becomes ready.
        /// </summary>
        public static BundleCache Instance
        {
            get
            {
                if (_instance == null)
                    Create();
                return _instance;
            }
        }

        public static bool Create()
        {
            if (_instance != null)
            {
                return true;
            }

            var go = new GameObject("BundleCache");
            _instance = go.AddComponent<BundleCache>();
            return _instance.InitInternal();
        }

        public bool IsReady { get { return _isReady; } }

        public string InfoFile { get { return Path.Combine(CacheDir, "info.json"); } }

        #region Internal Logic

        public IDictionary<string, Bundle> Bundles { get { return _bundleUrls; } }

        /// <summary>
        /// Returns null before the registry is ready; an unknown URL gets a new entry with a fresh
        /// tag, and in the editor info.json is rewritten after each new entry.
        /// </summary>
        public Bundle Get(string url)
        {
            if (!IsReady)
                return null;

            Bundle bundle;
            if (_bundleUrls.TryGetValue(url, out bundle))
                return bundle;
            bundle = Bundle.FromUrl(url);
            Instance._bundleTags[bundle.Tag] = bundle;
            Instance._bundleUrls[bundle.Url] = bundle;

            // NOTE: for editor only!
            if (Application.isEditor)
                Flush();

            return bundle;
        }

        public void Remove(Bundle bundle)
        {
            if (_bundleTags.ContainsKey(bundle.Tag))
                _bundleTags.Remove(bundle.Tag);
            if (_bundleUrls.ContainsKey(bundle.Url))
                _bundleUrls.Remove(bundle.Url);
            bundle.Remove();
        }

        /// <summary>
        /// Writes each tag/url pair in the single-quoted form that InitInternal reads back, with a
        /// comma after every entry; one entry gives "{'bundles':[{'tag':'3f2a', 'url':'x'},\n]}".
        /// Returns true without writing when not ready and false when the write fails.
        /// </summary>
        public bool Flush()
        {
            if (!IsReady)
                return true;

            var sb = new StringBuilder();

            sb.Append("{'bundles':[");
            foreach (var pair in _bundleTags)
            {
                sb.Append("{'tag':'");
                sb.Append(pair.Key);
                sb.Append("', 'url':'");
                sb.Append(pair.Value.Url);
                sb.Append("'},\n");
            }
            sb.Append("]}");

            try
            {
                if (!Directory.Exists(CacheDir))
                    Directory.CreateDirectory(CacheDir);

                File.WriteAllText(InfoFile, sb.ToString());
            }
            catch (Exception e)
            {
                Debug.LogWarning(e);
                return false;
            }
            return true;
        }

        public bool IsNativeCached(string url)
        {
            var filename = Path.GetFileNameWithoutExtension(url);
            if (filename != null)
                url = filename.ToLowerInvariant();
            return _nativeCache.ContainsKey(url);
        }

        /// <summary>
        /// False for URLs without an entry, even if a matching file exists on disk.
        /// </summary>
        public bool IsCached(string url)
        {
            Bundle bundle;

            // Not cached in Bundle Cache
            if (!_bundleUrls.TryGetValue(url, out bundle))
                return false;

            return bundle.IsFileCached;
        }

        #endregion

        #region Custom

        /// <summary>
        /// Free bytes at the persistent data path from Android's StatFs; both int results are cast
        /// to ulong before multiplying, since for example 4096 × 1,000,000 = 4,096,000,000 is past
        /// the int range.
        /// </summary>
        public static UInt64 GetDiskFreeSpace()
        {
            var path = CoreBase.PersistentDataPath;
            var jo = new AndroidJavaObject("android.os.StatFs", path);
            var space = (ulong)jo.Call<int>("getBlockSize") * (ulong)jo.Call<int>("getAvailableBlocks");
            jo.Dispose();
            return space;
        }


        #endregion

        /// <summary>
        /// Deletion and recreation are caught separately so a failed delete still tries to recreate
        /// the folder; afterwards Unity's cache is cleaned, both maps emptied and an empty list
        /// flushed so no entry points at a deleted file.
        /// </summary>
        public void ClearCacheFolder()
        {
            Debug.LogWarning("Deleting old resources and cache cleaning!");
            if (!string.IsNullOrEmpty(CacheDir))
            {
                // Delete cache folder with webplayer files
                try
                {
                    if (Directory.Exists(CacheDir))
                        Directory.Delete(CacheDir, true);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Exception in BundleCache.ClearCacheFolder (folder deletion): " + e);
                }

                // Create new empty cache folder
                try
                {
                    if (!Directory.Exists(CacheDir))
                        Directory.CreateDirectory(CacheDir);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Exception in BundleCache.ClearCacheFolder (folder creation) : " + e);
                }
            }
            
            // Cleanup system Unity Cache
            Caching.CleanCache();
            _bundleTags.Clear();
            _bundleUrls.Clear();
            Flush();
        }
        #region Internal Logic

        /// <summary>
        /// Tries the persistent data path first and the temporary cache path second; returns false
        /// only when neither folder can be created.
        /// </summary>
        private bool InitInternal()
        {
            if (!string.IsNullOrEmpty(CoreBase.PersistentDataPath))
            {
                CacheDir = Path.Combine(CoreBase.PersistentDataPath, "bundleCache");

                try
                {
                    if (!Directory.Exists(CacheDir))
                        Directory.CreateDirectory(CacheDir);
                }
                catch
                {
                    CacheDir = null;
                }
            }

            // Fall back to the temporary cache path.
            if (string.IsNullOrEmpty(CacheDir))
            {
                CacheDir = Path.Combine(Application.temporaryCachePath, "bundleCache");

                try
                {
                    if (!Directory.Exists(CacheDir))
                        Directory.CreateDirectory(CacheDir);
                }
                catch
                {
                    CacheDir = null;
                }
            }

            if (string.IsNullOrEmpty(CacheDir)) return false;

            // The first delegate loads the saved entries into both maps, or marks the registry
            // ready at once when info.json is absent; the second marks it ready after the entries
            // are in.
            ThreadHelper.WaitJob(() =>
            {
                if (!File.Exists(InfoFile))
                {
                    _isReady = true;
                    return;
                }

                var info = SimpleJson.JSON.Parse(File.ReadAllBytes(InfoFile));
                var bundles = info["bundles"].AsArray;

                foreach (SimpleJson.JSONNode pair in bundles)
                {
                    var bundle = Bundle.FromJson(pair);
                    _bundleTags[bundle.Tag] = bundle;
                    _bundleUrls[bundle.Url] = bundle;
                }
            }, () =>
            {
                _isReady = true;
            });

            // The packaged list lives in Resources at "ios/cacheList" or "android/cacheList"; if
            // it is missing, initialisation still succeeds.
            var path = Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android";
            path += "/cacheList";
            var textAsset = Resources.Load<TextAsset>(path);
            if (!textAsset)
                return true;
            var zipData = textAsset.bytes;
            var cache = SimpleJson.JSON.Parse(zipData);
            var nativeCache = cache["list"];

            foreach (SimpleJson.JSONNode json in nativeCache.AsArray)
            {
                _nativeCache[json.Value] = true;
            }
            return true;
        }

        #endregion
    }
}
