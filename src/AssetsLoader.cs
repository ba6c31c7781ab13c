/*
 * Loads assets of type T from asset bundles or built-in resources, hands them to callbacks, and
 * counts references per path so repeated requests share one stored asset. Load normalises the path
 * and then does one of three things: serves a stored AssetRef, joins the waiter list of a load
 * already running, or starts or queues LoadBundleCoroutine_v2. Each finished load goes through
 * ExecuteWaiters, which frees a slot, starts queued loads and fires the path's waiters.
 * UnloadAsset lowers the count; at zero the entry is dropped at once or marked for the half-second
 * sweep in UnloadingCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// ReSharper disable InconsistentNaming
public class AssetsLoader<T> : MonoBehaviour
{
    /// <summary>
    /// Static, so every loader component of the same closed type T shares this map. It is keyed by
    /// the normalised "resources/..." path, gets an entry only after a load succeeds, and each
    /// entry's Counter is the number of outstanding references.
    /// </summary>
    private static readonly Dictionary<string, AssetRef<T>> _dictionary = new Dictionary<string, AssetRef<T>>();    // asset bundles that're currently loaded/loading
    /// <summary>
    /// Loads waiting for a free slot, kept in request order; ExecuteWaiters starts them as slots
    /// free up.
    /// </summary>
    private readonly Queue<IEnumerator> _loadersQueue = new Queue<IEnumerator>();
    /// <summary>
    /// Paths whose count reached zero under Normal or NormalSkipUnload, mapped to whether removal
    /// should schedule DelayedResourceUnload (true only for Normal); GiveStoredAsset removes a path
    /// to cancel its pending unload.
    /// </summary>
    private readonly Dictionary<string, bool> _unloadingAsset = new Dictionary<string, bool>();
    /// <summary>
    /// Keyed like _dictionary; a path stays here from the start of its load until ExecuteWaiters
    /// fires it, which is what Bundles.LoadingInProgress reads.
    /// </summary>
    private static readonly Dictionary<string, List<LoadWaiter<T>>> _waiters = new Dictionary<string, List<LoadWaiter<T>>>(); // waiters of currently loading asset bundles (there can be multiple waiters per bundle, when a bundle is loaded all the waiters are fired)
    /// <summary>
    /// Scratch list for ProcessUnloading, since _unloadingAsset can't be changed while it is being
    /// enumerated.
    /// </summary>
    private readonly List<string> _toRemove = new List<string>();
    /// <summary>
    /// Number of LoadBundleCoroutine_v2 runs that have taken a slot and not yet reached
    /// ExecuteWaiters.
    /// </summary>
    private int currLoadingCount;
    public bool filesConfigLoaded;

    /// <summary>
    /// With 8 loads running, a ninth request goes to _loadersQueue.
    /// </summary>
    protected int MAX_LOAD_COUNT { get { return 8; } }
    /// <summary>
    /// Seconds an unreferenced asset stays stored after a Normal unload; a request inside that
    /// window reuses it.
    /// </summary>
    protected virtual float UNLOAD_TIMEOUT { get { return 15.0f; } }

    #region Properties

    /// <summary>
    /// Returns the waiters of asset bundles that are currently loading
    /// </summary>
    public static Dictionary<string, List<LoadWaiter<T>>> Waiters { get { return _waiters; } }

    /// <summary>
    /// Returns all createt references to asset bundles
    /// </summary>
    public IEnumerable<AssetRef<T>> ResourcesList { get { return _dictionary.Values; } }

    #endregion

    #region Files loading logic

    /// <summary>
    /// Loads given asset bundle asynchronously, firing the given callback when the resources are loaded
    /// </summary>
    /// <param name="bundlePath">Path to the asset bundle that should be loaded</param>
    /// <param name="waiter">Callback, called when the given asset bundle have been loaded</param>
    public void Load(LoadWaiter<T> waiter, string bundlePath, bool loadThisLocal = false, int version = 1)
    {
        // With no file map or no path nothing happens and the waiter is never called.
        if (Bundles.Files == null || String.IsNullOrEmpty(bundlePath))
            return;

        if (loadThisLocal)
        {
            // Resources paths carry no extension, so "ui/icon.png" becomes "ui/icon".
            if (System.IO.Path.HasExtension(bundlePath))
                bundlePath = bundlePath.Replace(System.IO.Path.GetExtension(bundlePath), string.Empty);
            
            // Local loads skip the reference count, the slot limit and _dictionary entirely.
            T loadedAsset = LoadResource(bundlePath);
            ExecuteWaiter(waiter, loadedAsset);
            return;
        }

        // For example "icons/coin" becomes "resources/icons/coin", the key form used for
        // Bundles.Files, _dictionary and _waiters.
        if (!bundlePath.StartsWith("resources"))
            bundlePath = "resources/" + bundlePath;

        if (_dictionary.ContainsKey(bundlePath)) // i.e. if the asset bundle is currently being loaded or is already loaded
        {
            GiveStoredAsset(waiter, bundlePath);
        }
        else
        {
            // An unknown path is answered with default(T) synchronously, inside this call.
            if (!Bundles.Files.ContainsKey(bundlePath))
            {
                CoreBase.LogWarning("File not found in Files hash Dict: {0}", bundlePath);
                ExecuteWaiter(waiter, default(T));
                return;
            }

            if (_waiters.ContainsKey(bundlePath)) // i.e. if the asset bundle is also being loaded right now
                _waiters[bundlePath].Add(waiter); // register the waiter for execution when the currently loaded asset bundle is done loading
            else
            {
                // A load starts directly only when a slot is free and nothing is queued, so queued
                // requests keep their order. StartCoroutine runs up to the first yield, so
                // _waiters already holds the path when Load returns and a second request joins it.
                if (currLoadingCount < MAX_LOAD_COUNT && _loadersQueue.Count == 0)
                    StartCoroutine(LoadBundleCoroutine_v2(waiter, bundlePath, version));
                else
                {
                    // The queued coroutine rechecks _waiters and _dictionary when it finally
                    // starts, so duplicate queued requests for one path share a single load.
                    _loadersQueue.Enqueue(LoadBundleCoroutine_v2(waiter, bundlePath, version));
                }
            }
                
        }
    }

    /// <summary>
    /// Load as a coroutine: it ends once callback has had the asset (null when the load failed).
    /// A path Load would not start ends at once, without a callback.
    /// </summary>
    public IEnumerator LoadAsset(string bundlePath, Action<T> callback)
    {
        if (Bundles.Files == null || String.IsNullOrEmpty(bundlePath))
            yield break;

        // Set by the callback, which Load may call synchronously (stored asset or unknown path);
        // in that case the loop below never yields.
        var done = false;
        Load(new LoadWaiter<T> { Preload = false, sender = this, Callback = asset =>
        {
            done = true;
            if (callback != null)
                callback(asset);
        } }, bundlePath);
        while (!done)
            yield return null;
    }

    public void UnloadAsset(string bundlePath)
    {
        UnloadAsset(bundlePath, UnloadType.Normal);
    }

    /// <summary>
    /// Unloads given asset bundle
    /// </summary>
    /// <param name="bundlePath"></param>
    public void UnloadAsset(string bundlePath, UnloadType type)
    {
        if (String.IsNullOrEmpty(bundlePath))
            return;

        if (!bundlePath.StartsWith("resources"))
            bundlePath = "resources/" + bundlePath;

        // Paths that are still loading or already gone have no entry, so their count is not
        // lowered.
        if (!_dictionary.ContainsKey(bundlePath))
            return;

        var bundleRef = _dictionary[bundlePath];
        // Three holders give Counter 3; only the third call reaches zero and goes on to the
        // switch.
        bundleRef.Counter--;
        if (bundleRef.Counter > 0)
            return;

        switch (type)
        {
            case UnloadType.Normal:
            case UnloadType.NormalSkipUnload:
                // Released at time 10 with the default timeout, an asset gets 25; the first
                // ProcessUnloading pass at or after 25 drops it, unless GiveStoredAsset cancels
                // the mark first.
                bundleRef.UnloadTimout = Time.time + UNLOAD_TIMEOUT;
                _unloadingAsset[bundlePath] = type != UnloadType.NormalSkipUnload;
                break;

            case UnloadType.Immediately:
                // Drops the entry now, clears any pending timed mark for it and schedules a
                // resource sweep.
                bundleRef.Asset = default(T);
                _unloadingAsset.Remove(bundlePath);
                _dictionary.Remove(bundlePath);
                DelayedResourceUnload();
                break;
        }
    }

    public void Clean()
    {
        _loadersQueue.Clear();
        // _waiters is static, so this drops waiters of in-flight loads for every loader of this T
        // without calling them.
        _waiters.Clear();
        _unloadingAsset.Clear();

        // Each UnloadAsset call lowers the count by one, so an entry with Counter 3 is visited
        // three times before it leaves the map.
        while (_dictionary.Count > 0)
            UnloadAsset(_dictionary.First().Key, UnloadType.Immediately);
    }

    public void FlushUnloading()
    {
        // Ignores every timeout and schedules DelayedResourceUnload whenever anything was marked.
        ProcessUnloading(true);
    }

    #endregion

    #region Unloading coroutine

    void Awake()
    {
        StartCoroutine(UnloadingCoroutine());
    }

    IEnumerator UnloadingCoroutine()
    {
        // Waits one frame, then sweeps every half second for the component's lifetime.
        yield return null;

        while (true)
        {
            yield return new WaitForSeconds(.5f);
            ProcessUnloading(false);
        }
    }

    void ProcessUnloading(bool forceUnload)
    {
        _toRemove.Clear();
        bool hardFix = false;
        foreach (var kv in _unloadingAsset)
        {
            // A path already removed by an Immediately unload is only unmarked.
            if (_dictionary.ContainsKey(kv.Key))
            {
                var bundleRef = _dictionary[kv.Key];

                // Unexpired marks stay for a later pass unless forced.
                if (!forceUnload && bundleRef.UnloadTimout > Time.time)
                    continue;

                bundleRef.Asset = default(T);
                _dictionary.Remove(kv.Key);
            }

            _toRemove.Add(kv.Key);
            // One Normal mark among those removed is enough to schedule the sweep.
            hardFix |= kv.Value;
        }

        if (_toRemove.Count == 0)
            return;

        for (var i = 0; i < _toRemove.Count; i++)
            _unloadingAsset.Remove(_toRemove[i]);

        if (forceUnload || hardFix)
            DelayedResourceUnload();
    }

    #endregion

    #region Asset bundle loading coroutine

    private IEnumerator LoadBundleCoroutine(LoadWaiter<T> waiter, string bundlePath, int version)
    {
        if (_waiters.ContainsKey(bundlePath))
        {
            _waiters[bundlePath].Add(waiter);
            yield break;
        }

        currLoadingCount++;
        _waiters[bundlePath] = new List<LoadWaiter<T>> { waiter };
        var bundleUrl = Bundles.RootPath + Bundles.Files[bundlePath].Url;
        using (var www = WWW.LoadFromCacheOrDownload(bundleUrl.ToLowerInvariant(), version))
        {
            yield return www;

            if (www.error != null)
            {
                CoreBase.LogWarning("WWW download:'{0}'.\nmodel_path: '{1}'", www.error, bundleUrl);
                ExecuteWaiters(bundlePath, default(T));
                yield break;
            }

            UnityEngine.Object[] objs = typeof(Array).IsAssignableFrom(typeof(T)) ? www.assetBundle.LoadAllAssets(typeof(T).GetElementType()) : www.assetBundle.LoadAllAssets(typeof(T));
            if (objs.Length == 0)
            {
                CoreBase.LogWarning("Asset of type {0} was not found at: {1}", typeof(T), bundleUrl);
                www.assetBundle.Unload(false);
                ExecuteWaiters(bundlePath, default(T));
                yield break;
            }

            var abRef = new AssetRef<T>(bundlePath, version);
            _dictionary[bundlePath] = abRef;

            if (typeof (Array).IsAssignableFrom(typeof (T)))
            {
                Array _lRes = Array.CreateInstance(typeof (T).GetElementType(), objs.Length);
                Array.Copy(objs, _lRes, objs.Length);
                abRef.Asset = (T)Convert.ChangeType(_lRes, typeof(T));
            }
            else if (www.assetBundle.mainAsset.GetType() == typeof (T))
            {
                abRef.Asset = (T)Convert.ChangeType(www.assetBundle.mainAsset, typeof(T));
            }
            else
            {
                abRef.Asset = (T)Convert.ChangeType(objs[0], typeof(T));
            }
            www.assetBundle.Unload(false);
            abRef.Counter++;
            ExecuteWaiters(bundlePath, abRef.Asset);
        }
    }

    private IEnumerator LoadBundleCoroutine_v2(LoadWaiter<T> waiter, string bundlePath, int version)
    {
        if (string.IsNullOrEmpty(bundlePath))
        {
            CoreBase.LogError("Bundle path is empty: {0}", typeof (T).ToString());
            yield break;
        }

        // A load for this path is in flight, so this request joins its waiters.
        if (_waiters.ContainsKey(bundlePath))
        {
            _waiters[bundlePath].Add(waiter);
            yield break;
        }
        // The path finished loading while this request sat in the queue, so it is served from the
        // map as Load would.
        if (_dictionary.ContainsKey(bundlePath))
        {
            GiveStoredAsset(waiter, bundlePath);
            yield break;
        }
        currLoadingCount++;
        // Registered before the first yield so that requests arriving during the wait join this
        // load instead of starting another.
        _waiters[bundlePath] = new List<LoadWaiter<T>> { waiter };

		yield return null;

        // Leaving here still calls ExecuteWaiters, so the slot is given back and waiters for this
        // path are fired with no asset.
        if (!Bundles.AllowLoad || !Bundles.Files.ContainsKey(bundlePath))
        {
            ExecuteWaiters(bundlePath, default(T));
            yield break;
        }
        
        // When BundleCache marks the bundle as native, the download steps are skipped and the
        // asset is later taken from built-in resources.
        var bundleUrl = Bundles.Files[bundlePath].Url;
        var bundle = BundleCaching.BundleCache.Instance.Get(bundleUrl);
        var isNative = bundle.IsNativeResource;
        if (!isNative)
        {
            bundle.Load(false);
            // Polled each frame; if Bundles.AllowLoad is turned off meanwhile, as Bundles.Clean
            // does, the load is abandoned and waiters get default(T).
            while (!bundle.IsCreated)
            {
                if (!Bundles.AllowLoad)
                {
                    bundle.Unload(false);
                    ExecuteWaiters(bundlePath, default(T));
                    yield break;
                }
                yield return null;
            }

            if (bundle.IsError)
            {
                bundle.Unload(false);
                // On a free-space error waiters are fired with no asset and the loading slot is
                // released.
                if (bundle.IsFreeSpaceError)
                {
                    CoreBase.Game.FreeSpaceError(100);
                    ExecuteWaiters(bundlePath, default(T));
                    yield break;
                }
                CoreBase.LogWarning("WWW download error: '{0}'.\nmodel_path: '{1}'", bundle.Error, bundleUrl);
                ExecuteWaiters(bundlePath, default(T));
                yield break;
            }
        }

        UnityEngine.Object[] objs = null;
        if (!isNative)
        {
            // For an array T the bundle is searched for the element type, e.g. Sprite for
            // Sprite[].
            objs = typeof(Array).IsAssignableFrom(typeof(T)) ? bundle.Asset.LoadAllAssets(typeof(T).GetElementType()) : bundle.Asset.LoadAllAssets(typeof(T));
            if (objs == null || objs.Length == 0)
            {
                CoreBase.LogWarning("Asset of type {0} was not found at: {1}", typeof(T), bundleUrl);
                bundle.Unload(false);
                ExecuteWaiters(bundlePath, default(T));
                yield break;
            }
        }

        var abRef = new AssetRef<T>(bundlePath, version);
        _dictionary[bundlePath] = abRef;

        if (!isNative && typeof(Array).IsAssignableFrom(typeof(T)))
        {
            // Every object found is copied into a new typed array, so three sprites become a
            // Sprite[3].
            Array _lRes = Array.CreateInstance(typeof(T).GetElementType(), objs.Length);
            Array.Copy(objs, _lRes, objs.Length);
            abRef.Asset = (T)Convert.ChangeType(_lRes, typeof(T));
        }
        else if (bundle.IsNativeResource)
        {
            abRef.Asset = LoadResource(bundle.GetNaticeResourcePath());
        }
        else if (bundle.Asset != null && bundle.Asset.mainAsset != null && bundle.Asset.mainAsset.GetType() == typeof(T))
        {
            abRef.Asset = (T)Convert.ChangeType(bundle.Asset.mainAsset, typeof(T));
        }
        else if (objs != null)
        {
            abRef.Asset = (T)Convert.ChangeType(objs[0], typeof(T));
        }
        bundle.Unload(false);
        // Every waiter of this load, including the caller who started it, adds one counted
        // reference.
        abRef.Counter += _waiters.ContainsKey(bundlePath) ? _waiters[bundlePath].Count : 1;

        ExecuteWaiters(bundlePath, abRef.Asset);
    }

#endregion

#region Utility methods

    private void ExecuteWaiters(string bundlePath, T asset)
    {
        // Every run that took a slot ends here once, giving it back and starting queued loads
        // until the cap is reached. A started queued request that joins or reuses another load
        // takes no slot, so the loop goes on.
        currLoadingCount--;
        while (currLoadingCount < MAX_LOAD_COUNT && _loadersQueue.Count > 0)
        {
            StartCoroutine(_loadersQueue.Dequeue());
        }
		// Clean may have emptied _waiters during the load, leaving nobody to call.
		if (!_waiters.ContainsKey(bundlePath))
            return;

        var waiters = _waiters[bundlePath];
        for (var i = 0; i < waiters.Count; i++)
        {
            var w = waiters[i];
            ExecuteWaiter(w, asset);
        }
		
        waiters.Clear();
        _waiters.Remove(bundlePath);
	}

    /// <summary>
    /// Hands back the stored asset and adds one reference for this caller.
    /// </summary>
    private void GiveStoredAsset(LoadWaiter<T> waiter, string bundlePath)
    {
        // Taking a reference cancels a pending timed unload, and the count rises again from zero.
        _unloadingAsset.Remove(bundlePath);
        var abRef = _dictionary[bundlePath];
        abRef.Counter++;
        ExecuteWaiter(waiter, abRef.Asset);
    }

    /// <summary>
    /// Loads a built-in resource. For array types every object of the element type at the path is
    /// loaded and copied into a typed array.
    /// </summary>
    private static T LoadResource(string path)
    {
        if (typeof (Array).IsAssignableFrom(typeof (T)))
        {
            UnityEngine.Object[] _lLoadedAssets = Resources.LoadAll(path, typeof(T).GetElementType());
            Array _lRes = Array.CreateInstance(typeof(T).GetElementType(), _lLoadedAssets.Length);
            Array.Copy(_lLoadedAssets, _lRes, _lLoadedAssets.Length);
            return (T)Convert.ChangeType(_lRes, typeof(T));
        }
        return (T)Convert.ChangeType(Resources.Load(path, typeof(T)), typeof(T));
    }

	private static void ExecuteWaiter(LoadWaiter<T> waiter, T asset)
	{
		// A null waiter is skipped; GiveStoredAsset still counts its reference.
		if (waiter != null) 
			waiter.FireCallback(asset);
	}

	private static void DelayedResourceUnload()
	{
		// Schedules CoreBase.UnloadUnusedAssets through Helper.Wait under the key
		// "AssetsLoader.Unload", the key Bundles.Clean passes to Helper.StopWait.
		Helper.Wait(1, CoreBase.UnloadUnusedAssets, "AssetsLoader.Unload");
	}

#endregion
}
