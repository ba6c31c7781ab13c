using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The client's start, on the scene's "Core" object next to Parameters, Game and the GuiManager.
/// Awake creates the connections and the server plugins; Start makes the views and the managers,
/// and then begins the game: preload, language texts, the first time the game's subscriptions to
/// the server (which let the views activate) and the GUI, then Game.StartGame. BeginGame also restarts it. Every frame the socket's events and the finished
/// worker jobs are handed to the main thread.
/// </summary>
public class CoreBase : MonoBehaviour
{
    public static CoreBase Instance { get; private set; }

    public static Game Game { get; private set; }

    public static ServerController Server { get; private set; }

    public static ServerSocket Socket { get; private set; }

    public static Parameters Params { get; private set; }

    public static GuiManager GuiManager { get; private set; }

    /// <summary>
    /// Left null: the client sends no analytics.
    /// </summary>
    public static IAnalytics GoogleAnalytics { get; private set; }

    /// <summary>
    /// True when no profile was saved yet, so this is the first start on the device.
    /// </summary>
    public static bool FirstRun { get; private set; }

    /// <summary>
    /// Application.persistentDataPath, kept for worker threads.
    /// </summary>
    public static string PersistentDataPath { get; private set; }

    /// <summary>
    /// From BeginGame until Game starts the connections.
    /// </summary>
    public bool IsPreloading { get; set; }

    /// <summary>
    /// Set when the game has started for the first time.
    /// </summary>
    public bool IsFirstLoadDone { get; private set; }

    public bool AllowForegroundLoad { get; set; }

    private bool _begun;

    private bool _guiInitialized;

    protected virtual void Awake()
    {
        Instance = this;
        AllowForegroundLoad = true;

        Params = GetComponent<Parameters>();
        if (Params.Version == null)
        {
            Params.Version = new Version(Params.VersionValue);
        }

        PersistentDataPath = Application.persistentDataPath;
        FirstRun = !StorageHelper.FileExists("profile.json");

        // The connection error dialog needs these texts before the real ones are loaded.
        LanguageInitializer.InitDefaults();

        Socket = new ServerSocket();
        Server = new ServerController(Socket);

        Game = GetComponent<Game>();
        GuiManager = GetComponent<GuiManager>();
    }

    protected virtual void Start()
    {
        // The pool starts loading the prefabs the GUI and the city view take from it.
        PoolManager.Create();
        // The views come first: the managers' constructors use the city view.
        ViewSwitcher.Instance.InitViews();
        Game.InitStage1();
        Game.GameStarted += GameStartedHandler;

        BeginGame();
    }

    /// <summary>
    /// Starts the game, or stops it and starts it again: preload, then the language texts, then
    /// Game.StartGame.
    /// </summary>
    public void BeginGame()
    {
        Log("BeginGame: restart={0}", _begun);
        if (_begun)
        {
            Game.StopGame();
        }
        _begun = true;

        IsPreloading = true;
        Bundles.AllowLoad = true;
        Bundles.Preloader.Preload(() =>
            LanguageInitializer.Init(() => Game.StartCoroutine(StartGame())));
    }

    /// <summary>
    /// The first time, the game gets ready (Game.InitStage2) once the preload is done: the views
    /// activate as soon as it is, and the city view loads its map art from the bundles' file list
    /// that the preload fills. The GUI's controls read the language texts as they init, so the GUI
    /// inits once, when the first texts are in, and before the game starts: its controls listen for
    /// the game's events.
    /// </summary>
    private IEnumerator StartGame()
    {
        if (!_guiInitialized)
        {
            _guiInitialized = true;
            yield return StartCoroutine(Game.InitStage2());
            while (!Game.IsReady)
            {
                yield return null;
            }
            yield return StartCoroutine(GuiManager.InitNGui());
        }
        yield return Game.StartCoroutine(Game.StartGame());
    }

    protected virtual void Update()
    {
        Socket.Update();
        ThreadHelper.Update();
    }

    protected virtual void OnApplicationQuit()
    {
        Socket.Dispose();
    }

    /// <summary>
    /// Nothing hands the socket's events on once the Core object is gone, so the connections close.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (Socket != null && Instance == this)
        {
            Socket.Dispose();
        }
    }

    private void GameStartedHandler()
    {
        IsFirstLoadDone = true;
    }

    public static void Log(string format, params object[] args)
    {
        Debug.Log(Format(format, args));
    }

    public static void LogWarning(string format, params object[] args)
    {
        Debug.LogWarning(Format(format, args));
    }

    public static void LogError(string format, params object[] args)
    {
        Debug.LogError(Format(format, args));
    }

    public static void LogVerbose(string format, params object[] args)
    {
        if (Params != null && Params.IsDebugVerbose)
        {
            Debug.Log(Format(format, args));
        }
    }

    public static void LogVerbose2(string format, params object[] args)
    {
        if (Params != null && Params.IsDebugVerbose2)
        {
            Debug.Log(Format(format, args));
        }
    }

    public static void UnloadUnusedAssets()
    {
        Resources.UnloadUnusedAssets();
    }

    public static void GCCollect()
    {
        GC.Collect();
    }

    /// <summary>
    /// Messages without arguments are not formatted, as some contain braces.
    /// </summary>
    private static string Format(string format, object[] args)
    {
        return args == null || args.Length == 0 ? format : string.Format(format, args);
    }
}
