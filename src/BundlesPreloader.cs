/*
 * Downloads and prepares the game's remote content at startup as one chain of Unity coroutines,
 * started by Preload. The chain fetches a version- and platform-specific main.json and applies its
 * settings. It then opens the bundle cache, loads and parses a file list, drops cached bundles no
 * longer listed, downloads the required uncached bundles up to ten at a time, starts the
 * dictionary load and finally loads the shared-data bundle. Stages pass their results through
 * instance fields (_mainJson, _filesAssetUrl, _filesJson, _filesForLoading, the byte counters and
 * _errorFlag) rather than return values, so each stage must run after the one that fills its
 * inputs. The completion callback runs only once the last stage has set Bundles.IsPreloadDone.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Ionic;
using Ionic.Zlib;
using BundleCaching;
using Debug = UnityEngine.Debug;
using Time = UnityEngine.Time;
using SimpleJson;

#endregion

public class BundlesPreloader : MonoBehaviour
{
    #region Fields

    // Const
    private const int MAX_LOADING_COUNT = 10;
    /// <summary>
    /// Key into Bundles.Files for the bundle loaded last and handed to CityView_v2; the shared-data
    /// stage fails if the file list has no entry with exactly this key.
    /// </summary>
    private const string SHARED_DATA_URL = "resources/buildings/shared_data.unity3d";

    // Runtime
    private int _currLoadingCount;
    /// <summary>
    /// Number of downloads that finished without error; the loading stage waits until this equals
    /// _filesForLoading.Count.
    /// </summary>
    private int _loadedCount;

    /// <summary>
    /// Required files that are neither cached, shipped in Resources, nor the dictionary export.
    /// Filled by PreloadAssetsPrepareLoadingCoroutine, cleared at the start of each run and set to
    /// null when the run ends.
    /// </summary>
    private List<FileDefinition> _filesForLoading;

    /// <summary>
    /// Sum of the declared sizes of queued files, in bytes; zero means there is nothing to download
    /// and the loading stage is skipped.
    /// </summary>
    private ulong _totalMemory;
    /// <summary>
    /// Bytes counted toward the progress bar, including the partial progress of downloads still in
    /// flight.
    /// </summary>
    private ulong _loadedMemory;

    /// <summary>
    /// Shared failure signal between stages and concurrent downloads; several stages reset it to
    /// false at their start, so it reflects the most recent stage.
    /// </summary>
    private bool _errorFlag;

    /// <summary>
    /// Parsed main.json; it stays null after a failed download or parse, which stops
    /// PreloadCoroutine.
    /// </summary>
    private SimpleJson.JSONNode _mainJson;
    /// <summary>
    /// Bundle URL of the file list, taken from main.json's "files" key; an empty value stops the
    /// run.
    /// </summary>
    private string _filesAssetUrl;
    /// <summary>
    /// Parsed file list, one object per file; null means loading failed or the list was empty.
    /// </summary>
    private SimpleJson.JSONArray _filesJson;

    /// <summary>
    /// Fastest and slowest single download time in seconds; they start at the float extremes so the
    /// first measured time replaces both.
    /// </summary>
    private double _minTime = float.MaxValue;
    private double _maxTime = float.MinValue;

    /// <summary>
    /// True while a dictionary load started by StartDownloadDictionary is pending; polling
    /// coroutines read it and the load callbacks clear it.
    /// </summary>
    private volatile bool _isDictionaryLoad;
    #endregion

    #region Game code

    /// <summary>
    /// Logs a start event, then runs the whole preload as a coroutine on this component, so the
    /// call returns at once and callback runs later, and only on success.
    /// </summary>
    public void Preload(Action callback)
    {
        if (CoreBase.GoogleAnalytics != null)
        {
            CoreBase.GoogleAnalytics.LogEvent(
                    CoreBase.FirstRun ? "register" : "connect",
                    "000_main_start",
                    string.Empty,
                    0);
        }

        CoreBase.Log("Start preloading");
        StartCoroutine(PreloadCoroutine(callback));
    }

    private IEnumerator PreloadCoroutine(Action callback)
    {
        yield return null;

        // Resets counters and flags so a repeated call starts clean; _filesForLoading may be null
        // here because a finished run sets it to null.
        _loadedCount = 0;
        _totalMemory = 0;
        _loadedMemory = 0;
        _currLoadingCount = 0;
        _errorFlag = false;

        if (_filesForLoading == null)
        {
            _filesForLoading = new List<FileDefinition>();
        }
        else
        {
            _filesForLoading.Clear();
        }

        // Cleared so a flag left from an earlier run cannot trigger the callback; only
        // PreloadAssetsLoadSharedDataCoroutine sets it back to true.
        Bundles.IsPreloadDone = false;
        _filesJson = null;

        // Each stage runs as a nested coroutine and is awaited. Stages return nothing, so the null
        // or empty checks after them are how a stage reports failure.
        var yieldCoroutine = StartCoroutine(LoadMainJsonCoroutine());
        yield return yieldCoroutine;

        if (_mainJson == null)
            yield break;

        yieldCoroutine = StartCoroutine(ParseMainJsonCoroutine());
        yield return yieldCoroutine;

        if (string.IsNullOrEmpty(_filesAssetUrl))
            yield break;

        // Requires more than 1 MiB (1,048,576 bytes) free before opening the cache; at exactly 1
        // MiB the run stops with a free space error.
        ulong free = BundleCache.GetDiskFreeSpace();
        if (free <= 1024 * 1024)
        {
            _errorFlag = true;
            CoreBase.Game.FreeSpaceError(100);
            yield break;
        }

        if (!BundleCache.Create())
        {
            _errorFlag = true;
            CoreBase.Game.FreeSpaceError(100);
            yield break;
        }

        // Polls once per frame until the cache reports ready, because CheckVersion and every later
        // stage use BundleCache.Instance.
        while (!BundleCache.Instance.IsReady)
            yield return null;

        // Runs before any bundle is read, so a cache folder from an install with no stored version
        // is cleared before use.
        CheckVersion();

        yieldCoroutine = StartCoroutine(LoadFilesAssetCoroutine());
        yield return yieldCoroutine;

        if (_filesJson == null)
            yield break;

        yieldCoroutine = StartCoroutine(RemoveUnusedAssetsCoroutine());
        yield return yieldCoroutine;

        yieldCoroutine = StartCoroutine(PreloadAssetsCoroutine());
        yield return yieldCoroutine;

        // Drops the parsed JSON and the list before garbage collection so their memory can be
        // reclaimed; the next run recreates the list.
        _filesForLoading = null;
        _mainJson = null;
        _filesJson = null;

        CoreBase.GCCollect();
        CoreBase.UnloadUnusedAssets();

        // Any failure inside the asset stages leaves IsPreloadDone false, so callback is skipped
        // and the error shown by the failing stage stands.
        if (!Bundles.IsPreloadDone)
            yield break;

        callback();
    }

    #region Main.JSON

    /// <summary>
    /// Builds the main.json URL from the configured root, the app version and the platform. It
    /// downloads the file and parses it on a background job into _mainJson.
    /// </summary>
    private IEnumerator LoadMainJsonCoroutine()
    {

        _mainJson = null;

        string mainJsonUrl = CoreBase.Params.MainJsonRoot;

        // Example: with root R, version 1.2.3 on an iPhone with LowTexturesConfig set, the URL
        // becomes R + "versions/1.2.3/ios_pvrtc_low/main.json"; with no Version the version part
        // is left out.
        string version = string.Empty;
        if (CoreBase.Params.Version != null)
            version = string.Format("versions/{0}.{1}.{2}", CoreBase.Params.Version.Major, CoreBase.Params.Version.Minor, CoreBase.Params.Version.Build);

        mainJsonUrl += version;

        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                mainJsonUrl += "/ios_pvrtc";
                // ReSharper disable once InvertIf
                if (CoreBase.Params.LowTexturesConfig)
                {
                    mainJsonUrl += "_low";
                }
                break;
            case RuntimePlatform.WebGLPlayer:
                mainJsonUrl += "/webgl";
                break;
            // Every platform other than iPhone and WebGL gets an "and_" folder named after the
            // configured texture compression.
            default:
                mainJsonUrl += "/and_" + CoreBase.Params.TextureCompression;
                break;
        }
        mainJsonUrl += "/main.json";

        // Resets the load screen to an empty white progress bar before the first step.
        Ngui.gui.LoadScreenPanel.Progress = 0f;
        Ngui.gui.LoadScreenPanel.Text = string.Empty;
        Ngui.gui.LoadScreenPanel.ProgressVisible = true;
        Ngui.gui.LoadScreenPanel.WaitAnimationVisible = true;
        Ngui.gui.LoadScreenPanel.Color = Color.white;

        if (CoreBase.Params.IsDebug)
        {
            Ngui.gui.LoadScreenPanel.DebugText = "Downloading main.json";
        }

        yield return null;

        // Appends the current UTC tick count as a query, so each request has a distinct URL and an
        // earlier cached copy is not returned.
        String uniqueUrl = mainJsonUrl + "?hash=" + DateTime.UtcNow.Ticks;

        CoreBase.Log("Downloading main.json: {0}", uniqueUrl);

        using (var www = new WWW(uniqueUrl))
        {
            yield return www;

            // On a download error _mainJson stays null, which makes PreloadCoroutine stop.
            if (www.error != null)
            {
                CoreBase.LogWarning("WWW download:'{0}'.\nMain JSON: '{1}'", www.error, mainJsonUrl);
                CoreBase.Game.ConnectionError("Failed to load resources", string.Format("'{0}'.\nMain JSON: '{1}'", www.error, mainJsonUrl));

                if (CoreBase.GoogleAnalytics != null)
                {
                    CoreBase.GoogleAnalytics.LogEvent(
                        CoreBase.FirstRun ? "register" : "connect",
                        "020_main_failed",
                        string.Format("Failed to load resources '{0}'. Main JSON: '{1}'", www.error, mainJsonUrl),
                        0);
                }

                yield break;
            }

            CoreBase.Log("Parsing main.json");
            if (CoreBase.Params.IsDebug)
            {
                Ngui.gui.LoadScreenPanel.DebugText = "Parsing main.json";
            }
            yield return null;

            // The byte array is taken from www into a local before the job starts, so the
            // background parse does not reach the WWW object itself.
            var bytes = www.bytes;
            var thread =
                    ThreadHelper.CreateJob(
                            () =>
                            {
                                return SimpleJson.JSON.Parse(bytes);
                            });
            // Polls the job once per frame, so the main thread keeps rendering while parsing runs.
            while (!thread.IsDone)
            {
                yield return null;
            }

            // If the parse result is not a JSONNode, the 'as' cast gives null and the run stops.
            _mainJson = thread.Result as SimpleJson.JSONNode;

            Ngui.gui.LoadScreenPanel.IncrementStep(0.1f);
        }
    }

    /// <summary>
    /// Applies main.json settings to static game state and extracts the CDN root and the file-list
    /// URL. Maintenance mode, an accepted update prompt or a missing required key ends it early.
    /// </summary>
    private IEnumerator ParseMainJsonCoroutine()
    {
        if (InAppBilling.instance )
        {
            InAppBilling.instance.IsProcessing = false;
        }
        // Cleared first, so any early exit below leaves _filesAssetUrl empty, which is the signal
        // PreloadCoroutine checks to stop.
        Bundles.RootPath = string.Empty;
        _filesAssetUrl = string.Empty;

        if (_mainJson.ContainsKey("maintenance"))
        {
            var maintenance = _mainJson["maintenance"];

            // Maintenance mode needs both the "enabled" key and a true value; a missing key counts
            // as off.
            var isMaintenance = maintenance.ContainsKey("enabled") && maintenance["enabled"].AsBool;

            if (isMaintenance)
            {
                PanelManager.ShowMaintenance();

                yield break;
            }
        }

        if (_mainJson.ContainsKey("fbGroup"))
        {
            HelpBlock.FBGroupnUrl = _mainJson["fbGroup"].Value;
        }

        if (_mainJson.ContainsKey("helpRu"))
        {
            HelpBlock.HelpUrlRu = _mainJson["helpRu"].Value;
        }

        if (_mainJson.ContainsKey("helpEn"))
        {
            HelpBlock.HelpUrlEn = _mainJson["helpEn"].Value;
        }
        if (_mainJson.ContainsKey("supportEn"))
        {
            HelpBlock.QuestionUrlEn = _mainJson["supportEn"].Value;
        }
        if (_mainJson.ContainsKey("supportRu"))
        {
            HelpBlock.QuestionUrlRu = _mainJson["supportRu"].Value;
        }
        if (_mainJson.ContainsKey("bankUpdateTime"))
        {
            BankManager.TimeToRefreshAvailable = _mainJson["bankUpdateTime"].AsInt;
        }

        if (_mainJson.ContainsKey("supportTiketSystem"))
        {
            var sts = _mainJson["supportTiketSystem"];

            // The ticket system flag is only ever set to true here; a false or missing value
            // leaves the earlier setting unchanged.
            if (sts.ContainsKey("enabled") && sts["enabled"].AsBool)
            {
                HelpBlock.SupportTiketSystemEnabled = sts["enabled"].AsBool;

                if (sts.ContainsKey("stsUrl"))
                {
                    HelpBlock.SupportTiketSystemUrl = sts["stsUrl"].Value;
                }

            }
        }

        if (_mainJson.ContainsKey("newHelpURL"))
        {
            HelpBlock.SetNewHelpURL(_mainJson["newHelpURL"]);
        }
        if (_mainJson.ContainsKey("newQuestionURL"))
        {
            HelpBlock.SetNewnewQuestionURL(_mainJson["newQuestionURL"]);
        }

        if (_mainJson.ContainsKey("update"))
        {
            var update = _mainJson["update"];

            // The update prompt is shown only when "enabled" is true and both "url" and "required"
            // are present.
            if (
                    update.ContainsKey("enabled")
                    && update["enabled"].AsBool
                    && update.ContainsKey("url")
                    && update.ContainsKey("required")
                    )
            {
                var urlToUpdate = (string)update["url"];
                var isRequired = update["required"].AsBool;

                // show update request
                if (update["enabled"].AsBool)
                {
                    PanelManager.ShowUpdate(urlToUpdate, isRequired);
                    // Waits frame by frame while the dialog is open. If the user declined the
                    // update, preload continues; any other close quits the application.
                    while (UpdateDialog.IsOpened)
                    {
                        yield return new WaitForEndOfFrame();
                    }

                    if (UpdateDialog.IsNotUpdateClicked)
                    {
                        yield return null;
                    }
                    else
                    {
                        Application.Quit();
                        yield break;
                    }
                }
            }
        }

        yield return null;

        // Obtain CDN root path
        Bundles.RootPath = _mainJson["cdn"]
                .Value.Replace('\\', '/');

        if (string.IsNullOrEmpty(Bundles.RootPath))
        {
            CoreBase.Game.ConnectionError("Empty root CDN path", string.Empty);
            yield break;
        }

        yield return null;

        CoreBase.Log("CDN root : {0}", Bundles.RootPath);
        yield return null;

        // Obtain files asset file path
        _filesAssetUrl = _mainJson["files"].Value;

        if (string.IsNullOrEmpty(_filesAssetUrl))
        {
            CoreBase.Game.ConnectionError("Empty asset file path", string.Empty);
            yield break;
        }

        yield return null;

        CoreBase.Log("Asset file path: {0}", _filesAssetUrl);
        yield return null;

        // When a server section is present, its ip and port overwrite the connection parameters.
        if (_mainJson.ContainsKey("server"))
        {
            CoreBase.Params.Ip = _mainJson["server"]["ip"].Value;
            CoreBase.Params.Port = _mainJson["server"]["port"].AsInt;
        }

        if (_mainJson.ContainsKey("brokenProfiles"))
        {
            CoreBase.Params.BrokenProfiles = _mainJson["brokenProfiles"].AsArray;
        }

        if (_mainJson.ContainsKey("rate"))
        {
            // When a rate section exists, all five star keys are read without checking that they
            // are present.
            CoreBase.Params.RateUsEnabled = _mainJson["rate"]["enabled"].AsBool;

            RateUsContent.OneStarUrl = _mainJson["rate"]["stars"]["1"].Value;
            RateUsContent.TwoStarUrl = _mainJson["rate"]["stars"]["2"].Value;
            RateUsContent.ThreeStarUrl = _mainJson["rate"]["stars"]["3"].Value;
            RateUsContent.FourStarUrl = _mainJson["rate"]["stars"]["4"].Value;
            RateUsContent.FiveStarUrl = _mainJson["rate"]["stars"]["5"].Value;
        }

        if (_mainJson.ContainsKey("faq"))
        {
            // An empty faq value keeps the previously configured FAQ URL; the URL in use is logged
            // either way.
            var faq = _mainJson["faq"].Value;

            if (!String.IsNullOrEmpty(faq))
                CoreBase.Params.FaqUrl = faq;
        }

        CoreBase.LogWarning("Use faq url: {0}", CoreBase.Params.FaqUrl);

        yield return null;
    }

    #endregion

    #region MD5Files

    /// <summary>
    /// Loads the file-list bundle through the bundle cache, checks that it holds a TextAsset, and
    /// parses it on a background job into _filesJson.
    /// </summary>
    private IEnumerator LoadFilesAssetCoroutine()
    {
        CoreBase.Log("Loading files asset");
        Bundle bundle = BundleCache.Instance.Get(_filesAssetUrl);
        bundle.Load(false);

        // Waits for the bundle to be created; success or failure is then read from IsError.
        while (!bundle.IsCreated)
            yield return null;

        if (bundle.IsError)
        {
            // A free-space failure shows only the space error and returns, without the warning log
            // or analytics event of other errors.
            if (bundle.IsFreeSpaceError)
            {
                CoreBase.Game.FreeSpaceError(100);
                yield break;
            }
            
            CoreBase.LogWarning("WWW download:'{0}'.\nMD5Files JSON: '{1}'", bundle.Error, _filesAssetUrl);
            CoreBase.Game.ConnectionError("Failed to load resources", string.Format("'{0}'.\nMD5Files JSON: '{1}'", bundle.Error, _filesAssetUrl));

            if (CoreBase.GoogleAnalytics != null)
            {
                CoreBase.GoogleAnalytics.LogEvent(
                        CoreBase.FirstRun ? "register" : "connect",
                        "020_main_failed",
                        string.Format("Failed to load resources '{0}'. MD5Files JSON: '{1}'", bundle.Error, _filesAssetUrl),
                        0);
            }

            yield break;
        }

        if (bundle.Asset == null)
        {
            CoreBase.LogWarning("Empty MD5 file bundle: {0}", _filesAssetUrl);
            CoreBase.Game.ConnectionError("Failed to load resources", string.Format("Empty MD5 file bundle: {0}", _filesAssetUrl));

            if (CoreBase.GoogleAnalytics != null)
            {
                CoreBase.GoogleAnalytics.LogEvent(
                        CoreBase.FirstRun ? "register" : "connect",
                        "020_main_failed",
                        string.Format("Failed to load resources '{0}'. Empty MD5 file bundle", _filesAssetUrl),
                        0);
            }

            yield break;
        }

        yield return null;

        CoreBase.Log("Parsing files.json");
        if (CoreBase.Params.IsDebug)
        {
            Ngui.gui.LoadScreenPanel.DebugText = "Parsing files.json";
        }

        yield return null;

        // mainAsset is cast with 'as', so any other asset type gives null and takes the error path
        // after unloading the bundle.
        var textAssets = bundle.Asset.mainAsset as TextAsset;
        if (!textAssets)
        {
            bundle.Unload(true);

            CoreBase.LogWarning("MD5 file bundle is not text asset: {0}", _filesAssetUrl);
            CoreBase.Game.ConnectionError("Failed to load resources", string.Format("MD5 file bundle is not text asset: {0}", _filesAssetUrl));

            if (CoreBase.GoogleAnalytics != null)
            {
                CoreBase.GoogleAnalytics.LogEvent(
                        CoreBase.FirstRun ? "register" : "connect",
                        "020_main_failed",
                        string.Format("Failed to load resources '{0}'. MD5 file bundle is not text asset", _filesAssetUrl),
                        0);
            }

            yield break;
        }

        // The text's bytes are taken before the job starts; the bundle is unloaded only after the
        // parse job completes.
        var assetContent = textAssets.bytes;
        var thread =
                ThreadHelper.CreateJob(
                        () =>
                        {
                            return SimpleJson.JSON.Parse(assetContent).AsArray;
                        });
        while (!thread.IsDone)
        {
            yield return null;
        }

        bundle.Unload(true);
        yield return null;

        _filesJson = thread.Result as SimpleJson.JSONArray;
        // The progress step is added whether or not parsing succeeded.
        Ngui.gui.LoadScreenPanel.IncrementStep(0.2f);
        // A null list and an empty list are treated alike: _filesJson is reset to null, which
        // stops PreloadCoroutine.
        if (_filesJson == null || _filesJson.Count == 0)
        {
            _filesJson = null;

            CoreBase.LogWarning("Failed to parse MD5 file or MD5 file is empty:{0}", _filesAssetUrl);
            CoreBase.Game.ConnectionError("Failed to load resources", string.Format("Failed to parse MD5 file or MD5 file is empty:{0}", _filesAssetUrl));

            if (CoreBase.GoogleAnalytics != null)
            {
                CoreBase.GoogleAnalytics.LogEvent(
                        CoreBase.FirstRun ? "register" : "connect",
                        "020_main_failed",
                        string.Format("Failed to load resources '{0}'. Failed to parse MD5 file or MD5 file is empty", _filesAssetUrl),
                        0);
            }
        }
        else if (CoreBase.GoogleAnalytics != null)
        {
            CoreBase.GoogleAnalytics.LogEvent(
                    CoreBase.FirstRun ? "register" : "connect",
                    "020_main_success",
                    string.Empty,
                    0);
        }
    }

    /// <summary>
    /// Removes cached bundles whose keys no longer appear among the file list's "url" values,
    /// except the file-list bundle itself.
    /// </summary>
    private IEnumerator RemoveUnusedAssetsCoroutine()
    {
        // Used as a set of listed URLs for constant-time lookups while scanning the cache.
        var dict = new Dictionary<string, bool>();
        for (int i = 0; i < _filesJson.Count; i++)
        {
            dict[_filesJson[i]["url"].Value] = true;
        }

        yield return null;

        var bundlesToRemove = new List<Bundle>();

        var bundles = BundleCache.Instance.Bundles;
        int counter = 0;
        // Collects candidates first and removes them afterwards, so the cache's collection is not
        // changed during the enumeration; yields every 100 entries to spread the scan over frames.
        foreach (var bundlePair in bundles)
        {
            counter++;
            if (counter % 100 == 0) 
                yield return null;

            if (dict.ContainsKey(bundlePair.Key))
                continue;

            // Keys ending in files.unity3d are kept even when unlisted, so the file-list bundle
            // just loaded is not removed.
            if (bundlePair.Key.EndsWith("files.unity3d"))
                continue;

            bundlesToRemove.Add(bundlePair.Value);
        }

        yield return null;

        CoreBase.Log("RemoveUnusedAssetsCoroutine: {0}", bundlesToRemove.Count);
        // Removes one bundle per frame.
        for (int i = 0; i < bundlesToRemove.Count; i++)
        {
            var bundle = bundlesToRemove[i];
            CoreBase.Log("Remove asset: {0}", bundle);
            BundleCache.Instance.Remove(bundle);
            yield return null;
        }

        // Example: 9 removals return here; 10 or more also run Caching.CleanCache and wait one
        // second.
        if (bundlesToRemove.Count < MAX_LOADING_COUNT)
            yield break;

        CoreBase.LogWarning("Clear cache!");
        Caching.CleanCache();

        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Compares the running version with the one stored in PlayerPrefs under BuildVersion. A
    /// missing stored value clears the bundle cache folder, "1.1.1" is accepted silently, and any
    /// other difference is only logged. The current version is stored on every mismatch, so each
    /// branch runs once per version change.
    /// </summary>
    private void CheckVersion()
    {
        var currentVersion = String.Format(
                "{0}.{1}.{2}",
                CoreBase.Params.Version.Major,
                CoreBase.Params.Version.Minor,
                CoreBase.Params.Version.Build);
        var lastVersion = PlayerPrefs.GetString("BuildVersion", string.Empty);

        if (currentVersion != lastVersion)
        {
            switch (lastVersion)
            {
                case "":
                    BundleCache.Instance.ClearCacheFolder();

                    break;
                case "1.1.1":
                    break;
                default:
                    CoreBase.LogWarning(
                            "Strange version: lastVersion = {0}, currentVersion = {1}",
                            lastVersion,
                            currentVersion);
                    break;
            }

            PlayerPrefs.SetString("BuildVersion", currentVersion);
            PlayerPrefs.Save();
        }
        

    }

    #endregion

    #region Assets preloading

    /// <summary>
    /// Converts using 1024 × 1024 bytes per MB. Example: 1,572,864 bytes gives 1.5, which
    /// BytesToMBString formats as "1.50".
    /// </summary>
    private float BytesToMB(ulong bytes)
    {
        return (float)bytes / 1024 / 1024;
    }

    private string BytesToMBString(ulong bytes)
    {
        return BytesToMB(bytes).ToString("0.00");
    }

    /// <summary>
    /// Runs the asset stages in order: build Bundles.Files, pick the files to download, start the
    /// dictionary load, download, load shared data and flush the cache. Each failure reports and
    /// stops.
    /// </summary>
    private IEnumerator PreloadAssetsCoroutine()
    {
        if (CoreBase.GoogleAnalytics != null)
        {
            CoreBase.GoogleAnalytics.LogEvent(
                    CoreBase.FirstRun ? "register" : "connect",
                    "030_cdn_start",
                    string.Empty,
                    0);
        }

        var yieldCoroutine = StartCoroutine(PreloadAssetsPrepareListCoroutine());
        yield return yieldCoroutine;

        if (_errorFlag)
        {
            CoreBase.Game.ConnectionError("Failed to load resources", "PreloadAssetsPrepareListCoroutine");

            if (CoreBase.GoogleAnalytics != null)
            {
                CoreBase.GoogleAnalytics.LogEvent(
                        CoreBase.FirstRun ? "register" : "connect",
                        "060_cdn_failed",
                        "Failed to load resources. PreloadAssetsPrepareListCoroutine",
                        0);
            }

            yield break;
        }

        // Guards the later stages, which read Bundles.Files, _filesJson and Bundles.RootPath
        // directly.
        if (Bundles.Files == null || Bundles.Files.Count == 0)
        {
            CoreBase.Game.ConnectionError("Failed to load resources", "PreloadAssetsCoroutine(1)");

            if (CoreBase.GoogleAnalytics != null)
            {
                CoreBase.GoogleAnalytics.LogEvent(
                        CoreBase.FirstRun ? "register" : "connect",
                        "060_cdn_failed",
                        "Failed to load resources. PreloadAssetsCoroutine(1)",
                        0);
            }

            yield break;
        }

        if (_filesJson == null || string.IsNullOrEmpty(Bundles.RootPath))
        {
            CoreBase.Game.ConnectionError("Failed to load resources", "PreloadAssetsCoroutine(2)");

            if (CoreBase.GoogleAnalytics != null)
            {
                CoreBase.GoogleAnalytics.LogEvent(
                        CoreBase.FirstRun ? "register" : "connect",
                        "060_cdn_failed",
                        "Failed to load resources. PreloadAssetsCoroutine(2)",
                        0);
            }

            yield break;
        }

        // Without write permissions the download list is never built, so _totalMemory stays 0, the
        // download stage below is skipped and the run goes straight to shared data.
        if (CoreBase.Params.HaveWritePermissions)
        {
            yieldCoroutine = StartCoroutine(PreloadAssetsPrepareLoadingCoroutine());
            yield return yieldCoroutine;

            if (_errorFlag)
            {
                CoreBase.Game.ConnectionError("Failed to load resources", "PreloadAssetsPrepareLoadingCoroutine");

                if (CoreBase.GoogleAnalytics != null)
                {
                    CoreBase.GoogleAnalytics.LogEvent(
                            CoreBase.FirstRun ? "register" : "connect",
                            "060_cdn_failed",
                            "Failed to load resources. PreloadAssetsPrepareLoadingCoroutine",
                            0);
                }

                yield break;
            }
        }

        // The dictionary load starts here and runs alongside the downloads; this coroutine does
        // not wait for it.
        StartDownloadDictionary();

        if (_totalMemory > 0) 
        {
            yieldCoroutine = StartCoroutine(PreloadAssetsLoadingCoroutine());
            yield return yieldCoroutine;
        }

        if (_errorFlag)
        {
            // Flushes the cache even after a failed download, before stopping.
            BundleCache.Instance.Flush();
            yield break;
        }

        yieldCoroutine = StartCoroutine(PreloadAssetsLoadSharedDataCoroutine());
        yield return yieldCoroutine;

        // A failed flush is treated as lack of disk space and stops the run before the shared-data
        // result is reported.
        if (!BundleCache.Instance.Flush())
        {
            _errorFlag = true;
            CoreBase.Game.FreeSpaceError(100);
            yield break;
        }

        // At this point _errorFlag comes from the shared-data stage, which resets it at its start.
        if (_errorFlag)
        {
            CoreBase.Game.ConnectionError("Failed to load resources", "PreloadAssetsLoadSharedDataCoroutine");
            if (CoreBase.GoogleAnalytics != null)
            {
                CoreBase.GoogleAnalytics.LogEvent(
                        CoreBase.FirstRun ? "register" : "connect",
                        "060_cdn_failed",
                        "Failed to load resources. PreloadAssetsLoadSharedDataCoroutine",
                        0);
            }
        }
        else if (CoreBase.GoogleAnalytics != null)
        {
            CoreBase.GoogleAnalytics.LogEvent(
                    CoreBase.FirstRun ? "register" : "connect",
                    "060_cdn_success",
                    string.Empty,
                    0);
        }
    }

    /// <summary>
    /// Fills Bundles.Files from _filesJson on a background job, keyed by each entry's "file" value,
    /// while the main thread polls for completion.
    /// </summary>
    private IEnumerator PreloadAssetsPrepareListCoroutine()
    {
        _errorFlag = false;

        if (_filesJson == null)
        {
            CoreBase.LogError("_filesJson is null");
            _errorFlag = true;
            if (CoreBase.GoogleAnalytics != null)
            {
                CoreBase.GoogleAnalytics.LogEvent(
                        CoreBase.FirstRun ? "register" : "connect",
                        "060_cdn_failed",
                        "filesJson is null",
                        0);
            }
            yield break;
        }

        // Replaces the dictionary on each run, sized up front to the list length.
        Bundles.Files = new Dictionary<string, FileDefinition>(_filesJson.Count);

        CoreBase.Log("Composing CDN files download list");
        if (CoreBase.Params.IsDebug)
        {
            Ngui.gui.LoadScreenPanel.DebugText = "Composing CDN files download list";
        }
        yield return null;

        var thread =
                ThreadHelper.CreateJob(
                        () =>
                        {
                            for (int i = 0; i < _filesJson.Count; ++i)
                            {
                                var item = _filesJson[i];

                                var def = new FileDefinition(item);
                                var url = item["file"];

                                // When two entries share a file key, a warning is logged and the
                                // later entry replaces the earlier one.
                                if (Bundles.Files.ContainsKey((string)url))
                                {
                                    CoreBase.LogWarning("Duplicated URL: {0}", url);
                                }

                                Bundles.Files[(string)url] = def;
                            }
                        });

        while (!thread.IsDone) 
        {
            yield return null;
        }
    }

    /// <summary>
    /// Walks Bundles.Files and queues each required file that is not cached, not in Resources and
    /// not the first dictionary export, summing their sizes. It then checks disk space.
    /// </summary>
    private IEnumerator PreloadAssetsPrepareLoadingCoroutine()
    {
        _errorFlag = false;

        yield return null;

        float progress = 0.20f;
        int lastProgress = 20;
        // Progress moves from 0.20 toward 0.60 across the list. With 200 files, delta is 0.002,
        // and the panel updates and the coroutine yields only when the percentage has moved by
        // more than 2, so about every 15 files. Duplicate keys make Bundles.Files shorter than
        // _filesJson, so the end value is then a little below 0.60.
        float delta = 0.40f / _filesJson.Count;

        bool searchDictionary = true;
        foreach (KeyValuePair<string, FileDefinition> filePair in Bundles.Files)
        {
            var fileDef = filePair.Value;

            if (fileDef == null || string.IsNullOrEmpty(fileDef.Url))
            {
                CoreBase.LogWarning("Problem with fileDef. It is null: {0}", fileDef == null);
                continue;
            }

            // Only the first URL containing .dictionary.export is excluded;
            // StartDownloadDictionary loads that file instead.
            bool isDictionary = searchDictionary && fileDef.Url.Contains(".dictionary.export");
            if (isDictionary)
            {
                searchDictionary = false;
            }

            // A file counts as internal when a TextAsset exists in Resources at its path with
            // ".unity3d" removed, so "a/b.unity3d" looks up "a/b".
            var internalInstance = Resources.Load(fileDef.Url.Replace(".unity3d", string.Empty)) as TextAsset;
            bool isInternal = internalInstance != null;
            bool isCached = BundleCache.Instance.IsCached(fileDef.Url);

            if (!isDictionary && !isCached && !isInternal && fileDef.Required)
            {
                _filesForLoading.Add(fileDef);
                _totalMemory += (ulong)fileDef.Size;
            }

            progress += delta;
            int curProgress = (int)(progress * 100.0f);
            if (curProgress - lastProgress > 2)
            {
                lastProgress = curProgress;
                if (Ngui.gui != null && Ngui.gui.LoadScreenPanel != null)
                {
                    Ngui.gui.LoadScreenPanel.IncrementStep(progress);
                }
                yield return null;
            }
        }

        CoreBase.Log(string.Format("Total files: {0}. Files for loading: {1}. Total memory for loading: {2}", _filesJson.Count,
                _filesForLoading.Count, _totalMemory));

        ulong freeSpace = BundleCache.GetDiskFreeSpace();
        // Needs free space above twice the download size. Example: 50 MB to download needs more
        // than 100 MB free, and the error asks for three times the size, 150 MB.
        if (_totalMemory > 0 && 2 * _totalMemory > freeSpace)
        {
            CoreBase.LogWarning("Not enough disk space for loading all content. You have : {0}. You need : 2x{1}.",
                    BytesToMBString(freeSpace), BytesToMBString(_totalMemory));

            CoreBase.Game.FreeSpaceError((ulong)BytesToMB(3 * _totalMemory));
            if (CoreBase.GoogleAnalytics != null)
            {
                CoreBase.GoogleAnalytics.LogEvent(
                        CoreBase.FirstRun ? "register" : "connect",
                        "060_cdn_failed",
                        string.Format("Not enough disk space for loading all content.  You have : {0}. You need : 2x{1}.",
                                BytesToMBString(freeSpace),
                                BytesToMBString(_totalMemory)),
                        0);
            }
            _errorFlag = true;
        }
    }

    /// <summary>
    /// Starts one LoadFileCoroutine per queued file with at most MAX_LOADING_COUNT in flight and
    /// updates the progress bar. It then waits for every download to finish or for an error.
    /// </summary>
    private IEnumerator PreloadAssetsLoadingCoroutine()
    {
        yield return null;

        var startTime = DateTime.Now;

        _minTime = float.MaxValue;
        _maxTime = float.MinValue;

        Ngui.gui.LoadScreenPanel.Color = Color.yellow;
        Ngui.gui.LoadScreenPanel.Progress = 0f;
        Ngui.gui.LoadScreenPanel.Text = string.Empty;

        for (int i = 0; i < _filesForLoading.Count; ++i)
        {
            if (_errorFlag)
                yield break;

            // Progress is _loadedMemory / _totalMemory; _totalMemory is nonzero because this stage
            // runs only when it is positive.
            Ngui.gui.LoadScreenPanel.SetProgress("Updating resources... ", (float)_loadedMemory / _totalMemory);

            // Rechecks every 0.2 s until a slot frees; a slot frees when a download succeeds.
            while (_currLoadingCount >= MAX_LOADING_COUNT)
            {
                yield return new WaitForSeconds(0.2f);

                if (_errorFlag)
                    yield break;

                Ngui.gui.LoadScreenPanel.SetProgress("Updating resources... ", (float)_loadedMemory / _totalMemory);
            }

            if (_errorFlag)
                yield break;

            var file = _filesForLoading[i];

            if (CoreBase.Params.IsDebugVerbose)
            {
                CoreBase.LogVerbose("Downloading {0}", file.Url);
                Ngui.gui.LoadScreenPanel.DebugText = string.Format("Downloading {0}", file.Url);
            }

            // Counted before the coroutine starts, so the throttle sees the new download at once.
            _currLoadingCount++;
            StartCoroutine(LoadFileCoroutine(file.Url, file.Size));
            yield return null;
        }

        // After all downloads have started, waits until each one has succeeded; an error ends the
        // wait through _errorFlag.
        while (_loadedCount < _filesForLoading.Count)
        {
            Ngui.gui.LoadScreenPanel.SetProgress("Updating resources... ", (float)_loadedMemory / _totalMemory);

            yield return new WaitForSeconds(0.2f);

            if (_errorFlag)
                yield break;
        }
        CoreBase.Log("Preloading done in {0} seconds. Min time {1:#.##}s. Max time {2:#.##}s",
                (DateTime.Now - startTime).TotalSeconds.ToString(), _minTime.ToString(), _maxTime.ToString());
    }

    /// <summary>
    /// Downloads one bundle through the cache and feeds its partial progress into _loadedMemory. It
    /// records the timing, and on success frees its slot and counts the full size.
    /// </summary>
    private IEnumerator LoadFileCoroutine(string url, int size)
    {
        yield return null;

        var startTime = DateTime.Now;

        var bundle = BundleCache.Instance.Get(url);

        bundle.Load(true);

        var loadingProgress = 0;
        while (!bundle.IsLoaded)
        {
            if (_errorFlag)
            {
                bundle.Unload(false);
                yield break;
            }

            // Replaces this file's previous partial amount with the current one. For size 1000,
            // progress 0.4 and then 0.7 counts 400 and then 700, never both.
            _loadedMemory -= (ulong)loadingProgress;
            loadingProgress = (int)(bundle.LoadingProgress * size);
            _loadedMemory += (ulong)loadingProgress;

            yield return null;
        }
        // Removes the partial amount, so the full size added on success is not counted twice.
        _loadedMemory -= (ulong)loadingProgress;

        var downloadSeconds = (DateTime.Now - startTime).TotalSeconds;
        if (downloadSeconds < _minTime)
            _minTime = downloadSeconds;

        if (downloadSeconds > _maxTime)
            _maxTime = downloadSeconds;

        CoreBase.LogVerbose("Download time {0:#.##}s for '{1}'\nMin time {2:#.##}s. Max time {3:#.##}s",
                downloadSeconds, url, _minTime, _maxTime);

        if (bundle.IsError)
        {
            // A free-space failure reports three times the remaining bytes in MB. Both error paths
            // set _errorFlag, which stops the other downloads and the loading loop at their next
            // check.
            if (bundle.IsFreeSpaceError)
            {
                _errorFlag = true;
                CoreBase.Game.FreeSpaceError((ulong)BytesToMB(3 * (_totalMemory - _loadedMemory)));
            }
            
            CoreBase.LogWarning("WWW download:'{0}'.\nfile path: '{1}'", bundle.Error, url);

            _errorFlag = true;
            CoreBase.Game.ConnectionError("Failed to load resources", string.Format("file: '{0}'", url));
        }
        else
        {
            _currLoadingCount--;
            _loadedCount++;

            _loadedMemory += (ulong)size;
        }

        bundle.Unload(false);
    }

    /// <summary>
    /// Loads the shared-data bundle listed under SHARED_DATA_URL and gives it to CityView_v2. On
    /// success it sets Bundles.IsPreloadDone, the value PreloadCoroutine checks before calling
    /// back.
    /// </summary>
    private IEnumerator PreloadAssetsLoadSharedDataCoroutine()
    {
        yield return null;

        _errorFlag = false;

        if (!Bundles.Files.ContainsKey(SHARED_DATA_URL))
        {
            CoreBase.LogError("Can't file shared data item in Bundles list");
            _errorFlag = true;
            yield break;
        }

        var fileDef = Bundles.Files[SHARED_DATA_URL];
        // The bundle is fetched by the definition's Url, not by the lookup key.
        var bundle = BundleCache.Instance.Get(fileDef.Url);

        CoreBase.Log("Downloading or loading from cache skinned-atlas : {0}", bundle.Url);
        bundle.Load(false);

        while (!bundle.IsCreated)
            yield return null;
        
        CoreBase.Log("Downloading or loading from cache skinned-atlas : {0} finished", bundle.Url);

        if (bundle.IsError)
        {
            CoreBase.LogWarning("Failed download:'{0}'.\nUrl: '{1}'", bundle.Error, bundle.Url);
            CoreBase.Game.ConnectionError("Failed to load resources", string.Format("'{0}'.\nUrl: '{1}'", bundle.Error, bundle.Url));
            yield break;
        }

        if (bundle.Asset == null)
        {
            CoreBase.LogWarning("Empty asset:'{0}'.\nUrl: '{1}'", bundle.Error, bundle.Url);
            CoreBase.Game.ConnectionError("Failed to load resources", string.Format("Empty asset:'{0}'.\nUrl: '{1}'", bundle.Error, bundle.Url));
            yield break;
        }

        CityView_v2.Instance.SharedAssetsBundle = bundle;

        yield return null;

        if (CoreBase.Params.IsDebug)
        {
            Ngui.gui.LoadScreenPanel.DebugText = "Finish preloading";
        }

        Ngui.gui.LoadScreenPanel.Color = Color.white;
        Ngui.gui.LoadScreenPanel.IncrementStep(0.6f);

        yield return null;

        // Set last, so IsPreloadDone is true only when every earlier check in this stage passed.
        Bundles.IsPreloadDone = true;
    }

#endregion

    #endregion

    #region Dictionary


    /// <summary>
    /// Starts loading the dictionary bundle through Bundles.Configs, then parses it on a background
    /// job into CoreBase.Game.Dictionary and fills the data that depends on it. Returns at once
    /// when a load is already pending.
    /// </summary>
    public void StartDownloadDictionary()
    {
        if (_isDictionaryLoad)
        {
            return;
        }
        CoreBase.Log("Download Dictionary");
        if (CoreBase.GoogleAnalytics != null)
        {
            CoreBase.GoogleAnalytics.LogEvent(CoreBase.FirstRun ? "register" : "connect",
                                                     "061_dict_start",
                                                     string.Empty,
                                                     0);
        }
        // Set before the load starts and cleared only in the callbacks, so the guard above and
        // WaitDownloadDictionaryCoroutine see the load as pending the whole time.
        _isDictionaryLoad = true;
        // Cleared so that a failed load leaves Dictionary null, which
        // WaitDownloadDictionaryCoroutine reports as a failure.
        CoreBase.Game.Dictionary = null;
        ConfigsLoader configsLoader = Bundles.Configs;
        var loadWaiter = new LoadWaiter<TextAsset>
        {
                Preload = false,
                sender = this,
                Callback = delegate(TextAsset dictionary) {
                    if (dictionary == null)
                    {
                        CoreBase.LogWarning("Failed to load dictionary");
                        // Resetting the flag on a null asset lets a later call start a new load.
                        _isDictionaryLoad = false;
                        return;
                    }
                    CoreBase.Log("Parsing dictionary");
                    // The bytes are taken before the asset is unloaded; the parse job works from
                    // them.
                    var byteReader = dictionary.bytes;
                    Bundles.Configs.UnloadAsset(CoreBase.Params.DictionaryBundleUrl);
                    // Parsing and FillDependentData run in the first delegate; _isDictionaryLoad
                    // is cleared only in the second.
                    ThreadHelper.WaitJob(delegate {
                        CoreBase.Game.Dictionary = new DictionaryInfo.Dictionary();
                        CoreBase.Game.Dictionary.Parse(byteReader);
                        FillDependentData();
                    }, delegate {
                        CoreBase.Log("Dictionary parsed");
                        _isDictionaryLoad = false;
                    });
                }
        };
        configsLoader.Load(loadWaiter, CoreBase.Params.DictionaryBundleUrl, false, 1);
    }

    /// <summary>
    /// Waits frame by frame until no dictionary load is pending. A null Dictionary afterwards sets
    /// _errorFlag and logs a failure event.
    /// </summary>
    public IEnumerator WaitDownloadDictionaryCoroutine()
    {
        _errorFlag = false;
        while (_isDictionaryLoad)
        {
            yield return null;
        }
        if (CoreBase.Game.Dictionary == null)
        {
            _errorFlag = true;
            if (CoreBase.GoogleAnalytics != null)
            {
                CoreBase.GoogleAnalytics.LogEvent(CoreBase.FirstRun ? "register" : "connect",
                    "064_dict_failed",
                    "Dictionary is null",
                    0);
            }
        }
    }

    /// <summary>
    /// Called from the dictionary parse job after Dictionary.Parse has run.
    /// </summary>
    private static void FillDependentData()
    {
        Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusHelper.FillAll();
    }
    #endregion

}
