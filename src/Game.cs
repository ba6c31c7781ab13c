/*
 * Runs the client's session lifecycle: it builds the managers, connects to the login (balancer)
 * server and then the game server, and reacts to errors, pauses and focus changes. InitStage1
 * creates the managers. InitStage2 then starts some of them, subscribes to socket and server
 * events, and runs Google Play Games sign-in before setting IsReady. StartGame waits for the
 * dictionary, loads or creates the local profile, and starts the balancer connection with retries.
 * A login success drops the balancer with the action set to Connect, which makes its disconnect
 * handler open the game-server connection; the game-connected handler then authenticates and
 * starts pinging. Two shared disconnect-action fields decide whether each disconnect event is
 * ignored, handed on to the next server or reported as an error. On pause it schedules local
 * notifications and, on Android, keeps pinging from a background thread; on resume it either
 * restarts the game or resyncs timers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using static Bundles;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using GooglePlayGames;
using Social;
using Firebase;
using Firebase.Analytics;
using NetworkManager;

/// <summary>
/// Holds one instance of every game manager and is reached elsewhere through CoreBase.Game; its
/// event handlers stay subscribed once InitStage2 has run.
/// </summary>
public class Game : MonoBehaviour
{
    public event EmptyHandler GameStarted;
    public event EmptyHandler GameStopped;
    public event ParameterHandler<bool> ApplicationFocus;

    /// <summary>
    /// Extrapolates the server clock from the last ServerTimeHandler call: the received seconds
    /// plus the local time elapsed since then. For example, if 1000 arrived at local 12:00:00,
    /// reading at 12:00:05 gives 1005.
    /// </summary>
    public double ServerTime
    {
        get
        {
            TimeSpan span = DateTime.Now - _localDateTime;
            return _serverTime + span.TotalSeconds;
        }
    }

    public double ServerStartTime
    {
        get { return _serverStartTime; }
    }

    /// <summary>
    /// Seconds the server has been running by that extrapolated clock, e.g. ServerTime 5000 and
    /// start 2000 give 3000.
    /// </summary>
    public double ServerWorkingTime
    {
        get { return ServerTime - ServerStartTime; }
    }

    /// <summary>
    /// Compeleted dictionary load
    /// </summary>
    public bool IsReady { get; private set; }

    /// <summary>
    /// Logined game
    /// </summary>
    public bool IsStarted { get; private set; }

    public int Fraction { get; set; }
    /// <summary>
    /// Static flag that OnApplicationQuit sets to true; nothing in this class resets it.
    /// </summary>
    public static bool ClosingGame = false;
    public string SessionId { get; private set; }
    public int SessionsCount { get; private set; }
    public Point StudyLocationPoint { get; private set; }

    public BalancerLoginData BalancerData { get; private set; }
    public User User { get; private set; }

    public AllianceManager AllianceManager { get; private set; }
    public UserManager UserManager { get; private set; }
    public CityManager CityManager { get; private set; }
    public ChatManager ChatManager { get; private set; }
    public MailManager MailManager { get; private set; }
    public ContactsManager ContactsManager { get; private set; }
    public EnemyManager EnemyManager { get; private set; }
    public BuildingManager BuildingManager { get; private set; }
    public KingdomManager KingdomManager { get; private set; }
    public ResearchManager ResearchManager { get; private set; }
    public ItemManager ItemManager { get; private set; }
    public UnitsManager UnitsManager { get; private set; }
    public HeroManager HeroManager { get; private set; }
    public FacebookManager FacebookManager { get; private set; }
    public SocialManager SocialManager { get; private set; }
    public MarchManager MarchManager { get; private set; }
    public QuestManager QuestManager { get; private set; }
    public TaskManager TaskManager { get; private set; }
    public CompetitionsManager CompetitionsManager { get; private set; }
    public BankManager BankManager { get; private set; }
    public VipStatusManager VipStatusManager { get; private set; }
    public CraftManager CraftManager { get; private set; }
    public BlacklistManager BlacklistManager { get; private set; }
    public DailyBonusManager DailyBonusManager { get; private set; }
    public AssaultManager AssaultManager { get; private set; }
    public GoogleAchievementManager AchievementManager { get; private set; }
    public NewsManager NewsManager { get; private set; }

    public Dictionary Dictionary { get; set; }
    public NewsStatusData NewsStatusData { get; set; }

    /// <summary>
    /// User warning codes that ErrorHandler drops silently instead of opening a warning dialog;
    /// other code can add to this public list.
    /// </summary>
    public List<int> WarningsToIgnore = new List<int>();

    /// <summary>
    /// Must run before InitStage2, which calls into UserManager, KingdomManager and CityManager.
    /// UserManager and SocialManager come from IoCSetup, while every other manager is constructed
    /// directly.
    /// </summary>
    public void InitStage1()
    {
        AllianceManager = new AllianceManager();
        UserManager = IoCSetup.Resolve<UserManager>();
        CityManager = new CityManager();
        MailManager = new MailManager();
        ContactsManager = new ContactsManager();
        ChatManager = new ChatManager();
        EnemyManager = new EnemyManager();
        BuildingManager = new BuildingManager();
        KingdomManager = new KingdomManager();
        ResearchManager = new ResearchManager();
        ItemManager = new ItemManager();
        UnitsManager = new UnitsManager();
        HeroManager = new HeroManager();
        FacebookManager = new FacebookManager();
        MarchManager = new MarchManager();
        QuestManager = new QuestManager();
        CraftManager = new CraftManager();
        TaskManager = new TaskManager();
        CompetitionsManager = new CompetitionsManager();
        BankManager = new BankManager();
        VipStatusManager = new VipStatusManager();
        BlacklistManager = new BlacklistManager();
        DailyBonusManager = new DailyBonusManager();
        AssaultManager = new AssaultManager();
        NewsManager = new NewsManager();
        AchievementManager = new GoogleAchievementManager();
        SocialManager = IoCSetup.Resolve<SocialManager>();
    }

    /// <summary>
    /// Yields one frame after each manager start to spread the work over frames. Each call
    /// subscribes the handlers below again, so a second call would make every event run its handler
    /// twice.
    /// </summary>
    public IEnumerator InitStage2()
    {
        IsReady = false;
        UserManager.StartUpdatedQueueCoroutine();
        yield return null;
        KingdomManager.StartCoroutine();
        yield return null;
        CityManager.Init();
        yield return null;

        CoreBase.Socket.BalancerConnected += BalancerConnectedHandler;
        CoreBase.Socket.BalancerDisconnected += BalancerDisconnectedHandler;
        CoreBase.Socket.BalancerError += BalancerErrorHandler;
        CoreBase.Socket.GameConnected += GameConnectedHandler;
        CoreBase.Socket.GameDisconnected += GameDisconnectedHandler;
        CoreBase.Socket.GameError += GameErrorHandler;

        CoreBase.Server.Balancer.LoginSuccess += LoginSuccessHandler;
        CoreBase.Server.Error.Error += ErrorHandler;
        CoreBase.Server.Game.GameStarted += GameStartedHandler;
        CoreBase.Server.Game.UserSession += UserSessionHandler;
        CoreBase.Server.Game.ServerTimeRecieved += ServerTimeHandler;
        CoreBase.Server.Game.StudyLocationPointRecieved += StudyLocationPointHandler;
        CoreBase.Server.Game.UserSessionsCountRecieved += UserSessionsCountHandler;
        CoreBase.Server.Game.PromoRewardRecieved += PromoRecievedHandler;
        CoreBase.Server.User.RegisterTime += RegisterTimeHandler;

        // The tracker is optional; its listeners are set up only when an instance exists.
        if (BackofficeTracker.instance)
        {
            BackofficeTracker.instance.InitListeners();
        }
        //Achievements
        var configBuilder = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder();
        var config = configBuilder.Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        CoreBase.Server.Achievement.AchievenentUpdate += AchievementUpdated;
        // Value "ok" in GoogleSignIn forces a sign-in attempt even when skipGoogleSignIn has been
        // stored.
        string googleSignIn = PlayerPrefs.GetString("GoogleSignIn");
        
        // Sign-in is never attempted in the editor. Outside it, sign-in runs on first launch (no
        // skip key) or when GoogleSignIn is "ok". The coroutine then ends with IsReady still
        // false, and SignInSuccess sets it once the attempt finishes.
        if (!Application.isEditor)
        {
            if ((!PlayerPrefs.HasKey("skipGoogleSignIn")) || googleSignIn == "ok")
            {
                GoogleAchievementManager.TryToSignIn(SignInSuccess);
                yield break; 
            }
        }
        IsReady = true;
    }

    /// <summary>
    /// Opens the promo reward at once if the forced tutorial is done, otherwise defers it until
    /// TutorialFinished fires.
    /// </summary>
    private void PromoRecievedHandler(Server.SocketEventData v)
    {
        if (TutorialManager.Instance.ForceTutorialFinished)
            PanelManager.OpenPromoReward();
        else
            TutorialManager.TutorialFinished += ShopPromoOntutorialFinish;
    }

    /// <summary>
    /// Unsubscribes itself so the deferred promo opens only on the first TutorialFinished after
    /// subscription.
    /// </summary>
    private void ShopPromoOntutorialFinish()
    {
        PanelManager.OpenPromoReward();
        TutorialManager.TutorialFinished -= ShopPromoOntutorialFinish;
    }

    /// <summary>
    /// Pushes the server's step count for the achievement to Google Play Games, and shows the
    /// unlock panel only when the server reports it unlocked.
    /// </summary>
    public void AchievementUpdated(AchievementData data)
    {
        CoreBase.Log("SAVE ACHIEVEMENT: " + data.GoogleAchievementID + "server steps: " + data.ServerSteps + "client steps:" + data.ClientSteps + " value:" + data.Value);
        GoogleAchievementManager.SetAchivement(data.GoogleAchievementID, data.ServerSteps);
        if (data.IsUnlocked)
            PanelManager.OpenAchievementUnlocked(data.GoogleAchievementID, data.ServerSteps);
    }

    /// <summary>
    /// Any outcome lets startup continue by setting IsReady. A failure also persists
    /// skipGoogleSignIn, so later InitStage2 runs skip sign-in unless GoogleSignIn is "ok".
    /// </summary>
    void SignInSuccess(bool success)
    {
        if (!success)
        {
            CoreBase.Log("Cant connect google services");
        }
        else
        {
            CoreBase.Log("Google services connected");
        }

        if (!success)
        {
            PlayerPrefs.SetInt("skipGoogleSignIn", 1);
            PlayerPrefs.Save();
        }
        IsReady = true;
    }

	/// <summary>
	/// Yields a frame between setup steps. It then waits on the Preloader's dictionary download,
	/// and stops without connecting if Dictionary is still null afterwards. Quest updating runs
	/// through ThreadHelper.WaitJob, whose completion callback moves the loading bar, loads the
	/// profile and starts the server connections.
	/// </summary>
	public IEnumerator StartGame()
	{
		CoreBase.Log("Starting Game");

		yield return null;
		FacebookManager.Init();

		yield return null;
		User = new User();

		yield return null; 
		var c = User.GetCity(1);

        yield return null;

        Coroutine downloadDictionary = StartCoroutine(Preloader.WaitDownloadDictionaryCoroutine());
        yield return downloadDictionary;
        if (Dictionary == null)
            yield break;

		if (CoreBase.GoogleAnalytics != null)
        {
            CoreBase.GoogleAnalytics.LogEvent(CoreBase.FirstRun ? "register" : "connect", "064_dict_success");
        }
	
		// Subscribed here rather than in InitStage2, so each StartGame run, including one from
		// RestartGame, adds another subscription.
		CoreBase.Game.HeroManager.HeroLevelChanged += HeroLevelChangedHandler;
        if (InAppBilling.instance != null)
            InAppBilling.instance.Init();
        ThreadHelper.WaitJob(() => { CoreBase.Game.User.Quests.Update(); },
            () => {
                // The progress value depends on gui_hasLaunch (0.7 versus 0.4); the same two-value
                // pattern recurs at each loading step below.
                Ngui.gui.LoadScreenPanel.IncrementStep(LoadScreenPanel.gui_hasLaunch ? 0.7f : 0.4f);
                LoadProfile();
                StartConnections();
            });
		
    }

	/// <summary>
	/// Needs User.Id, which LoginSuccessHandler sets just before calling this.
	/// </summary>
	public	void	InitBugsnag()
	{
        Bugsnag.UserId = User.Id.ToString();	
		Bugsnag.AddToTab("user", "lid", CoreBase.Params.LoginId);
	}

	/// <summary>
	/// Order matters: listeners of GameStopped see IsStarted already false, and SilentDisconnect
	/// marks both disconnects as Skip before closing the sockets so no error dialog or reconnection
	/// is triggered. The bundle cache is flushed before Bundles.Clean.
	/// </summary>
	public void StopGame()
	{
		IsStarted = false;
		StopPingCoroutine();

		PanelManager.CloseAll();
		TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
		
		if (GameStopped != null)
		{
			GameStopped();
		}

		CleanupData();
		SilentDisconnect();
		BundleCaching.BundleCache.Instance.Flush();
		Bundles.Clean();
	}

	/// <summary>
	/// Unlike StopGame, it leaves panels open, doesn't stop the ping coroutine and doesn't call
	/// Bundles.Clean, then runs StartGame again from the start.
	/// </summary>
	public void RestartGame()
	{
		IsStarted = false;
		if (GameStopped != null)
		{
			GameStopped();
		}

		CleanupData();
		SilentDisconnect();
		BundleCaching.BundleCache.Instance.Flush();

		StartCoroutine(StartGame());
	}

	/// <summary>
	/// Reached for common error 23. It returns early if a connection error dialog already exists,
	/// so repeated errors don't stack dialogs.
	/// </summary>
	public void ServerStillNotUp()
    {
		if (ConnectionErrorDialog.IsExist)
            return;

        Ngui.gui.LoadScreenPanel.Visible = true;
        Ngui.gui.LoadScreenPanel.ProgressVisible = false;

		StopGame();
		PanelManager.ShowError(
			Language.Message.ErrorConnection, 
			Language.Message.WeAreLaunchingGameServers);
	}

	/// <summary>
	/// The load screen is shown without progress behind the dialog. When Language.Message isn't
	/// loaded (for example before the dictionary arrives), the built-in LanguageDefaults texts are
	/// used instead; code and message are passed through for display.
	/// </summary>
	public void ConnectionError(string code, string message = "")
	{
		CoreBase.LogWarning("ConnectionError: code={0}, is dialog visible={1}\nmessage={2}", code, ConnectionErrorDialog.IsExist, message);
		if (ConnectionErrorDialog.IsExist)
			return;

        Ngui.gui.LoadScreenPanel.Visible = true;
        Ngui.gui.LoadScreenPanel.ProgressVisible = false;

		StopGame();
		
		if (Language.Message != null)
		{
			PanelManager.ShowError(
				Language.Message.ErrorConnection, 
				Language.Message.ThereWasErrorOfConnectingToServerUnfortunatelyGameCantFunctionWithoutActiveConnection + "\n\n" +
				Language.Message.TryToRestartItInAFewMinutesOrContactSupport,
				code,
				null,
				null,
				message);
		}
		else
		{
			PanelManager.ShowError(
				LanguageDefaults.Common.ConnectionError,
				LanguageDefaults.Common.DefaultConnectionErrorDescription1 + "\n\n" +
				LanguageDefaults.Common.DefaultConnectionErrorDescription2,
				code,
				null,
				null,
				message);
		}
	}
	
	/// <summary>
	/// A null or empty caption or text falls back to the default game error texts. Like
	/// ConnectionError, it does nothing when a connection error dialog is already open.
	/// </summary>
	public void GameError(string code, string caption = null, string text = null, string buttonText = null, Action buttonAction = null)
	{
		CoreBase.LogWarning("GameError: code={0}, is dialog visible={1}", code, ConnectionErrorDialog.IsExist);
		if (ConnectionErrorDialog.IsExist)
			return;
		Ngui.gui.LoadScreenPanel.Visible = true;
        Ngui.gui.LoadScreenPanel.ProgressVisible = false;
		StopGame();

		if (string.IsNullOrEmpty(caption))
			caption = LanguageDefaults.Common.GameError;

		if (string.IsNullOrEmpty(text))
			text = LanguageDefaults.Common.DefaultGameErrorDescription;
        PanelManager.ShowError(caption, text, code, buttonText, buttonAction);
	}

	/// <summary>
	/// A nonzero size is rounded up to a multiple of 10 MB before being put in the message: 123
	/// becomes 12.3, ceils to 13 and yields 130, while 100 stays 100. Zero selects the message
	/// without a number. The log line shows the measured free space, not mb.
	/// </summary>
	public void FreeSpaceError(ulong mb)
	{
		CoreBase.LogWarning("Not enough free disk space: {0}", BundleCaching.BundleCache.GetDiskFreeSpace());
		string msg;
		if (mb == 0)
		{
			msg = LanguageDefaults.FreeSpace.Description;
		}
		else
		{
			mb = (ulong)Mathf.CeilToInt(mb / 10f) * 10;
			msg = string.Format(LanguageDefaults.FreeSpace.DescriptionWithMb, mb);
		}

		CoreBase.Game.GameError(LanguageDefaults.FreeSpace.Code, 
				LanguageDefaults.FreeSpace.Attention, 
				msg);
	}

	/// <summary>
	/// An existing profile.json supplies bid, lid and fid. Otherwise one new identifier is used for
	/// both the base and current login id and saved at once, so later runs reuse it. Android
	/// release builds take the device identifier via GetAndroidLoginId; every other case takes a
	/// new GUID.
	/// </summary>
	public void LoadProfile()
	{
		if (CoreBase.GoogleAnalytics != null)
        {
			CoreBase.GoogleAnalytics.LogEvent(CoreBase.FirstRun ? "register" : "connect", "065_profile_start");
        }

		CoreBase.Log("3. Load profile.json");

		if (CoreBase.Params.IsDebug)
		{
			Ngui.gui.LoadScreenPanel.DebugText = "3. Load profile.json";
		}

		string content = StorageHelper.ReadFile("profile.json");
		if (!string.IsNullOrEmpty(content))
		{
			var root = SimpleJson.JSON.Parse(content);
			CoreBase.Params.BaseLoginId = root["bid"].Value;
			CoreBase.Params.LoginId = root["lid"].Value;
			CoreBase.Params.FacebookUID = root["fid"].Value;
		}
		else
		{
            CoreBase.Log("Generate new profile ID");
            
            if (Application.platform == RuntimePlatform.Android && !Debug.isDebugBuild)
            {
                CoreBase.Params.BaseLoginId = CoreBase.Params.LoginId = GetAndroidLoginId();
            }
            else
            {
                CoreBase.Params.BaseLoginId = CoreBase.Params.LoginId = Guid.NewGuid().ToString();
            }
                
			SaveProfile();
		}

		Ngui.gui.LoadScreenPanel.IncrementStep(LoadScreenPanel.gui_hasLaunch ? 0.75f : 0.2f);
		Ngui.gui.LoadScreenPanel.UserID = CoreBase.Params.LoginId;
		CoreBase.LogWarning("UserID:" + CoreBase.Params.LoginId);
		if (CoreBase.GoogleAnalytics != null)
        {
            CoreBase.GoogleAnalytics.LogEvent(CoreBase.FirstRun ? "register" : "connect", "070_profile_success");
        }
	}

    /// <summary>
    /// Returns the device's unique identifier unless it appears in Params.BrokenProfiles, in which
    /// case a fresh random GUID replaces it. With no Params or no list, the device identifier is
    /// returned unchecked.
    /// </summary>
    string GetAndroidLoginId()
    {
        string androidid = SystemInfo.deviceUniqueIdentifier; 
        if (CoreBase.Params == null || CoreBase.Params.BrokenProfiles == null)
                return androidid;
            foreach (SimpleJson.JSONNode n in CoreBase.Params.BrokenProfiles)
            {
                if (androidid == n.Value)
                {
                    Guid guid = Guid.NewGuid();
                    return guid.ToString();
                }
            }
            return androidid;
    }

	/// <summary>
	/// Builds the content by string formatting with single-quoted keys bid, lid, ftn and fid;
	/// LoadProfile reads back only bid, lid and fid.
	/// </summary>
	public void SaveProfile()
	{
		string content=string.Format("{{'bid':'{0}','lid':'{1}', 'ftn':'{2}', 'fid':'{3}'}}",
			CoreBase.Params.BaseLoginId,
			CoreBase.Params.LoginId,
			CoreBase.Params.FacebookToken,
			CoreBase.Params.FacebookUID);
		
		CoreBase.Log("Save profile.json");

		StorageHelper.WriteFile("profile.json", content, true);
	}


	/// <summary>
	/// Advances city resource timers by the seconds spent paused, and sends a ping to the game
	/// server when BaseManager.UpdateTime returns false.
	/// </summary>
	public void UpdateTime(float seconds)
	{
		CoreBase.LogWarning("Game.UpdateTime: {0}", seconds);
		CoreBase.Game.CityManager.UpdateResourceTime((float)seconds);
		if (!BaseManager.UpdateTime())
		{
			CoreBase.Server.Game.Ping();
		}
	}

    /// <summary>
    /// These three are written together by ServerTimeHandler and read by ServerTime and
    /// ServerStartTime.
    /// </summary>
    double _serverTime;
    DateTime _localDateTime;
    double _serverStartTime;

    /// <summary>
    /// Coroutine handles are kept so SilentDisconnect can stop a pending balancer retry or delayed
    /// game connect; each is cleared when its coroutine finishes.
    /// </summary>
    IEnumerator _balancerConnectCoroutine;
    IEnumerator _connectoToGameDelayCoroutine;
    /// <summary>
    /// Read by the disconnect handlers: Skip ignores the event, Connect hands off from the balancer
    /// to the game server, Normal reports a lost connection.
    /// </summary>
    ServerDisconnectAction _balancerDisconnectAction = ServerDisconnectAction.Normal;
    ServerDisconnectAction _gameDisconnectAction = ServerDisconnectAction.Normal;

	/// <summary>
	/// Null checks let this run even when the server or managers were never created.
	/// </summary>
	void		CleanupData()
	{
		if (CoreBase.Server != null && CoreBase.Server.Game != null)
			CoreBase.Server.Game.Cleanup();
		if(TaskManager != null)
			TaskManager.Clear();
	}

	/// <summary>
	/// PauseStopDisconnect runs first because it resets the game action to Normal; the two Skip
	/// assignments after it must come last so the forced disconnects below are ignored by both
	/// handlers.
	/// </summary>
	void SilentDisconnect()
	{
		if (CoreBase.Socket == null)
			return;

		PauseStopDisconnect();

        _balancerDisconnectAction = ServerDisconnectAction.Skip;
        _gameDisconnectAction = ServerDisconnectAction.Skip;

		if (_balancerConnectCoroutine != null)
			StopCoroutine(_balancerConnectCoroutine);
		_balancerConnectCoroutine = null;

		if (_connectoToGameDelayCoroutine != null)
			StopCoroutine(_connectoToGameDelayCoroutine);
		_connectoToGameDelayCoroutine = null;

		if (CoreBase.Socket.IsBalancerConnected)
			CoreBase.Socket.DisconnectBalancer(true);

		if (CoreBase.Socket.IsGameConnected)
			CoreBase.Socket.DisconnectGame(true);
	}

	#region Balancer server

	/// <summary>
	/// Sets both actions to Skip so that dropping a still-open game connection isn't reported as an
	/// error. Both branches then connect to the balancer, and the game socket is closed first only
	/// when it is open.
	/// </summary>
	void StartConnections()
	{
		CoreBase.Instance.IsPreloading = false;

        _gameDisconnectAction = ServerDisconnectAction.Skip;
        _balancerDisconnectAction = ServerDisconnectAction.Skip;

		CoreBase.Log("Starting connections");
		if (CoreBase.Params.IsDebug)
			Ngui.gui.LoadScreenPanel.DebugText = "Starting connections";

		if (CoreBase.Socket.IsGameConnected)
		{
			CoreBase.Socket.DisconnectGame(true);
			ConnectToBalancerServer();
		}
        else
        {
        	ConnectToBalancerServer();
        }
        
	}

	void ConnectToBalancerServer()
	{
		if (CoreBase.GoogleAnalytics != null)
        {
			CoreBase.GoogleAnalytics.LogEvent(CoreBase.FirstRun ? "register" : "connect", "070_login_start");
        }

		CoreBase.Log("ConnectToBalancerServer: is connected={0}", CoreBase.Socket.IsBalancerConnected);
		if (CoreBase.Params.IsDebug)
			Ngui.gui.LoadScreenPanel.DebugText = string.Format("4. Connect to balancer server: is connected={0}", CoreBase.Socket.IsBalancerConnected);

		// The handle is stored so SilentDisconnect can cancel the retry loop.
		StartCoroutine(_balancerConnectCoroutine = ConnectToBalancerServerCoroutine());
	}

	/// <summary>
	/// After an initial 0.4 s, it tries up to 7 times, logged as attempts 1 to 7. After each
	/// failure it waits 3 + 2 × (6 − numberOfTry) seconds; since numberOfTry has just been
	/// decremented, the waits are 5, 7, 9, 11, 13, 15 and 17 s. After the seventh failure it
	/// reports a connection error. A success arms the Normal action, so a later balancer drop is
	/// reported.
	/// </summary>
	IEnumerator ConnectToBalancerServerCoroutine()
	{
		yield return new WaitForSeconds(0.4f);
		
		int numberOfTry = 6;
		while (numberOfTry >= 0)
		{
			CoreBase.Log("ConnectToBalancerServer: attempt {0}", 7 - numberOfTry);
			if (CoreBase.Params.IsDebug)
				Ngui.gui.LoadScreenPanel.DebugText = string.Format("4. Connect to balancer server: attempt {0}", 7 - numberOfTry);
			

			if (CoreBase.Socket.BalanserConnect(CoreBase.Params.Ip, CoreBase.Params.Port))
			{
				CoreBase.Log("ConnectToBalacnerServer: success");
				if (CoreBase.Params.IsDebug)
					Ngui.gui.LoadScreenPanel.DebugText = "4. Connect to balancer server: success";
				_balancerConnectCoroutine = null;
                _balancerDisconnectAction = ServerDisconnectAction.Normal;
				yield break;
			}
			numberOfTry--;
			yield return new WaitForSeconds(3 + 2 * (6 - numberOfTry));
		}

		_balancerConnectCoroutine = null;
		ConnectionError("Problem with Internet connection", "ConnectToBalancerServerCoroutine");
	}

	/// <summary>
	/// Once the balancer socket is up, it authenticates. A false return from Authenticate ends in a
	/// connection error.
	/// </summary>
	void BalancerConnectedHandler()
	{
		Ngui.gui.LoadScreenPanel.IncrementStep(LoadScreenPanel.gui_hasLaunch ? 0.8f : 0.6f);

		CoreBase.Log("Game: handling Socket_BalancerConnected");
		if (CoreBase.Server.Balancer.Authenticate())
			return;

		ConnectionError("Internal problem", "handling Socket_BalancerConnected");
    }

	/// <summary>
	/// Stores the login data, copies the user id and Facebook fields, and saves the profile so the
	/// Facebook UID persists. The Connect action is set before the balancer is disconnected so that
	/// the resulting disconnect event is taken as the hand-off to the game server rather than a
	/// lost connection.
	/// </summary>
	void LoginSuccessHandler(BalancerLoginData data)
	{
		BalancerData = data;
		User.Id = BalancerData.UserId;
		User.UseFbAvatar = BalancerData.UseFbAvatar;
		CoreBase.Params.FacebookUID = BalancerData.FbConnect;
		CoreBase.Game.SaveProfile();

		if (CoreBase.GoogleAnalytics != null)
        {
			CoreBase.GoogleAnalytics.LogEvent(CoreBase.FirstRun ? "register" : "connect", "075_login_success");
        }

		if (CoreBase.Params.IsDebug)
			Ngui.gui.LoadScreenPanel.DebugText = "6. Disconect from balancer server";

		_balancerDisconnectAction = ServerDisconnectAction.Connect;
		CoreBase.Socket.DisconnectBalancer(false);
		InitBugsnag();
	}
   
	/// <summary>
	/// The enums are checked in a fixed order: common, city, user errors, then user warnings. A
	/// number is handled by the first enum that defines it, and numbers in none of them become a
	/// generic game error showing the number.
	/// </summary>
	void ErrorHandler(int error)
	{
		if (Enum.IsDefined(typeof(CommonError), error))
		{
			// Common error 23 gets the server-starting dialog instead of a game error.
			if (error == 23)
			{
				// Server is starting
				ServerStillNotUp();
			}
			else
			{
				GameError(((CommonError)error).ToString());
			}
		}
		else if (Enum.IsDefined(typeof(CityError), error))
		{
			GameError(((CityError)error).ToString());
		}
		else if (Enum.IsDefined(typeof(UserError), error))
		{
            // User error 102 shows the localized no-access text instead of the default
            // description.
            if (error == 102)
            {
                var message = Language.Message.YouAreNotPermittedAccessGame;
                GameError(((UserError)error).ToString(), null,message);
            }
            else
            {
                GameError(((UserError)error).ToString());
            }
		}
		else if (Enum.IsDefined(typeof(UserWarning), error))
		{
			// The listed warning codes, and any in WarningsToIgnore, are only logged.
			CoreBase.LogWarning(string.Format("Server warning({0}): {1}", error, ((UserWarning)error).ToString()));
			if (error == 1073)
				return;
			//Braredex.Vikings.Server.API.UserWarning.Player_is_banned
			if (error == 1103)
				return;
			//Braredex.Vikings.Server.API.UserWarning.You_are_permit_access_to_the_game
			if (error == 1102)
				return;
            //Braredex.Vikings.Server.API.UserWarning.Bad_login_or_password 
            if (error == 1007)
                return;
            //UsernameIsFilled
            if (error == 1035)
                return;
			
            if (WarningsToIgnore.Contains(error))
                return;

			// Warning texts are indexed from 1000, so warning 1050 shows Warnings[50].
			PanelManager.OpenWarningDialog(Language.Message.Warnings[error-1000]);
		}
		else
		{
			GameError(error.ToString());
		}
	}

	/// <summary>
	/// Stores the session id from the "sid" field of the server event.
	/// </summary>
	void UserSessionHandler(Server.SocketEventData data)
	{
		SessionId = data.GetString("sid");
	}

	/// <summary>
	/// Stores the session count from the "c" field.
	/// </summary>
	void UserSessionsCountHandler(Server.SocketEventData data)
	{
		SessionsCount = data.GetInt("c");
	}

	void StudyLocationPointHandler(Point p)
	{
		StudyLocationPoint = p;
	}

	/// <summary>
	/// Marks the game started, clears the view-switch flag and waiting indicator, then notifies
	/// GameStarted listeners.
	/// </summary>
	void GameStartedHandler()
	{
		IsStarted = true;
		ViewSwitcher.Instance.IsSwitching = false;
		Ngui.gui.Waiting.Visible = false;
		if (GameStarted != null)
		{
			GameStarted();
		}
	}

	/// <summary>
	/// Pairs the received server seconds with the local moment of arrival; ServerTime extrapolates
	/// from that pair.
	/// </summary>
	void ServerTimeHandler(int time, int startTime)
    {
		_localDateTime = DateTime.Now;
		_serverTime = time;
        _serverStartTime = startTime;
	}

	/// <summary>
	/// The server sends registration time as Unix seconds; it is stored as local DateTime.
	/// </summary>
	void RegisterTimeHandler(uint v)
	{
		User.RegisterTime = Helper.ConvertUnixTimeToLocalDateTime(v);
	}

	#endregion Balancer Server

	#region Game server

	/// <summary>
	/// Skip ignores the drop, Connect continues to the game server after the login hand-off, and
	/// any other value means the login server was lost.
	/// </summary>
	void BalancerDisconnectedHandler()
	{
        if (_balancerDisconnectAction == ServerDisconnectAction.Skip)
            return;

        if (_balancerDisconnectAction == ServerDisconnectAction.Connect)
        {
			ConnectToGameServer();
        }
        else
        {
            ConnectionError("Login server connection lost", string.Empty);
        }

	}

    /// <summary>
    /// The handle is stored so SilentDisconnect can cancel the delayed connect.
    /// </summary>
    public void ConnectToGameServer()
    {
        StartCoroutine(_connectoToGameDelayCoroutine = ConnectToGameServerCoroutine());
    }

	/// <summary>
	/// Moves the loading bar, waits one second, and clears the handle before connecting so it no
	/// longer refers to a finished coroutine.
	/// </summary>
	IEnumerator ConnectToGameServerCoroutine()
	{
		Ngui.gui.LoadScreenPanel.IncrementStep(LoadScreenPanel.gui_hasLaunch ? 0.85f : 0.8f);
		yield return new WaitForSeconds(1f);
		_connectoToGameDelayCoroutine = null;
		ConnectToGameServerInternal();
	}

	/// <summary>
	/// The action is Skip while any existing game socket is closed, so that close isn't reported.
	/// It needs BalancerData and a server matching its ServerId; a missing one ends in a game
	/// error. Normal is set only just before GameConnect, so drops of the new connection are
	/// reported.
	/// </summary>
	void ConnectToGameServerInternal()
	{
		if (CoreBase.GoogleAnalytics != null)
        {
			CoreBase.GoogleAnalytics.LogEvent(CoreBase.FirstRun ? "register" : "connect", "080_game_start");
        }

		CoreBase.Log("ConnectToGameServerInternal");

		if (CoreBase.Params.IsDebug)
			Ngui.gui.LoadScreenPanel.DebugText = "7. Connect to game server";

		_gameDisconnectAction = ServerDisconnectAction.Skip;
		if (CoreBase.Socket.IsGameConnected)
		{
			CoreBase.Socket.DisconnectGame(true);
		}

		if (BalancerData == null)
		{
			CoreBase.LogWarning("No login data found");
			GameError(LanguageDefaults.Common.ExceptionErrorCode);

			if (CoreBase.GoogleAnalytics != null)
            {
				CoreBase.GoogleAnalytics.LogEvent(CoreBase.FirstRun ? "register" : "connect", "085_game_failed", "No login data found");
            }

			return;
		}
        
		var server = BalancerData.GetServer(BalancerData.ServerId);
		if (server == null)
		{
			CoreBase.LogWarning("No sever found: {0}", BalancerData.ServerId);
			GameError(LanguageDefaults.Common.ExceptionErrorCode);

			if (CoreBase.GoogleAnalytics != null)
            {
				CoreBase.GoogleAnalytics.LogEvent(CoreBase.FirstRun ? "register" : "connect", "085_game_failed", "No sever found");
            }

			return;
		}
        
        _gameDisconnectAction = ServerDisconnectAction.Normal;
		CoreBase.Socket.GameConnect(server.Host, server.Port);
	}

	/// <summary>
	/// Authenticates with the game server, records the connect time on the user, and starts the
	/// keep-alive ping coroutine; StartPingCoroutine does nothing if one is already running.
	/// </summary>
	void GameConnectedHandler()
	{
		if (CoreBase.GoogleAnalytics != null)
        {
			CoreBase.GoogleAnalytics.LogEvent(CoreBase.FirstRun ? "register" : "connect", "085_game_success");
        }

		Ngui.gui.LoadScreenPanel.IncrementStep(LoadScreenPanel.gui_hasLaunch ? 0.9f : 0.85f);
		
		CoreBase.Log("GameConnectedHandler");

		if (CoreBase.Params.IsDebug)
			Ngui.gui.LoadScreenPanel.DebugText = "8. Authentication to game server";

		CoreBase.Server.Game.Authenticate();

		User.ConnectTime = DateTime.Now;
        StartPingCoroutine();
	}

	/// <summary>
	/// A drop is reported only while the action isn't Skip; pause handling and deliberate
	/// disconnects set Skip to suppress it.
	/// </summary>
	void GameDisconnectedHandler()
	{
        if (_gameDisconnectAction == ServerDisconnectAction.Skip)
			return;

		ConnectionError("Connection lost", string.Empty);
	}

	/// <summary>
	/// A message such as "+E42;reset" yields the code E42, appended as " 'E42'" to both the
	/// analytics event and the error text. A message without the leading "+" adds no code.
	/// </summary>
	void BalancerErrorHandler(HSErrorEventArgs e)
	{
		string code = string.Empty;
		if (e.Message.StartsWith("+"))
		{
			int pos = e.Message.IndexOf(";", StringComparison.InvariantCultureIgnoreCase);
			code = e.Message.Substring(1, pos - 1);
		}
		if (!string.IsNullOrEmpty(code))
		{
			code = string.Format(" '{0}'", code);
		}
		
		if (CoreBase.GoogleAnalytics != null)
        {
			CoreBase.GoogleAnalytics.LogEvent(CoreBase.FirstRun ? "register" : "connect", "075_login_failed", "BalancerErrorHandler" + code);
        }

		ConnectionError("Problem with Internet connection" + code, string.Empty);
	}

	/// <summary>
	/// Restores the Normal action first, then extracts and formats the code the same way as the
	/// balancer handler.
	/// </summary>
	void GameErrorHandler(HSErrorEventArgs e)
	{
        _gameDisconnectAction = ServerDisconnectAction.Normal;
        
		string code = string.Empty;
		if (e.Message.StartsWith("+"))
		{
			int pos = e.Message.IndexOf(";", StringComparison.InvariantCultureIgnoreCase);
			code = e.Message.Substring(1, pos - 1);
		}
		
		if (!string.IsNullOrEmpty(code))
		{
            code = string.Format(" '{0}'", code);
		}	

		ConnectionError("Problem with Internet connection" + code, string.Empty);
	}

    /// <summary>
    /// Kept so StartPingCoroutine can avoid a second copy and StopPingCoroutine can stop it.
    /// </summary>
    IEnumerator _pingCoroutine;
    /// <summary>
    /// Volatile because the background ping job on Android increments it while the main thread logs
    /// and resets it.
    /// </summary>
    volatile int _pingCount;

    /// <summary>
    /// Checks every frame and skips while there is no connected game socket. A ping is sent on any
    /// frame where 30 or more seconds have passed since the last message from the server.
    /// </summary>
    IEnumerator PingCoroutine()
    {
        while (true)
        {
            yield return null;
            if (CoreBase.Socket == null) continue;
            if (CoreBase.Socket.GameSocket == null) continue;
            if (!CoreBase.Socket.IsGameConnected) continue;
            var delta = (DateTime.Now - CoreBase.Server.LastMessageTime).TotalSeconds;
            if (delta < 30) continue;
            CoreBase.Server.Game.Ping();
        }
    }
	#endregion Game server

    #region local notifications
    /// <summary>
    /// One pending local notification; CreateLocalNotifications leaves the title null in every
    /// entry it builds.
    /// </summary>
    private struct NotificationData
    {
        public DateTime time;
        public string title;
        public string content;
    }
	#endregion local notifications

	#region Helper

    /// <summary>
    /// Clears any local notifications scheduled by an earlier pause when this object is created.
    /// </summary>
    private void Awake()
    {
        CancelAllNotifications();
    }

	/// <summary>
	/// Listeners are told first. Regaining focus cancels in-app purchase processing. Losing it
	/// flushes the bundle cache when the cache exists and is ready, and a failed flush shows the
	/// free-space error with a 100 MB figure.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		CoreBase.Log(string.Format("OnApplicationFocus: focus={0}", focus));
        if (ApplicationFocus != null) ApplicationFocus(focus);

        if (focus)
        {
			InAppBilling.CancelProcessing();
			return;
        }

		if (!BundleCaching.BundleCache.HasInstance || !BundleCaching.BundleCache.Instance.IsReady)
			return;
		if (!BundleCaching.BundleCache.Instance.Flush())
		{
			FreeSpaceError(100);
		}
	}

    void OnApplicationQuit()
    {
        ClosingGame = true;
    }

	/// <summary>
	/// Volatile because the background ping job polls it to know when the app resumes.
	/// </summary>
	volatile bool _paused;
	DateTime _pauseTime;

    /// <summary>
    /// Pausing schedules notifications, stops the ping coroutine, sets both actions to Skip so
    /// background drops aren't reported, and saves PlayerPrefs; only Android then keeps pinging
    /// from a background job. On resume, iOS times out after 45 s and Android after
    /// Params.MaxPauseTime, while other platforms never time out. A timeout or no open socket
    /// restarts the game on the next frame; otherwise a five-second disconnect watch starts and the
    /// timers advance by the time spent paused.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (CoreBase.Instance == null)
            return;
        CoreBase.Log(string.Format("OnApplicationPause: pause={0}, ping count={1}, isPreloading={2}", pause, _pingCount, CoreBase.Instance.IsPreloading));
		PauseStopDisconnect();

        _paused = pause;

        if (pause)
        {
            CreateLocalNotifications();

            StopPingCoroutine();
            _balancerDisconnectAction = ServerDisconnectAction.Skip;
            _gameDisconnectAction = ServerDisconnectAction.Skip;
            _pingCount = 0;
            _pauseTime = DateTime.Now;

            PlayerPrefs.Save();
            
            if (Application.platform != RuntimePlatform.Android)
        		return;

            if (CoreBase.Instance.IsPreloading || CoreBase.Socket == null)
                return;

            if (CoreBase.Server == null || CoreBase.Server.Game == null)
                return;

            // The inner loop polls _paused every 100 ms, so the job ends within about 100 ms of
            // resume. Otherwise it pings every 20 s, and because the elapsed check follows each
            // ping, the last ping is the first one sent after MaxPauseTime.
            ThreadHelper.CreateJob(() =>
            {
                while (true)
                {
                    DateTime lastPingTime = DateTime.Now;
                    while (true)
                    {
                        if (!_paused)
                            return;

                        if ((DateTime.Now - lastPingTime).TotalSeconds > 20)
                            break;

                        Thread.Sleep(100);
                    }

                    CoreBase.Server.Game.Ping();
                    _pingCount++;

                    if ((DateTime.Now - _pauseTime).TotalSeconds > CoreBase.Params.MaxPauseTime)
                        return;
                }
            });
        }
        else
        {
            CancelAllNotifications();
            if (CoreBase.Instance.IsPreloading || !CoreBase.Instance.IsFirstLoadDone || (CoreBase.Socket == null))
                return;
            
            StartPingCoroutine();

			bool isConnected = CoreBase.Socket.IsGameConnected || CoreBase.Socket.IsBalancerConnected;
			TimeSpan span = (DateTime.Now - _pauseTime);
			bool isTimeout =
                (Application.platform == RuntimePlatform.IPhonePlayer && span.TotalSeconds > 45) ||
                (Application.platform == RuntimePlatform.Android && span.TotalSeconds > CoreBase.Params.MaxPauseTime); 

			CoreBase.Log("OnApplicationPause: seconds={0}, maxPauseTime={1}, isFirstLoadDone={2}", span.TotalSeconds, CoreBase.Params.MaxPauseTime, CoreBase.Instance.IsFirstLoadDone);

            if (!isConnected || isTimeout)
			{
				Helper.Wait1Frame(CoreBase.Instance.BeginGame);
			}
			else
			{
				PauseCheckDisconnect();
				UpdateTime((float)span.TotalSeconds);
			}
        }
    }

    /// <summary>
    /// Gathers future end times from building, unit, recovery, craft and research queues, tasks,
    /// the daily bonus, VIP and boosts, plus comeback reminders at 24, 48, 72, 168 and 336 hours.
    /// Only entries whose time is still ahead are added. The list is sorted by time so badge
    /// numbers 1, 2, 3 and so on follow the order in which notifications fire.
    /// </summary>
    private void CreateLocalNotifications()
    {
		List<NotificationData> notifications = new List<NotificationData>();
        
        if (CoreBase.Game != null && CoreBase.Game.User != null)
        {
            #region City events

            // Task, daily bonus and reminder notifications also sit inside this check, so turning
            // city events off drops them too.
            if (PushNotificationManager.IsCityEventsOn)
            {
                foreach (KeyValuePair<int, CityData> city in CoreBase.Game.User.Cities)
                {
                    foreach (KeyValuePair<string, BuildingData> b in city.Value.BuildingsQueue)
                    {
                        DateTime endTime = b.Value.EndTime;
                        if (endTime > DateTime.Now)
                            CreateData(notifications, endTime, null, string.Format(Language.Message.PushNotifications[1],
                                DataHelper.GetBuildingName(b.Value, 0), b.Value.Level));
                    }


                    foreach (KeyValuePair<string, UnitData> u in city.Value.UnitsQueue)
                    {
                        DateTime endTime = u.Value.EndTime;
                        if (endTime > DateTime.Now)
                            CreateData(notifications, endTime, null, Language.Message.PushNotifications[3]);
                    }                    
                }


                foreach (KeyValuePair<string, RecoveryData> u in CoreBase.Game.User.RecoveryQueue)
                {
                    DateTime endTime = u.Value.EndTime;
                    if (endTime > DateTime.Now)
                        CreateData(notifications, endTime, null, Language.Message.PushNotifications[4]);
                }

                foreach (KeyValuePair<string, CraftData> cr in CoreBase.Game.User.CraftQueue)
                {
                    DateTime endTime = cr.Value.EndTime;
                    if (endTime > DateTime.Now)
                        CreateData(notifications, endTime, null, string.Format(Language.Message.PushNotifications[5],
                            Language.Armors.Armors_Name[cr.Value.Id].Value, string.Empty));
                }

                foreach (KeyValuePair<string, ResearchData> r in CoreBase.Game.User.ResearchQueue)
                {
                    DateTime endTime = r.Value.EndTime;
                    if (endTime > DateTime.Now)
                        CreateData(notifications, endTime, null, string.Format(Language.Message.PushNotifications[2],
                            Language.Researches.Name[(int)r.Value.Type].Value, r.Value.Level));
                }

                #endregion

                #region Tasks and bonuses

                TaskManager tm = CoreBase.Game.TaskManager;
                if (tm != null)
                {
                    #region tasks

                    TaskData t = tm.activeTaskAlliance;
                    if (t!=null)
                    {
                        DateTime endTime = t.EndTime;
                        if (endTime > DateTime.Now)
                            CreateData(notifications, endTime, null, Language.Message.PushNotifications[6]);
                    }

                    t = tm.activeTaskSimple;
                    if (t!=null)
                    {
                        DateTime endTime = t.EndTime;
                        if (endTime > DateTime.Now)
                            CreateData(notifications, endTime, null, Language.Message.PushNotifications[6]);
                    }
                    
                    t = tm.activeTaskVip;
                    if (t!=null)
                    {
                        DateTime endTime = t.EndTime;
                        if (endTime > DateTime.Now)
                            CreateData(notifications, endTime, null, Language.Message.PushNotifications[6]);
                    }
                    
                    // tasksTime is taken as seconds from now until new tasks are available.
                    if (tm.tasksTime > 0)
                        CreateData(notifications, DateTime.Now.AddSeconds(tm.tasksTime), null, Language.Message.PushNotifications[7]);
                    #endregion
                }
                
                DailyBonusManager dm = CoreBase.Game.DailyBonusManager;
                if (dm != null)
                {
                    #region daily bonuses

                    DailyBonusData bd = dm.DailyBonus;
                    if (bd != null)
                    {
                        DateTime endTime = bd.EndTime;
                        if (endTime > DateTime.Now)
                            CreateData(notifications, endTime, null, Language.Message.PushNotifications[8]);
                    }

                    #endregion
                }

                #region reminds
                var s = Language.Message.PushNotifications[9];
                CreateData(notifications, DateTime.Now.AddHours(24), null, s);
                CreateData(notifications, DateTime.Now.AddHours(48), null, s);
                CreateData(notifications, DateTime.Now.AddHours(72), null, s);
                CreateData(notifications, DateTime.Now.AddHours(168), null, s);
                CreateData(notifications, DateTime.Now.AddHours(336), null, s);
                #endregion

                #endregion
            }

            if (PushNotificationManager.IsBoostsOn)
            {
                #region VIP

                if (CoreBase.Game.User.VipStatus == VipStatusType.Active)
                {
                    string pushNotificationsVipMessage = Language.Message.PushNotifications[10];
                    DateTime endTime = CoreBase.Game.User.VipStatusData.EndTime;
                    // No local variable called name exists here, so name resolves to the Unity
                    // object name inherited from MonoBehaviour.
                    CreateTripleNotifications(notifications, endTime, pushNotificationsVipMessage, name);
                }
                #endregion

                #region Boosts
                bool skinIsSame = false;
                if (CoreBase.Game.User.Boosts != null)
                {
                    foreach (KeyValuePair<BoostType, BoostData> boost in CoreBase.Game.User.Boosts)
                    {
                        #region advanced storehouse
                        if (boost.Value.Id == BoostType.AdvancedStorehouse)
                        {
                            string pushNotificationsBoostStor = Language.Message.PushNotifications[12];
                            DateTime endTime = boost.Value.EndTime;
                            CreateTripleNotifications(notifications, endTime, pushNotificationsBoostStor, name);
                            continue;
                        }
                        #endregion

                        #region citySkins

                        // With no Dictionary loaded, every boost after the storehouse check is
                        // skipped; otherwise only boosts categorized as city skins are skipped.
                        if (Dictionary == null || (Dictionary.BoostCategories.ContainsKey(boost.Value.Id) &&
                                Dictionary.BoostCategories[boost.Value.Id] == BoostCategory.SkinsForCity))
                            continue;

                        string pushNotificationsBoosterMessage = Language.Message.PushNotifications[11];
                        string boostName = Language.Boosts.BoostsName[(int)boost.Value.Id].Value;
                        DateTime dtime = boost.Value.EndTime;
                        // The skinIsSame flag makes all city-skin boosts produce a single
                        // notification set, named with boost name 65, no matter how many are
                        // active.
                        if (Helper.IsCitySkinBoost(boost.Value.Id))
                        {
                            if (!skinIsSame)
                            {
                                skinIsSame = true;
                                boostName = Language.Boosts.BoostsName[65].Value;
                                CreateTripleNotifications(notifications, dtime, pushNotificationsBoosterMessage, boostName);
                            }
                        }
                        else
                        {
                            CreateTripleNotifications(notifications, dtime, pushNotificationsBoosterMessage, boostName);
                        }
			    
                        #endregion
                    }
                }
                #endregion
            }
        }

		#region sheduling
		notifications.Sort(
			delegate(NotificationData nd1, NotificationData nd2)
			{
				return nd1.time.CompareTo(nd2.time);
			}
		);

		int bagesNum = 1;

		for (int i = 0; i < notifications.Count; i ++)
		{
			SheduleNotification(notifications[i].time, bagesNum++, 
				notifications[i].title, notifications[i].content);
		}

		#endregion
    }


    /// <summary>
    /// Adds up to three notifications: 15 minutes before the end time, 1 hour after and 6 hours
    /// after, each only if still in the future. For an end at 18:00 with the time now 17:50, the
    /// 17:45 one is dropped, while those at 19:00 and 00:00 are kept.
    /// </summary>
    void CreateTripleNotifications(List<NotificationData> notifications, DateTime time, string content, string name)
	{
		DateTime times = time.AddMinutes(-15);
		if (times > DateTime.Now)
			CreateData(notifications, times, null, string.Format(content, name));
		times = time.AddHours(1);
		if (times > DateTime.Now)
			CreateData(notifications, times, null, string.Format(content, name));
		times = time.AddHours(6);
		if (times > DateTime.Now)
			CreateData(notifications, times, null, string.Format(content, name));
	}


    private static void CreateData(List<NotificationData> notifications, DateTime time, string title, string content)
    {
        var data = new NotificationData { time = time, content = content, title = title };
        notifications.Add(data);
    }

	/// <summary>
	/// Forwards to the Android local notification plugin with the icon named popup_icon.
	/// </summary>
	private static void SheduleNotification(DateTime time, int bagesNum, string title, string content)
	{
		LocalNotificationsAndroid.SheduleNotification(time, bagesNum, title, content, null, "popup_icon");
	}

	private void CancelAllNotifications()
    {
        LocalNotificationsAndroid.CancelAllNotifications();
    }

	/// <summary>
	/// Ends the post-resume disconnect watch by detaching the handler, restoring the Normal game
	/// action and cancelling the timed wait keyed "PauseGameDisconnect". Removing a handler that
	/// isn't attached has no effect in C#, so this can run at any time.
	/// </summary>
	void PauseStopDisconnect()
    {
        if (CoreBase.Socket == null)
            return;
        
        CoreBase.Socket.GameDisconnected -= PauseGameDisconnected;
        _gameDisconnectAction = ServerDisconnectAction.Normal;
        Helper.StopWait("PauseGameDisconnect");
    }

    /// <summary>
    /// For five seconds after resume, a game disconnect restarts the game through
    /// PauseGameDisconnected instead of showing the connection error. When the timer ends,
    /// PauseStopDisconnect restores normal handling.
    /// </summary>
    void PauseCheckDisconnect()
    {
        _gameDisconnectAction = ServerDisconnectAction.Skip;
        CoreBase.Socket.GameDisconnected += PauseGameDisconnected;

        Helper.Wait(5, PauseStopDisconnect, "PauseGameDisconnect");
    }
    
    void PauseGameDisconnected()
    {
        PauseStopDisconnect();
        CoreBase.Instance.BeginGame();
    }

	#region Heroes

	/// <summary>
	/// A level counts as the last one when HeroLevels has no entry at level + 2; for level 9 the
	/// lookup is key 11. In that case, the hero XP panel is closed with Back, or else all panels
	/// close and the first PalaceWarrior building of the current city opens. The new-level popup is
	/// then shown two frames later, after the panel change.
	/// </summary>
	void HeroLevelChangedHandler(int level)
	{
		HeroLevel hl;
		if (!CoreBase.Game.Dictionary.HeroLevels.TryGetValue(level + 2, out hl))
		{
			// last level
			if (PanelManager.Instance.ActivePanel is HeroXpItemsPanel)
			{
				PanelManager.Back();
				Helper.WaitFrame(2, () => { Ngui.gui.NewHeroLevel.Show(level); });
			}
			else
			{
				PanelManager.CloseAll();
				var buildings = DataHelper.GetBuildingsByType(BuildingType.PalaceWarrior, CoreBase.Game.User.CurrentCityId);
				PanelManager.OpenBuildingPanel(buildings[0]);
				Helper.WaitFrame(2, () => { Ngui.gui.NewHeroLevel.Show(level); });
			}
		}
		else
		{
			Ngui.gui.NewHeroLevel.Show(level);
		}
	}

	#endregion Heroes

	/// <summary>
	/// Starts at most one ping coroutine; a second call while one is running does nothing.
	/// </summary>
	void StartPingCoroutine()
	{
		if (_pingCoroutine != null)
			return;

		_pingCoroutine = PingCoroutine();
		StartCoroutine(_pingCoroutine);
	}

	/// <summary>
	/// Clears the handle even when nothing was running, so the next StartPingCoroutine starts a
	/// fresh loop.
	/// </summary>
	void StopPingCoroutine()
	{
		if (_pingCoroutine != null)
			StopCoroutine(_pingCoroutine);
		_pingCoroutine = null;
	}


	/// <summary>
	/// How a disconnect event is handled: Skip ignores it, Normal reports a lost connection,
	/// Connect moves from the balancer to the game server.
	/// </summary>
	enum ServerDisconnectAction : int { Skip, Normal, Connect }

	#endregion Helper
}
