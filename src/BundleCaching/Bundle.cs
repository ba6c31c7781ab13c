/*
 * Tracks one downloadable bundle, identified by its URL and a generated tag and stored as a file
 * under the cache directory, until it is opened in memory as a Unity AssetBundle. Load tries three
 * sources in turn: a copy packed in Resources, the file already on disk, and a web download. The
 * download is run by a loader whose completion re-enters the local-file path. Callers that ask
 * while a load is running are queued and all called together when it ends. The coroutines run on
 * the shared cache singleton, and Unload stops them and releases the asset.
 */
namespace BundleCaching
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using UnityEngine;
    using Object = UnityEngine.Object;

    public class Bundle
    {

        /// <summary>
        /// Callers waiting for the current load, each marked with whether it only needs the file on
        /// disk (preload); the list is emptied every time it is fired.
        /// </summary>
        private readonly List<LoadCallback> _loadCallbacks = new List<LoadCallback>();

        /// <summary>
        /// Handle of the running server-read coroutine, kept so a second start is skipped and
        /// Unload can stop it; the coroutine nulls it before firing callbacks.
        /// </summary>
        private System.Collections.IEnumerator _loadWebNoCacheCoroutine;

        /// <summary>
        /// Handle of the running local-file coroutine, used the same way as the server-read handle.
        /// </summary>
        private System.Collections.IEnumerator _loadLocalCoroutine;

        /// <summary>
        /// Active web downloader; while non-null a download is in progress and TryLoadWeb will not
        /// start another.
        /// </summary>
        private BundleLoader _loader;

        /// <summary>
        /// Download attempts given to each new loader; 3 unless changed before Load.
        /// </summary>
        public int LoadAttemptCount;

        protected Bundle()
        {
            LoadAttemptCount = 3;
        }

        /// <summary>
        /// File URL of FilePath, used as the key for Unity's own cache; in the editor the prefix
        /// has three slashes instead of two.
        /// </summary>
        private string LocalUrl
        {
            get
            {
                const string prefix = "file://";
                var url = prefix + FilePath;
                if (Application.isEditor)
                    url = Bundle.prefix3 + FilePath;
                return url;
            }
        }

        private const string prefix3 = "file:///";

        public bool IsUnityBundle { get; private set; }

        public string Tag { get; private set; }

        /// <summary>
        /// Two-character subfolder name under the cache directory.
        /// </summary>
        public string ShortTag { get { return GetShortTag(Tag); } }

        public string Url { get; private set; }


        public BundleState State { get; private set; }

        public string Error { get; private set; }

        /// <summary>
        /// These checks compare against the numeric order of BundleState values, so reordering that
        /// enum changes what they report.
        /// </summary>
        public bool IsLoaded
        {
            get { return State >= BundleState.Loaded; }
        }

        public bool IsCreated
        {
            get { return State >= BundleState.Created; }
        }

        public bool IsError
        {
            get { return State == BundleState.Error; }
        }

        /// <summary>
        /// "diskSpace" is the marker written by LoadLocalCoroutine and by the loader's Error event
        /// when storage runs out; it is compared case-insensitively.
        /// </summary>
        public bool IsFreeSpaceError
        {
            get
            {
                return State == BundleState.Error &&
                       String.Compare(Error, "diskSpace", StringComparison.OrdinalIgnoreCase) == 0;
            }
        }

        public AssetBundle Asset { get; private set; }

        public bool IsNativeResource
        {
            get
            {
                // True when this URL's file name is in the packaged native list; see
                // IsNativeCached.
                return BundleCache.Instance.IsNativeCached(Url);
            }
        }

        public string FilePath { get { return GetLocalFilePath(Tag, IsUnityBundle, Url); } }

        public bool IsFileCached
        {
            get
            {
                // Already cached into file system.
                return File.Exists(FilePath);
            }
        }

        public bool IsUnityCached
        {
            get
            {
                // Uses version 1, the same version LoadLocalCoroutine requests.
                return Caching.IsVersionCached(LocalUrl, 1);
            }
        }

        public float LoadingProgress
        {
            get
            {
                // 0 whenever no download is running, including after one has finished.
                return _loader != null ? _loader.Progress : 0f;
            }
        }




        /// <summary>
        /// Rebuilds an entry saved in info.json; reusing the saved tag lets the same file be found,
        /// and a present file marks the entry Loaded without reading it, otherwise State keeps its
        /// default.
        /// </summary>
        internal static Bundle FromJson(SimpleJson.JSONNode node)
        {
            var bundle = new Bundle();
            bundle.Tag = node["tag"];
            bundle.Url = node["url"];
            // The URL suffix decides whether the on-disk name gets ".unity3d" and whether the file
            // is opened as an AssetBundle.
            bundle.IsUnityBundle = bundle.Url.EndsWith(".unity3d");
            if (bundle.IsFileCached)
                bundle.State = BundleState.Loaded;
            return bundle;
        }

        /// <summary>
        /// Creates an entry for a URL seen for the first time, with a fresh tag that matches no
        /// file already on disk.
        /// </summary>
        internal static Bundle FromUrl(string url)
        {
            var bundle = new Bundle();
            bundle.Tag = GetValidTag();
            bundle.Url = url;
            bundle.IsUnityBundle = bundle.Url.EndsWith(".unity3d");
            if (bundle.IsFileCached)
                bundle.State = BundleState.Loaded;
            return bundle;
        }

        /// <summary>
        /// For example "3f2a…" gives "3f"; null tags and tags of two characters or fewer all share
        /// "__".
        /// </summary>
        private static string GetShortTag(string tag)
        {
            if (tag != null && tag.Length > 2)
                return tag.Substring(0, 2);
            else
                return "__";
        }

        /// <summary>
        /// For example tag "3f2a-…" for a Unity bundle gives CacheDir/3f/3f2a-….unity3d;
        /// backslashes become forward slashes because the path is also put into a file URL.
        /// </summary>
        private static string GetLocalFilePath(string tag, bool isUnityBundle, string url = null)
        {
            var shortTag = GetShortTag(tag);
            string filePath = Path.Combine(Path.Combine(BundleCache.CacheDir, shortTag), tag).Replace('\\', '/');
            if (isUnityBundle)
                filePath += ".unity3d";
            return filePath;
        }

        /// <summary>
        /// Draws GUIDs until neither the plain nor the ".unity3d" file for one exists, so a new
        /// entry never picks up a leftover file.
        /// </summary>
        private static string GetValidTag()
        {
            while (true)
            {
                string tag = Guid.NewGuid().ToString();

                string path = GetLocalFilePath(tag, true);
                string path2 = GetLocalFilePath(tag, false);

                // dont run if path -> "bundleCache/xx/GUID.unity3d" or path2 -> "bundleCache/xx/GUID" exists
                if (File.Exists(path) || File.Exists(path2)) continue;

                return tag;
            }
        }

        /// <summary>
        /// The callback gets this bundle once it reaches Created, Loaded (for preload callers) or
        /// Error; preload true means only the file on disk is needed, not an opened AssetBundle.
        /// </summary>
        public void Load(bool preload = false, Action<Bundle> callback = null)
        {
            // A failed bundle can be asked for again; dropping the Error state lets the load start
            // over.
            if (State == BundleState.Error)
                State = BundleState.Empty;

            // A load already in progress gets this callback queued and calls it when it ends.
            if (State == BundleState.Loading)
            {
                _loadCallbacks.Add(new LoadCallback
                {
                    Callback = callback,
                    IsPreload = preload
                });
                return;
            }

            // Already opened, or a preload asking for a file that is already on disk: answer at
            // once without changing state.
            if (State == BundleState.Created || (State == BundleState.Loaded && preload))
            {
                if (callback != null)
                    callback(this);
                return;
            }

            // The caller is queued before any source is tried because the Resources and preload
            // paths finish synchronously and fire the queue straight away.
            Error = String.Empty;
            State = BundleState.Loading;

            _loadCallbacks.Add(new LoadCallback
            {
                Callback = callback,
                IsPreload = preload
            });

            // Each Try method returns true once it has finished or started the load, so the
            // download is started only when neither a Resources copy nor a local file exists.
            if (TryLoadFromResources())
                return;

            if (TryLoadLocal())
                return;

            TryLoadWeb();
        }

        /// <summary>
        /// A bundle whose main asset is a streaming AudioClip is left as it is; otherwise State
        /// drops to Loaded when an asset was open and to Empty when none was, and unloadResources
        /// is handed to AssetBundle.Unload.
        /// </summary>
        public void Unload(bool unloadResources = false)
        {
            if (Asset != null && !CanUnload(Asset))
                return;

            State = Asset != null ? BundleState.Loaded : BundleState.Empty;

            if (Asset != null)
                Asset.Unload(unloadResources);
            Asset = null;

            // Stopping the coroutines and the loader means a load in progress never fires its
            // queued callbacks; the loader's Stop also deletes its target file.
            if (_loadWebNoCacheCoroutine != null)
                BundleCache.Instance.StopCoroutine(_loadWebNoCacheCoroutine);
            _loadWebNoCacheCoroutine = null;

            if (_loadLocalCoroutine != null)
                BundleCache.Instance.StopCoroutine(_loadLocalCoroutine);
            _loadLocalCoroutine = null;

            if (_loader != null)
                _loader.Stop();
            _loader = null;
        }

        private bool CanUnload(AssetBundle asset)
        {

            var mainAssetClip = asset.mainAsset as AudioClip;
            bool canUnload = mainAssetClip == null || mainAssetClip.loadType != AudioClipLoadType.Streaming;
            return canUnload;
        }

        /// <summary>
        /// Resets state and deletes the file; BundleCache.Remove calls this after dropping the
        /// entry from both of its maps.
        /// </summary>
        public void Remove()
        {
            State = BundleState.Empty;

            if (File.Exists(FilePath))
                File.Delete(FilePath);
        }

        public override string ToString()
        {
            return String.Format("Url:'{0}', Tag:'{1}', State:'{2}'", Url, Tag, State);
        }

        /// <summary>
        /// Callbacks run in the order they were queued, and the queue is then emptied so the next
        /// load starts with none.
        /// </summary>
        private void FireLoadCallbacks()
        {
            for (var i = 0; i < _loadCallbacks.Count; i++)
            {
                var callback = _loadCallbacks[i].Callback;
                if (callback != null)
                    callback(this);
            }
            _loadCallbacks.Clear();
        }

        /// <summary>
        /// True when every queued caller is a preload, and also when the queue is empty; in that
        /// case having the file is enough.
        /// </summary>
        private bool IsOnlyPrealod()
        {
            for (var i = 0; i < _loadCallbacks.Count; i++)
            {
                if (_loadCallbacks[i].IsPreload == false)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false only when the file is missing; an all-preload queue finishes here as
        /// Loaded, otherwise a coroutine, started at most once, opens the file.
        /// </summary>
        private bool TryLoadLocal()
        {
            if (!IsFileCached)
                return false;

            if (IsOnlyPrealod())
            {
                State = BundleState.Loaded;
                FireLoadCallbacks();
                return true;
            }

            if (_loadLocalCoroutine == null)
                BundleCache.Instance.StartCoroutine(_loadLocalCoroutine = LoadLocalCoroutine());

            return true;
        }

        /// <summary>
        /// Downloads into FilePath; the loader's Done handler continues through TryLoadLocal and
        /// its Error handler ends the load.
        /// </summary>
        private void TryLoadWeb()
        {
            if (_loader != null)
                return;
            _loader = new BundleLoader(this, LoadAttemptCount);
            _loader.Error += LoadErrorHandler;
            _loader.Done += LoadDoneHandler;
        }

        /// <summary>
        /// Uses the same preload check as TryLoadLocal, but a full load opens the bundle straight
        /// from the server URL without writing a file.
        /// </summary>
        private bool TryLoadWebNoCache()
        {
            if (IsOnlyPrealod())
            {
                State = BundleState.Loaded;
                FireLoadCallbacks();
                return true;
            }

            if (_loadWebNoCacheCoroutine == null)
            {
                _loadWebNoCacheCoroutine = LoadWebNoCacheCoroutine();
                BundleCache.Instance.StartCoroutine(_loadWebNoCacheCoroutine);
            }
            return true;
        }

        /// <summary>
        /// Waits one frame, then marks non-Unity bundles Created without opening anything; for
        /// Unity bundles State becomes Created only when the request had no error and produced an
        /// AssetBundle.
        /// </summary>
        private System.Collections.IEnumerator LoadWebNoCacheCoroutine()
        {
            yield return null;

            if (!IsUnityBundle)
            {
                State = BundleState.Created;
                _loadWebNoCacheCoroutine = null;
                FireLoadCallbacks();
                yield break;
            }

            Uri uri;
            try
            {
                uri = new Uri(BundleCache.RootUrlPath + Url);
            }
            catch (Exception e)
            {
                State = BundleState.Error;
                Error = e.ToString();
                Debug.LogException(e);
                yield break;
            }

            using (var www = new WWW(uri.AbsoluteUri))
            {
                yield return www;
                if (www.error != null)
                    Error = www.error;
                else
                    Asset = www.assetBundle;
                State = string.IsNullOrEmpty(www.error) && Asset != null ? BundleState.Created : BundleState.Error;
            }

            yield return null;

            _loadWebNoCacheCoroutine = null;
            FireLoadCallbacks();
        }

        private System.Collections.IEnumerator LoadLocalCoroutine()
        {
            yield return null;

            if (!IsUnityBundle)
            {
                State = BundleState.Created;
                _loadLocalCoroutine = null;
                FireLoadCallbacks();
                yield break;
            }

            // Read before the request, because LoadFromCacheOrDownload adds the entry to Unity's
            // cache; a failure on an uncached file with under 512000 bytes free is reported as
            // "diskSpace" so IsFreeSpaceError can spot it.
            var wasCached = Caching.IsVersionCached(LocalUrl, 1);

            using (var www = WWW.LoadFromCacheOrDownload(LocalUrl, 1))
            {
                yield return www;
                if (www.error != null)
                {
                    if (!wasCached && BundleCache.GetDiskFreeSpace() < 512000UL)
                        Error = "diskSpace";
                    else
                        Error = www.error;
                }
                else
                    Asset = www.assetBundle;
                State = www.error != null ? BundleState.Error : BundleState.Created;
            }

            // One more frame passes before the callbacks run.
            yield return null;

            _loadLocalCoroutine = null;
            FireLoadCallbacks();
        }

        private void LoadErrorHandler(string e)
        {
            Debug.LogError(string.Format("Failed to load resource:{0}\n{1}", Url, e));
            // Stop deletes the partly written file, and clearing _loader lets a later Load start a
            // fresh download.
            _loader.Stop();
            _loader = null;

            Error = e;
            State = BundleState.Error;
            FireLoadCallbacks();
        }

        /// <summary>
        /// The file is now on disk, so state becomes Loaded and TryLoadLocal either completes
        /// preload callers or starts opening the AssetBundle.
        /// </summary>
        private void LoadDoneHandler()
        {
            _loader.Dispose();
            _loader = null;

            State = BundleState.Loaded;
            TryLoadLocal();
        }

        /// <summary>
        /// Loads native assets from resources
        /// </summary>
        private bool TryLoadFromResources()
        {
            var path = GetInternalResourcePath();
            // The Resources path is the URL without its extension, for example
            // "bundles/hero.unity3d" gives "bundles/hero", and the bundle bytes are read from a
            // TextAsset there.
            var textAsset = Resources.Load(path) as TextAsset;
            var result = textAsset != null;
            if (!result)
                return false;
            CoreBase.Log("Bundle.TryLoadFromResources: url={0}, loadCoroutine={1}", Url, _loadLocalCoroutine != null);
            Asset = AssetBundle.LoadFromMemory(textAsset.bytes);
            textAsset = null;
            // Callbacks fire whether or not LoadFromMemory gave a bundle, and returning true stops
            // Load from trying the disk or the web.
            State = Asset != null ? BundleState.Created : BundleState.Error;
            FireLoadCallbacks();
            return true;
        }

        public string GetNaticeResourcePath()
        {

            var path = Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android";
            var index = Url.IndexOf("/resources/");
            if (index == -1)
                return null;
            path += Url.Substring(index + 10);
            index = path.LastIndexOf('.');
            if (index != -1)
            {
                path = path.Substring(0, index);

            }
            return path;
        }

        /// <summary>
        /// Drops everything from the last dot, for example "bundles/hero.unity3d" gives
        /// "bundles/hero"; a URL with no dot is returned unchanged.
        /// </summary>
        public string GetInternalResourcePath()
        {
            var path = Url;
            var index = path.LastIndexOf('.');
            if (index != -1)
            {
                path = path.Substring(0, index);
            }
            return path;
        }

        /// <summary>
        /// One queued Load caller and whether it asked only for a preload.
        /// </summary>
        private class LoadCallback
        {
            public Action<Bundle> Callback;

            public bool IsPreload;
        }
    }

}
