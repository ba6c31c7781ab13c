using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Braredex.Vikings.Server.API.Dictionary;
using GameServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The start every job test shares: the program started in-process against the server stand-in
/// on a free port, with the example's account or the test's own; Dispose stops both.
/// </summary>
public abstract class JobTest : IDisposable
{
	/// <summary>The example's account, stubs/GameServer/account.json, which the job tests share.</summary>
	protected static string Account
	{
		get { return File.ReadAllText(Path.Combine(MainScene.FindResources(), "..", "stubs", "GameServer", "account.json")); }
	}

	private readonly string _folder;
	protected readonly GameServer Server;
	private readonly System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<LogType, string>> _logged = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<LogType, string>>();

	protected JobTest() : this(Account)
	{
	}

	protected JobTest(string account) : this(account, null)
	{
	}

	/// <param name="earlierStart">Sets what an earlier start of the program left in PlayerPrefs.</param>
	protected JobTest(string account, Action earlierStart)
	{
		// A test that failed in its start got no Dispose: this start begins as a first one all the same.
		FirstStart();
		_folder = Path.Combine(Path.GetTempPath(), "client-job-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(_folder);
		if (earlierStart != null)
		{
			EngineHost.PersistentDataPath = Path.Combine(_folder, "persistent");
			earlierStart();
			PlayerPrefs.Save();
		}
		var accountFile = Path.Combine(_folder, "account.json");
		File.WriteAllText(accountFile, account);
		Server = new GameServer(0, accountFile);
		Server.Start();
		try
		{
			Debug.WriteToConsole = false;
			Debug.MessageLogged += Log;
			var game = MainScene.Load(MainScene.FindResources(), Path.Combine(_folder, "persistent"), Server.Port);
			if (!MainScene.RunUntilStarted(game, TimeSpan.FromSeconds(40)))
				throw new Xunit.Sdk.XunitException("GameStarted; the server saw " + string.Join(", ", Server.Requests.Select(r => (string)r["e"])));
			// The player's taps begin when the load screen has given way to the loaded city.
			RunUntil(() => !Ngui.gui.LoadScreenPanel.Visible, "the load screen hid");
		}
		catch
		{
			Dispose();
			throw;
		}
	}

	public void Dispose()
	{
		try
		{
			FirstStart();
		}
		finally
		{
			Server.Stop();
			Debug.MessageLogged -= Log;
			Debug.WriteToConsole = true;
			Directory.Delete(_folder, true);
		}
	}

	private void Log(LogType type, string message)
	{
		lock (_logged)
			_logged.Add(new System.Collections.Generic.KeyValuePair<LogType, string>(type, message));
	}

	/// <summary>How many messages the client has logged since its start: a mark that Logged reads on from.</summary>
	protected int LoggedCount
	{
		get { lock (_logged) return _logged.Count; }
	}

	/// <summary>The messages of the kind asked for that the client logged from the mark on (0: since its start).</summary>
	protected System.Collections.Generic.List<string> Logged(Func<LogType, string, bool> kind, int from = 0)
	{
		lock (_logged)
			return _logged.Skip(from).Where(l => kind(l.Key, l.Value)).Select(l => l.Value).ToList();
	}

	/// <summary>
	/// Leaves what a first start of the program finds: the engine without objects, frames or prefs,
	/// and the program's statics that only a new process (the engine's reload of the code) clears.
	/// </summary>
	private static void FirstStart()
	{
		try
		{
			// A request left waiting would hold the next test's login back, as Game.CleanupData knows.
			if (CoreBase.Server != null)
				CoreBase.Server.Game.Cleanup();
			// A bundle load left running would keep its path's later callers waiting (Game.StopGame does this).
			Bundles.Clean();
		}
		finally
		{
			// The next start's first loads would find this start's file list and start bundles its
			// cache doesn't hold; a process starts with none.
			Bundles.Files = null;
			EngineHost.Reset();
			// The program never resets these: it starts once a process, and the engine's reload of
			// the code clears them. Handlers that objects of the test before left on static events:
			Static(typeof(global::Server.BasePlugin), "Waiting", null);
			Static(typeof(LanguageInitializer), "LanguageChanged", null);
			Static(typeof(PanelControl), "PanelShowed", null);
			Static(typeof(PanelControl), "PanelHided", null);
			Static(typeof(Control), "PanelClose", null);
			Static(typeof(TutorialManager), "TutorialFinished", null);
			Static(typeof(TutorialManager), "TutorialStarted", null);
			Static(typeof(BankRefreshOffersControl), "ClickedEvent", null);
			Static(typeof(BankPanelSwiped.BankPanelRefreshOffersControl), "ClickedEvent", null);
			Static(typeof(IntroManager), "Callback", null);
			Static(typeof(BaseManager), "TimerDone", null);
			// The sign-in stand-ins' player (the SDKs' own statics) and what the program kept of its sign-in:
			Static(typeof(Facebook.Unity.FB), "_initialized", false);
			Static(typeof(Facebook.Unity.AccessToken), "CurrentAccessToken", null);
			Static(typeof(GoogleAchievementManager), "IsSignedIn", false);
			Static(typeof(GoogleAchievementManager), "_steps", null);
			// Its queues and timers, whose coroutines or objects are gone:
			Static(typeof(ThreadHelper), "_completions", null);
			Static(typeof(BaseManager), "_timersData", null);
			Static(typeof(StorageHelper), "_writeCoroutine", false);
			Static(typeof(StorageHelper), "_memoryCache", null);
			Static(typeof(StorageHelper), "_filesToWrite", null);
			// Pools of objects that are gone, built once:
			Static(typeof(KingdomLocation), "needInitPool", true);
			Static(typeof(KingdomLocation), "needPreparePool", true);
			Static(typeof(KingdomsInfoView), "initPool", true);
			Static(typeof(HintBehaviour), "needInitPool", true);
			// What a dialog or wait that was open sets until it closes (an open update dialog holds the
			// next preload back, an open connection error dialog the next one):
			LanguageInitializer.currentLang = null;
			UpdateDialog.IsOpened = false;
			Static(typeof(ConnectionErrorDialog), "IsExist", false);
			Static(typeof(BuyableItem), "WaitingForUse", false);
			Static(typeof(PanelControl), "CurrentPanel", null);
			Static(typeof(PanelControl), "IsInputControllerBlocked", false);
			Game.ClosingGame = false;
		}
	}

	/// <summary>
	/// Sets a static field or property of the program to value; a collection it holds is emptied.
	/// </summary>
	private static void Static(Type type, string name, object value)
	{
		const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
		var field = type.GetField(name, flags);
		var held = field != null ? field.GetValue(null) : null;
		if (held is System.Collections.ICollection)
			held.GetType().GetMethod("Clear", Type.EmptyTypes).Invoke(held, null);
		else if (field != null)
			field.SetValue(null, value);
		else
			type.GetProperty(name, flags).SetValue(null, value);
	}

	/// <summary>Runs frames until the server has seen the nth request named e, and returns it.</summary>
	protected JsonObject RunUntilRequest(string e, int nth = 1)
	{
		var end = DateTime.UtcNow + TimeSpan.FromSeconds(10);
		while (true)
		{
			lock (Server.Requests)
			{
				var request = Requests(e).ElementAtOrDefault(nth - 1);
				if (request != null)
				{
					EngineHost.RunFrame();
					return request;
				}
			}
			// A last look after the frame that passed the limit.
			if (DateTime.UtcNow >= end) break;
			EngineHost.RunFrame();
			System.Threading.Thread.Sleep(2);
		}
		throw new Xunit.Sdk.XunitException("the server saw no " + e + "; it saw " + string.Join(", ", Server.Requests.Select(r => (string)r["e"])));
	}

	/// <summary>The requests named e the server saw, in order.</summary>
	protected System.Collections.Generic.List<JsonObject> Requests(string e)
	{
		lock (Server.Requests)
			return Server.Requests.Where(r => (string)r["e"] == e).ToList();
	}

	/// <summary>How many requests named e the server has seen.</summary>
	protected int Count(string e)
	{
		return Requests(e).Count;
	}

	/// <summary>Calls the control's tap handler of that name, for a control of a class the client keeps internal.</summary>
	protected static void Tap(object control, string handler)
	{
		control.GetType().GetMethod(handler).Invoke(control, null);
	}

	/// <summary>Runs frames until done holds; fails, saying what, if it doesn't in time (seconds).</summary>
	protected static void RunUntil(Func<bool> done, string what = "the client got there", int seconds = 10)
	{
		var end = DateTime.UtcNow + TimeSpan.FromSeconds(seconds);
		while (!done() && DateTime.UtcNow < end)
		{
			EngineHost.RunFrame();
			System.Threading.Thread.Sleep(2);
		}
		Assert.True(done(), what);
	}

	/// <summary>
	/// Runs frames until the client waits for no answer, also after the frame that follows: an
	/// answer may lead the client to a next request, whose answer is waited for too.
	/// </summary>
	protected static void RunUntilAnswered()
	{
		var end = DateTime.UtcNow + TimeSpan.FromSeconds(10);
		do
		{
			while (global::Server.BasePlugin.IsWaitCommand && DateTime.UtcNow < end)
			{
				EngineHost.RunFrame();
				System.Threading.Thread.Sleep(2);
			}
			EngineHost.RunFrame();
		}
		while (global::Server.BasePlugin.IsWaitCommand && DateTime.UtcNow < end);
		Assert.False(global::Server.BasePlugin.IsWaitCommand, "answered");
	}

	/// <summary>The player's tap on the city view's building of that key; runs frames until the building's screen has opened.</summary>
	protected static BuildingPanel TapBuilding(string key)
	{
		CityView_v2.Instance.GetBuildingViewByKey(key).OnClick();
		RunUntil(() => PanelManager.Instance.ActivePanel is BuildingPanel && !PanelManager.Instance.IsPanelOpening, "the " + key + "'s screen opened");
		return (BuildingPanel)PanelManager.Instance.ActivePanel;
	}

	/// <summary>The world view's place (in its block) of the location at x, y of the kingdom it shows.</summary>
	protected static KingdomLocation Place(int x, int y)
	{
		var block = KingdomView_v2.Instance.ActiveBlocks[new Point(x / KingdomManager.X_COUNT_LOCATIONS, y / KingdomManager.Y_COUNT_LOCATIONS, KingdomView_v2.Instance.CurrentKingdomId)];
		return block.Config.Single(c => c.Index == new Vector2(x % KingdomManager.X_COUNT_LOCATIONS, y % KingdomManager.Y_COUNT_LOCATIONS)).Location;
	}

	/// <summary>
	/// The view moved to x, y as UpPanel's go-to-coordinates dialog moves it, its sectors asked for
	/// and answered, then the map's own tap on the place there; returns the dialog it opens.
	/// </summary>
	protected DynamicPanel TapLocation(int x, int y)
	{
		RunUntilAnswered();
		var asked = Count("act.kns");
		Ngui.gui.UpPanel.ShowGoToPositionDialog();
		RunUntil(() => !PanelManager.Instance.IsPanelOpening);
		var goTo = PanelManager.Instance.ActivePanel.GetChilds<GoToPositionBlock>(true).FirstOrDefault();
		goTo.PositionX = x.ToString();
		goTo.PositionY = y.ToString();
		goTo.RightBtnClick();
		RunUntilRequest("act.kns", asked + 1);
		RunUntilAnswered();
		Place(x, y).OnClick();
		RunUntil(() => !PanelManager.Instance.IsPanelOpening);
		return PanelManager.Instance.ActivePanel;
	}
}
