using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the session and the account: the start's notices, errors, the keep-alive, the map
/// switch, the main menu, language, settings, pop-ups, and the profile's screens. Each opens its
/// screen as its button does and calls the tap's own handler; what the server would send, the
/// server stand-in sends.
/// </summary>
public class SessionJobTests : JobTest
{
	private static T Opened<T>() where T : DynamicPanel
	{
		RunUntil(() => PanelManager.Instance.ActivePanel is T, typeof(T).Name + " opened, not " + PanelManager.Instance.ActivePanel);
		return (T)PanelManager.Instance.ActivePanel;
	}

	private static T Child<T>(DynamicControl parent) where T : DynamicControl
	{
		return parent.GetChilds<T>(true).Single();
	}

	private static string Caption(DynamicPanel panel)
	{
		return Child<DialogCaptionControl>(panel).Text;
	}

	[Fact]
	public void RateTheGameWhenTheServerAsks()
	{
		Server.Send(@"{ ""e"": ""usr.rtu"", ""t"": 2 }");
		var dialog = Opened<RateUsDialog>();
		Assert.Equal(Language.Menu_Dialog.RateTheGame, Caption(dialog));
		Assert.NotNull(Caption(dialog));

		Child<RateUsContent>(dialog).FourStarClick();

		var rating = RunUntilRequest("act.rtu");
		Assert.Equal(4, (int)rating["r"]);
		Assert.Equal(2, (int)rating["t"]);
		RunUntilAnswered();

		// Asked again, "later" closes the dialog and rates nothing.
		Server.Send(@"{ ""e"": ""usr.rtu"", ""t"": 3 }");
		Child<RateUsContent>(Opened<RateUsDialog>()).LaterClick();
		RunUntil(() => !(PanelManager.Instance.ActivePanel is RateUsDialog), "closed");
		Assert.Equal(1, Count("act.rtu"));
	}

	[Fact]
	public void PopUpsReachTheToastsAndTheReinforcementWarning()
	{
		Server.Send(@"[{ ""e"": ""pop.add"", ""t"": 1, ""rid"": 1, ""l"": ""2"" }, { ""e"": ""pop.add"", ""t"": 2, ""iid"": 1, ""c"": ""5"" }]");
		var toasts = Ngui.gui.NotificationsWidget.Items;
		var banner = Ngui.gui.NotificationsWidget.GameObject.GetComponentInChildren<NotificationPanel>();
		RunUntil(() => toasts.Count == 1 && banner.CurrentItem == toasts.GetItem(0), "the banner shows a toast");
		Assert.Contains((string)Language.Message.Notifications[1], banner.SimpleTextContainer.text);

		// After its time the banner collapses the first toast, and the second shows.
		RunUntil(() => banner.transform.localPosition.y == 200, "the first toast collapsed");
		RunUntil(() => toasts.Count == 1 && toasts.GetItem(0).Id == 2 && banner.CurrentItem == toasts.GetItem(0), "the second toast");
		Assert.Contains((string)Language.Message.Notifications[2], banner.SimpleTextContainer.text);

		Server.Send(@"{ ""e"": ""pop.add"", ""t"": 77, ""ou"": 1500 }");
		var warning = Opened<WorldMaxReinforcementWarningDialog>();
		Assert.Equal("1 500", Child<WorldMaxReinforcementWarningControl>(warning).UnitsText);
	}

	[Fact]
	public void AServerWarningShowsItsTextAndAnErrorStopsTheGameUntilRestarted()
	{
		Server.Send(@"{ ""e"": ""act.err"", ""eid"": 1050 }");
		var warning = Opened<AlertDialog>();
		Assert.NotNull(warning.Alert.Text);
		Assert.Equal((string)Language.Message.Warnings[50], warning.Alert.Text);
		warning.Alert.NoAction();
		RunUntil(() => PanelManager.Instance.ActivePanel == null, "the warning closed");
		Assert.True(CoreBase.Game.IsStarted);

		Server.Send(@"{ ""e"": ""act.err"", ""eid"": 1 }");
		var error = Child<ConnectionErrorContent>(Opened<ConnectionErrorDialog>());
		Assert.False(CoreBase.Game.IsStarted);
		Assert.Equal(string.Format(Language.Message.CodeOfError, ((CommonError)1).ToString()), error.ErrorCodeText);

		// Its restart logs in again.
		error.RestartClick();
		RunUntilRequest("act.gau", 2);
		RunUntil(() => CoreBase.Game.IsStarted, "started again");
		Assert.True(Ngui.gui.LoadScreenPanel.Visible);
		RunUntil(() => !Ngui.gui.LoadScreenPanel.Visible, "the load screen hid again");
	}

	private static MainMenuBlockItem MenuItem(int index)
	{
		Ngui.gui.BottomPanel.MoreBtnClicked();
		return Opened<MainMenuPanel>().GetChilds<MainMenuBlockItem>(true)[index];
	}

	/// <summary>The profile tab as the main menu's profile item opens it, filled with the statistics the server sends.</summary>
	private ProfileInfoBlock OpenProfile(string statistics)
	{
		MenuItem(4).ClickHandler();
		var castle = Opened<BuildingPanel>();
		Assert.Equal(DictionaryInfo.BuildingType.Castle, castle.GetBuildingType());
		Assert.Equal(CoreBase.Game.User.Id, (int)RunUntilRequest("act.stt")["uid"]);
		RunUntilAnswered();
		Server.Send(@"{ ""e"": ""usr.stt"", ""uid"": " + CoreBase.Game.User.Id + @", ""stt"": " + statistics + @", ""rtn"": [] }");
		RunUntil(() => castle.GetChilds<ProfileInfoBlock>(true).Count == 1, "the profile block");
		return Child<ProfileInfoBlock>(castle);
	}

	[Fact]
	public void OwnProfileAndTheCitysStatistics()
	{
		var profile = OpenProfile(@"[ { ""sid"": " + (int)Braredex.Vikings.Server.API.StatisticType.TotalPlayTime + @", ""c"": 172800 },
			{ ""sid"": " + (int)Braredex.Vikings.Server.API.StatisticType.ResourcesProducedByHouses + @", ""c"": 4321 } ]");
		Assert.Equal("Astrid", profile.UserName);
		Assert.Equal("345", profile.Power);
		Assert.StartsWith("2", profile.DaysInGame);

		// The statistics tab shows the same reply without asking again.
		var castle = (BuildingPanel)PanelManager.Instance.ActivePanel;
		var tabs = castle.GetChilds<TabControl>(true).First();
		tabs.GetChilds<TabButton>(true)[2].Click();
		RunUntil(() => castle.GetChilds<DetailTownStatisticValue>(true).Count > 0, "the statistics rows");
		var produced = castle.GetChilds<DetailTownStatisticValue>(true).Single(v => v.Caption == Language.Stronghold_Statistics_Looted_Screen.ProducedInCity);
		Assert.Equal("4,321", produced.Value);
		Assert.Equal(1, Count("act.stt"));
	}

	[Fact]
	public void DeleteTheProfileAfterNoThenYes()
	{
		var profile = OpenProfile("[]");

		profile.ClickDeleteProfile();
		var alert = Opened<AlertDialog>();
		Assert.NotNull(alert.Alert.Caption);
		Assert.Equal((string)Language.Message.DeleteProfileOfPlayer, alert.Alert.Caption);
		alert.Alert.NoAction();
		RunUntil(() => PanelManager.Instance.ActivePanel is BuildingPanel, "back at the profile");
		Assert.Equal(0, Count("act.urm"));

		profile.ClickDeleteProfile();
		Opened<AlertDialog>().Alert.YesAction();
		RunUntilRequest("act.urm");
		// The server's answer restarts the game, which logs in again.
		RunUntilRequest("act.gau", 2);
		RunUntil(() => CoreBase.Game.IsStarted, "started again");
	}

	/// <summary>The social screen as the main menu's SOCIALS opens it, and the services of its link (0) or restore (1) panel.</summary>
	private static System.Collections.Generic.List<Social.SocialItem> SocialServices(int choice)
	{
		MenuItem(17).ClickHandler();
		Opened<Social.SocialPanel>().GetChilds<Social.ActionItem>(true)[choice].Click();
		var panel = choice == 0 ? (DynamicPanel)Opened<Social.LinkPanel>() : Opened<Social.RestorePanel>();
		var services = panel.GetChilds<Social.SocialItem>(true);
		Assert.Equal(new[] { Braredex.Vikings.Server.API.BindingService.Facebook, Braredex.Vikings.Server.API.BindingService.PlayGames }, services.Select(i => i.Social.Service));
		return services;
	}

	[Fact]
	public void LinkUnlinkAndRestoreTheAccountWithFacebookAndPlayGames()
	{
		// The start signed in to Play Games, not to Facebook.
		Assert.True(GoogleAchievementManager.IsSignedIn);
		Assert.False(Facebook.Unity.FB.IsLoggedIn);
		var services = SocialServices(0);
		// A second tap while the first link signs in starts nothing.
		services[0].Click();
		services[0].Click();
		var link = RunUntilRequest("abc.bfb");
		Assert.Equal(Facebook.Unity.AccessToken.CurrentAccessToken.UserId, (string)link["fid"]);
		Assert.Equal(Facebook.Unity.AccessToken.CurrentAccessToken.TokenString, (string)link["fat"]);
		var done = Opened<AlertDialog>();
		Assert.Equal((string)Language.Common.Done, done.Alert.Caption);
		Assert.True(services[0].Active && CoreBase.Game.SocialManager.IsFacebookLinked);
		Assert.Equal((string)Language.GameAccountConnection_Dialog.UnlinkBtn, services[0].ButtonText);
		Assert.False(Ngui.gui.Waiting.Visible);
		done.Alert.NoAction();
		Opened<Social.LinkPanel>();

		// Unlinked after its dialog's yes.
		services[0].Click();
		Opened<AlertDialog>().Alert.YesAction();
		Assert.Equal(0, (int)RunUntilRequest("abc.uba")["bs"]);
		RunUntil(() => !services[0].Active && !CoreBase.Game.SocialManager.IsFacebookLinked, "unlinked");

		services[1].Click();
		var playGames = (string)RunUntilRequest("abc.bpgv4")["sac"];
		Assert.Equal(GooglePlayGames.PlayGamesPlatform.Instance.GetServerAuthCode(), playGames);
		Opened<AlertDialog>().Alert.NoAction();
		Assert.True(services[1].Active && CoreBase.Game.SocialManager.IsPlayGamesLinked);
		services[1].Click();
		Opened<AlertDialog>().Alert.YesAction();
		Assert.Equal(2, (int)RunUntilRequest("abc.uba", 2)["bs"]);
		RunUntil(() => !services[1].Active, "unlinked");
		Assert.Equal(1, Count("abc.bfb"));

		// Restored with Facebook: the account it links to, after the warning that this one's progress
		// is saved nowhere, starts with its login id.
		PanelManager.CloseAll();
		SocialServices(1)[0].Click();
		var found = (string)RunUntilRequest("abc.rfb")["fid"];
		Opened<Social.RestoreAccountDialog>().GetChilds<CommonButton>(true)[0].Click();
		Opened<AlertDialog>().Alert.YesAction();
		Assert.Equal(0, (int)RunUntilRequest("abc.cra")["bs"]);
		Assert.Equal(found, (string)RunUntilRequest("scl.atn", 2)["lid"]);
		RunUntil(() => CoreBase.Game.IsStarted, "started again");

		// Restoring it again finds the account already played.
		SocialServices(1)[0].Click();
		RunUntilRequest("abc.rfb", 2);
		Assert.Equal((string)Language.GameAccountConnection_Dialog.YouTryingRestoreTheSameAccount, Opened<AlertDialog>().Alert.Text);
		PanelManager.Back();

		// Play Games finds its account; cancelled, nothing is restored.
		var services2 = SocialServices(1);
		services2[1].Click();
		Assert.Equal(playGames, (string)RunUntilRequest("abc.rpgv4")["sac"]);
		Opened<Social.RestoreAccountDialog>().GetChilds<CommonButton>(true)[1].Click();
		RunUntil(() => PanelManager.Instance.ActivePanel is Social.RestorePanel, "back at the restore panel");
		Assert.Equal(1, Count("abc.cra"));
	}

	/// <summary>A player whose earlier start failed to sign in to Play Games: this start skips it.</summary>
	public class PlayGamesJobTests : JobTest
	{
		public PlayGamesJobTests() : base(Account, () => PlayerPrefs.SetInt("skipGoogleSignIn", 1))
		{
		}

		[Fact]
		public void ConnectPlayGamesAndItTakesTheAchievementsProgressWithItsNotice()
		{
			Assert.False(GoogleAchievementManager.IsSignedIn);
			MenuItem(16).ClickHandler();
			var content = Child<GoogleSignInContent>(Opened<GoogleSignInPanel>());
			Assert.Equal((string)Language.GooglePlay_Dialog.PlayerNoConnectedToGP_Text, content.Status);
			Assert.True(content.ConnectVisible);

			// Connected, and remembered for the next start.
			content.ConnectClick();
			Assert.Equal((string)Language.GooglePlay_Dialog.PlayerConnectToGP_Text, content.Status);
			Assert.False(content.ConnectVisible);
			Assert.Equal("ok", PlayerPrefs.GetString("GoogleSignIn"));

			// Progress goes to Play Games; the steps that unlock it show the game's notice.
			var kept = GooglePlayGames.PlayGamesPlatform.Instance.AchievementSteps;
			Server.Send(@"{ ""e"": ""ach.upd"", ""gid"": ""achievement_12"", ""ss"": 3, ""cs"": 5, ""v"": 30 }");
			RunUntil(() => kept.ContainsKey("achievement_12") && kept["achievement_12"] == 3, "3 steps reported");
			Assert.IsAssignableFrom<GoogleSignInPanel>(PanelManager.Instance.ActivePanel);
			Server.Send(@"{ ""e"": ""ach.upd"", ""gid"": ""achievement_12"", ""ss"": 5, ""cs"": 5, ""v"": 50 }");
			var notice = Child<AchievementUnlockedContent>(Opened<AchievementUnlockedDialog>());
			Assert.Equal(5, kept["achievement_12"]);
			Assert.StartsWith("[838181]" + Language.GooglePlay_Dialog.PlayerGotAchievment, notice.Title);
		}
	}

	/// <summary>The language list as the settings' change button opens it, and the tile of one language.</summary>
	private static DynamicControl LanguageTile(string language)
	{
		MenuItem(3).ClickHandler();
		Child<SettingsControl>(Opened<SettingsPanel>()).ChangeLanguageClick();
		return Opened<LanguageListDialog>().GetChilds<DynamicControl>(true)
			.Single(c => c.GetType().Name == "LanguageListItem" && (string)c.GetType().GetProperty("Language").GetValue(c) == language);
	}

	[Fact]
	public void ChooseTheLanguageAndRestartInIt()
	{
		int logins = 1;
		foreach (var language in new[] { "ru", "de" })
		{
			Tap(LanguageTile(language), "ClickTile");
			var apply = Opened<LanguageApplyDialog>();
			Assert.NotNull(Caption(apply));
			Tap(apply.GetChilds<DynamicControl>(true).Single(c => c.GetType().Name == "LanguageApplyContent"), "ClickApply");

			Assert.Equal(language, (string)RunUntilRequest("scl.atn", ++logins)["loc"]);
			RunUntil(() => CoreBase.Game.IsStarted, "started in " + language);
			Assert.Equal(language, LanguageInitializer.currentLang);
		}

		// The current language does nothing.
		Tap(LanguageTile("de"), "ClickTile");
		for (int i = 0; i < 10; i++)
			EngineHost.RunFrame();
		Assert.IsAssignableFrom<LanguageListDialog>(PanelManager.Instance.ActivePanel);
		Assert.Equal(logins, Count("scl.atn"));
	}

	[Fact]
	public void SettingsAndPushNotificationSettingsAreStored()
	{
		MenuItem(3).ClickHandler();
		var settings = Child<SettingsControl>(Opened<SettingsPanel>());
		Assert.True(settings.IsMusicOn && settings.IsSoundOn && settings.IsDynamicShadows && settings.IsAnimationOn);

		settings.ClickMusic(false);
		settings.ClickSound(false);
		settings.ClickShadows(false);
		settings.ClickAnimation(false);

		foreach (var key in new[] { "Vikings.IsMusic", "Vikings.IsSound", "Vikings.CityShadows", "Vikings.CityAnimation" })
			Assert.Equal(0, PlayerPrefs.GetInt(key, 1));

		settings.ChangeNotificationsButtonClick();
		var push = Opened<PushNotificationSettingsPanel>();
		var groups = push.GetChilds<PushNotificationSettingsItem>(true);
		Assert.Equal(new[] { (string)Language.Settings_Dialog.EventsInTown, (string)Language.Settings_Dialog.Boosts }, groups.Select(g => g.Title));
		Assert.DoesNotContain(null, groups.Select(g => g.Title));
		groups[0].ClickSwitch(false);

		// Opened again, each screen shows what was stored.
		PanelManager.CloseAll();
		MenuItem(3).ClickHandler();
		settings = Child<SettingsControl>(Opened<SettingsPanel>());
		Assert.False(settings.IsMusicOn || settings.IsSoundOn || settings.IsDynamicShadows || settings.IsAnimationOn);
		settings.ChangeNotificationsButtonClick();
		groups = Opened<PushNotificationSettingsPanel>().GetChilds<PushNotificationSettingsItem>(true);
		Assert.False(groups[0].Switched);
		Assert.True(groups[1].Switched);
	}

	[Fact]
	public void PingAfterQuietPauseResumeAndTheEngineeringWorksNotice()
	{
		// The server's last message was 31 seconds ago: the frame's ping goes out, and its answer
		// stops it.
		typeof(ServerController).GetProperty("LastMessageTime").SetValue(CoreBase.Server, DateTime.Now.AddSeconds(-31));
		RunUntilRequest("act.png");
		RunUntil(() => (DateTime.Now - CoreBase.Server.LastMessageTime).TotalSeconds < 1, "the ping answered");
		int pings = Count("act.png");

		// The engine pauses and resumes the application: on resume the timers catch up and, with
		// none run out, a ping checks the connection.
		CoreBase.Instance.gameObject.SendMessage("OnApplicationPause", true);
		EngineHost.RunFrame();
		CoreBase.Instance.gameObject.SendMessage("OnApplicationPause", false);
		RunUntilRequest("act.png", pings + 1);
		Assert.True(CoreBase.Game.IsStarted);

		// Works start in ten minutes: the button counts down, and its dialog from the same time.
		Server.Send(@"{ ""e"": ""ewk.alr"", ""swu"": { ""sec"": 600 } }");
		var button = Ngui.gui.EngineeringWorksButton;
		RunUntil(() => button.AlertMode && button.ButtonVisible, "the button in alert mode");
		Assert.Matches(@"^(10|9)\D", button.TimeText);
		button.OpenEngineeringWorksDialog();
		var content = Child<EngineeringWorksContent>(Opened<EngineeringWorksDialog>());
		Assert.Matches(@"^(10|9)\D", content.TimeText);
		Assert.Equal((string)Language.GameMaintenance.GameMaintenance_Text, content.TextText);
	}

	/// <summary>The next start reads the shipped main.json with the test's own entries added.</summary>
	private static void ServeMainJson(string entries)
	{
		var root = Path.Combine(Application.persistentDataPath, "main-" + Guid.NewGuid().ToString("N"));
		var folder = Path.Combine(root, "versions", MainScene.Version, "and_atc");
		Directory.CreateDirectory(folder);
		var shipped = File.ReadAllText(Path.Combine(MainScene.FindResources(), "versions", MainScene.Version, "and_atc", "main.json"));
		File.WriteAllText(Path.Combine(folder, "main.json"), shipped.TrimEnd().TrimEnd('}') + ", " + entries + " }");
		CoreBase.Params.MainJsonRoot = new Uri(root + Path.DirectorySeparatorChar).AbsoluteUri;
	}

	[Fact]
	public void AnOptionalUpdateDeclinedLogsInAgainAndMaintenanceStopsTheStart()
	{
		ServeMainJson(@"""update"": { ""enabled"": true, ""url"": ""https://store.example/throne"", ""required"": false }");
		CoreBase.Instance.BeginGame();

		var update = Opened<UpdateDialog>();
		Assert.Equal("https://store.example/throne", update.Data.Get<string>("url"));
		var content = Child<UpdateContent>(update);
		Assert.False(content.IsRequired);
		content.NoClick();
		RunUntilRequest("act.gau", 2);
		RunUntil(() => CoreBase.Game.IsStarted, "started again");
		Assert.NotNull(CoreBase.Game.Dictionary);

		ServeMainJson(@"""maintenance"": { ""enabled"": true }");
		CoreBase.Instance.BeginGame();

		Opened<MaintenanceDialog>();
		for (int i = 0; i < 100; i++)
		{
			EngineHost.RunFrame();
			System.Threading.Thread.Sleep(2);
		}
		Assert.False(CoreBase.Game.IsStarted);
		Assert.Equal(2, Count("scl.atn"));
	}

	[Fact]
	public void FirstMeetingRefusesAnEmptyAndAShortNameThenTakesNameAndAvatar()
	{
		// As the tutorial's report stage opens it (after the loaded city's own report).
		var reported = Count("act.gst");
		PanelManager.LetGetAcquainted();
		var content = Child<LetGetAcquaintedContent>(Opened<LetGetAcquaintedDialog>());
		Assert.Equal(3, (int)RunUntilRequest("act.gst", reported + 1)["stp"]);

		foreach (var refused in new[] { new { Name = "   ", Alert = (string)Language.Message.YouHaveToEnterNewNameOfPlayer },
			new { Name = "Bj", Alert = (string)Language.Message.YouHaveToEnterAtLeast3Symbols } })
		{
			content.PlayerNameInput = refused.Name;
			content.SaveClick();
			var alert = Opened<AlertDialog>();
			Assert.NotNull(alert.Alert.Text);
			Assert.Equal(refused.Alert, alert.Alert.Text);
			alert.Alert.NoAction();
			Opened<LetGetAcquaintedDialog>();
		}
		Assert.Equal(0, Count("act.unm"));

		content.IconClick(3);
		content.PlayerNameInput = " Bjorn  Iron ";
		content.SaveClick();

		Assert.Equal("Bjorn Iron", (string)RunUntilRequest("act.unm")["fn"]);
		RunUntilAnswered();
		// The server sends the renamed profile; the chosen avatar follows and the dialog closes.
		Server.Send(@"{ ""e"": ""usr.prf"", ""usr"": { ""uid"": " + CoreBase.Game.User.Id + @", ""fn"": ""Bjorn Iron"" } }");
		Assert.Equal("GUI/Avatars/avatar_3", (string)RunUntilRequest("act.uph")["ph"]);
		RunUntil(() => !(PanelManager.Instance.ActivePanel is LetGetAcquaintedDialog), "the dialog closed");
		Assert.Equal("Bjorn Iron", CoreBase.Game.User.Name);
	}

	[Fact]
	public void FirstMeetingSavedUnchangedClosesOnceAndALaterProfileChangeLeavesTheNextScreen()
	{
		PanelManager.LetGetAcquainted();
		Child<LetGetAcquaintedContent>(Opened<LetGetAcquaintedDialog>()).SaveClick();
		RunUntil(() => !(PanelManager.Instance.ActivePanel is LetGetAcquaintedDialog), "the dialog closed");
		MenuItem(3).ClickHandler();
		var settings = Opened<SettingsPanel>();
		Server.Send(@"{ ""e"": ""usr.prf"", ""usr"": { ""uid"": " + CoreBase.Game.User.Id + @", ""fn"": ""Bjorn Iron"" } }");
		RunUntil(() => CoreBase.Game.User.Name == "Bjorn Iron", "the renamed profile");
		Assert.Same(settings, PanelManager.Instance.ActivePanel);
	}

	[Fact]
	public void ChangeTheNameAndTheAvatarFromTheProfile()
	{
		var profile = OpenProfile("[]");
		profile.ClickChangeName();
		var rename = Child<ChangePlayerNameBlock>(Opened<ChangePlayerNamePanel>());

		// The name as it stands is no change.
		Assert.Equal("Astrid", rename.PlayerNameInput);
		rename.BuyAndUse();
		var alert = Opened<AlertDialog>();
		Assert.Equal((string)Language.Message.YouHaventMadeAnyChangesToNameOfPlayer, alert.Alert.Text);
		alert.Alert.NoAction();
		Opened<ChangePlayerNamePanel>();

		rename.PlayerNameInput = " Ivar   Bold ";
		rename.BuyAndUse();
		var renamed = RunUntilRequest("act.unm");
		Assert.Equal("Ivar Bold", (string)renamed["fn"]);
		Assert.Equal(1, (int)renamed["m"]);
		RunUntilAnswered();
		RunUntil(() => PanelManager.Instance.ActivePanel is BuildingPanel, "back at the profile");

		profile.ClickChangeAvatar();
		// The avatar panel and its block are of types the client keeps internal.
		RunUntil(() => PanelManager.Instance.ActivePanel.GetType().Name == "ChangePlayerAvatarPanel", "the avatar panel");
		var avatars = PanelManager.Instance.ActivePanel;
		avatars.GetChilds<Veltelix.PlayerAvatarItem>(true).Single(a => a.Id == 5).Click();
		Tap(avatars.GetChilds<DynamicControl>(true).Single(c => c.GetType().Name == "ChangePlayerAvatarBlock"), "BuyAndUse");
		var avatar = RunUntilRequest("act.uph");
		Assert.Equal("GUI/Avatars/avatar_5", (string)avatar["ph"]);
		Assert.Equal(1, (int)avatar["m"]);
		RunUntilAnswered();
	}

	[Fact]
	public void TheRenameAfterAFacebookLinkOpensBeforeFacebookGaveAName()
	{
		// The link signs in to Facebook without asking it for the player's profile.
		SocialServices(0)[0].Click();
		RunUntilRequest("abc.bfb");
		Opened<AlertDialog>().Alert.NoAction();
		PanelManager.CloseAll();
		OpenProfile("[]").ClickChangeName();
		var rename = Child<ChangePlayerNameBlock>(Opened<ChangePlayerNamePanel>());
		Assert.True(rename.FBConnected);
		Assert.Equal("", rename.PlayerFBName);
	}

	[Fact]
	public void TheMainMenuOpensEachItemsScreen()
	{
		var screens = new[]
		{
			typeof(HelpPanel), typeof(HelpPanel), typeof(NewsPanel), typeof(SettingsPanel), typeof(BuildingPanel), typeof(RatingsPanel),
			typeof(BuildingPanel), typeof(BuildingPanel), typeof(BuildingPanel), typeof(BuildingPanel), typeof(BlackListPanel),
			typeof(BookmarksPanel), typeof(BuildingPanel), typeof(TasksPanel), typeof(AboutGamePanel), typeof(BuildingPanel),
			typeof(GoogleSignInPanel), typeof(Social.SocialPanel)
		};
		var buildings = new System.Collections.Generic.Dictionary<int, DictionaryInfo.BuildingType>
		{
			{ 4, DictionaryInfo.BuildingType.Castle }, { 6, DictionaryInfo.BuildingType.CommandCenter },
			{ 7, DictionaryInfo.BuildingType.Academy }, { 8, DictionaryInfo.BuildingType.Forge },
			{ 9, DictionaryInfo.BuildingType.PalaceWarrior }, { 12, DictionaryInfo.BuildingType.Watchtower },
			{ 15, DictionaryInfo.BuildingType.Jewelry }
		};
		var from = LoggedCount;
		Ngui.gui.BottomPanel.MoreBtnClicked();
		Assert.Equal(18, Opened<MainMenuPanel>().GetChilds<MainMenuBlockItem>(true).Count);
		for (int i = 0; i < screens.Length; i++)
		{
			PanelManager.CloseAll();
			var item = MenuItem(i);
			Assert.NotNull(item.Label);

			item.ClickHandler();

			RunUntil(() => screens[i].IsInstanceOfType(PanelManager.Instance.ActivePanel), item.Label + " opens " + screens[i].Name);
			if (buildings.ContainsKey(i))
				Assert.Equal(buildings[i], ((BuildingPanel)PanelManager.Instance.ActivePanel).GetBuildingType());
		}
		Assert.Empty(Logged((type, text) => type == LogType.Exception, from));
	}

	private static void RunUntilView(GUILocationType view)
	{
		RunUntil(() => ViewSwitcher.Instance.CurrentViewType == view && !ViewSwitcher.Instance.IsSwitching, "switched to " + view);
	}

	[Fact]
	public void SwitchFromTheCityToTheKingdomMapTheKingdomsListAndBack()
	{
		Ngui.gui.BottomPanel.CityWorldBtnClicked();
		RunUntilView(GUILocationType.World);
		Assert.Same(ViewSwitcher.Instance.WorldView, ViewSwitcher.Instance.CurrentView);

		// The map button asks for the kingdoms again and shows their list.
		Ngui.gui.MapButton.Click();
		RunUntilRequest("act.knd");
		RunUntilView(GUILocationType.Kingdoms);
		Assert.Same(ViewSwitcher.Instance.KingdomsView, ViewSwitcher.Instance.CurrentView);
		Assert.False(CoreBase.Game.KingdomManager.IsKingdomListExpired);
		Assert.Equal("Eight", CoreBase.Game.KingdomManager.KingdomsById[8].Name);
		// Each kingdom's label shows, at a real place of its own.
		RunUntil(() => LocationUIController.Panel.GetComponentsInChildren<KingdomUILabel>().Length == 2, "both kingdoms' labels");
		var labels = LocationUIController.Panel.GetComponentsInChildren<KingdomUILabel>();
		Assert.Equal(new[] { 7, 8 }, labels.Select(l => l.Data.KingdomId).OrderBy(id => id));
		Assert.All(labels, l => Assert.True(float.IsFinite(l.transform.localPosition.x) && float.IsFinite(l.transform.localPosition.y), l.Data.Name + " at " + l.transform.localPosition));
		Assert.NotEqual(labels[0].transform.localPosition, labels[1].transform.localPosition);

		Ngui.gui.BottomPanel.CityWorldBtnClicked();
		RunUntilView(GUILocationType.City);
		Assert.Same(ViewSwitcher.Instance.CityView, ViewSwitcher.Instance.CurrentView);
	}
}

/// <summary>
/// The tutorial, on an account of its own: the example's account has the tutorial's quests done.
/// </summary>
public class TutorialJobTests : JobTest
{
	internal static T Opened<T>() where T : DynamicPanel
	{
		RunUntil(() => PanelManager.Instance.ActivePanel is T && !PanelManager.Instance.IsPanelOpening, typeof(T).Name + " opened, not " + PanelManager.Instance.ActivePanel);
		return (T)PanelManager.Instance.ActivePanel;
	}

	/// <summary>The example's account with no quest done, a speed-up item and the tutorial's study place.</summary>
	private static string NewAccount
	{
		get
		{
			var account = JsonNode.Parse(Account).AsObject();
			account.Remove("quests");
			account["items"] = JsonNode.Parse("[{\"iid\":110,\"c\":1}]");
			account["studyPlace"] = JsonNode.Parse("{\"kid\":7,\"x\":104,\"y\":300}");
			return account.ToJsonString();
		}
	}

	public TutorialJobTests() : base(NewAccount)
	{
	}

	/// <summary>The tutorial's errors (TutorialHelper.ErrorHandler's warnings) and the exceptions logged since the start.</summary>
	private System.Collections.Generic.List<string> Errors
	{
		get { return Logged((type, message) => type == LogType.Exception || message.StartsWith("Error in tutorial")); }
	}

	internal static void Continue(InputBlockerPanel blocker, string text)
	{
		RunUntil(() => blocker.TutorialDialogVisible && blocker.DescriptionText == text, "the dialog says " + text);
		blocker.DialogContinueClick();
	}

	/// <summary>
	/// The player's tap on what the tutorial spotlights (target), at the spot's middle, as the
	/// blocker's screen-wide collider takes it.
	/// </summary>
	private void TapTheSpot(InputBlockerPanel blocker, Func<GameObject, bool> target, string what)
	{
		RunUntil(() => blocker.SpotVisible && (target == null ? blocker.TargetObject == null && blocker.FakeAction != null : blocker.TargetObject != null && target(blocker.TargetObject)), "the tutorial spotlights " + what + "; logged: " + string.Join(", ", Errors));
		const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		var x = (float)typeof(InputBlockerPanel).GetField("X", flags).GetValue(blocker);
		var y = (float)typeof(InputBlockerPanel).GetField("Y", flags).GetValue(blocker);
		// A spot with no target (null) takes what the tap hits there, and the blocker drops a tap on
		// what it took last within two seconds: the player reads the dialog before that tap.
		if (target == null)
			System.Threading.Thread.Sleep(2100);
		Input.Touches.Add(new Touch { position = Ngui.Camera.ViewportToScreenPoint(new Vector3(x, y)), phase = TouchPhase.Ended });
		try
		{
			blocker.ScrollBlockerClick();
		}
		finally
		{
			Input.Touches.Clear();
		}
	}

	/// <summary>The server sends json (single quotes for double).</summary>
	private void Send(string json)
	{
		Server.Send(json.Replace('\'', '"'));
	}

	[Fact]
	public void ANewAccountRunsTheTutorial()
	{
		var finished = 0;
		EmptyHandler count = () => finished++;
		TutorialManager.TutorialFinished += count;
		try
		{
			RunTheTutorial();
		}
		finally
		{
			TutorialManager.TutorialFinished -= count;
		}
		Assert.Empty(Errors);
		// The tutorial ends once (TutorialFinished), with nothing left to force.
		Assert.Equal(1, finished);
		Assert.True(TutorialManager.Instance.ForceTutorialFinished);
		Assert.False(TutorialManager.Instance.IsTutorialActive);
	}

	private void RunTheTutorial()
	{
		// The city view reports its city loaded once its buildings load, which starts the tutorial.
		Assert.Equal(6, (int)RunUntilRequest("act.gst")["stp"]);
		Assert.True(TutorialManager.Instance.IsTutorialActive);
		Assert.False(TutorialManager.Instance.ForceTutorialFinished);
		var blocker = Ngui.gui.InputBlockerPanel;

		// Stage 1, quest 1: a farm on an empty resource cell, chosen in its store, built (act.bda).
		Assert.NotNull((string)Language.Tutorial.N1_1Greeting);
		Continue(blocker, Language.Tutorial.N1_1Greeting);
		Continue(blocker, Language.Tutorial.N2_1BuildFarm);
		TapTheSpot(blocker, o => o.GetComponent<CellView>() != null, "an empty resource cell");
		var farm = Opened<BuildingsStorePanel>().GetChilds<BuildingsStoreItem>(true).Single(i => i.Building.Type == DictionaryInfo.BuildingType.Food);
		var farmId = farm.Building.Id;
		TapTheSpot(blocker, o => o == farm.UIWidget.gameObject, "the farm in the store");
		farm.Click();
		var improve = Opened<BuildingPanel>().GetChilds<BuildingImproveBlock>(true).Single();
		TapTheSpot(blocker, o => o.transform.IsChildOf(improve.ImproveButtonGameObject.transform), "the build button");
		var build = RunUntilRequest("act.bda");
		Assert.Equal(farmId, (int)build["bid"]);
		RunUntilAnswered();

		// The server puts the farm up and queues it; its free boost (act.bdc) finishes it, which
		// completes quest 1; its reward is taken from the quest list (act.qsc).
		var farmData = "'bid':" + farmId + ",'bkk':'farm2','pid':" + (int)build["pid"];
		Send("[{'e':'bld.add','cid':1,'bld':[{" + farmData + ",'l':0}]},{'e':'blq.add','cid':1,'blq':[{'ckk':'q1'," + farmData + ",'l':1,'t':60,'s':60}]}]");
		Continue(blocker, Language.Tutorial.N2_12SpeedUpFarmConstructionForFree);
		var progress = Opened<BuildingPanel>().GetChilds<BuildingProgressBlock>(true).Single();
		TapTheSpot(blocker, o => o.transform.IsChildOf(progress.FreeBoostButtonGameObject.transform), "the free boost");
		progress.FreeBoostClick();
		Assert.Equal("q1", (string)RunUntilRequest("act.bdc")["ckk"]);
		RunUntilAnswered();
		Send("[{'e':'blq.del','cid':1,'blq':[{'ckk':'q1','bkk':'farm2'}]},{'e':'bld.upd','cid':1,'bld':[{" + farmData + ",'l':1}]},{'e':'qsc.add','qsc':[{'qid':1}]}]");
		Continue(blocker, Language.Tutorial.N2_16TakeYourReward);
		TakeTheReward(blocker, 1);
		Continue(blocker, Language.Tutorial.N2_23CompleteRecommendedQuests);

		// Stage 2, quest 2: the lumber mill's quest, the recommended one, opened from the list and
		// taken on; a lumber mill on an empty resource cell, built with the Tutorial obtain type.
		TakeOn(blocker, 2);
		TapTheSpot(blocker, o => o.GetComponent<CellView>() != null, "an empty resource cell");
		var mill = Opened<BuildingsStorePanel>().GetChilds<BuildingsStoreItem>(true).Single(i => i.Building.Type == DictionaryInfo.BuildingType.Wood);
		var millId = mill.Building.Id;
		TapTheSpot(blocker, o => o == mill.UIWidget.gameObject, "the lumber mill in the store");
		mill.Click();
		improve = Opened<BuildingPanel>().GetChilds<BuildingImproveBlock>(true).Single();
		TapTheSpot(blocker, o => o.transform.IsChildOf(improve.ImproveButtonGameObject.transform), "the build button");
		build = RunUntilRequest("act.bda", 2);
		Assert.Equal(millId, (int)build["bid"]);
		Assert.Equal((int)Braredex.Vikings.Server.API.Dictionary.ObtainType.Tutorial, (int)build["oid"]);
		RunUntilAnswered();
		Assert.Equal(1, Count("act.qsc")); // taking the active quest on closes nothing

		// Its free boost finishes it, which completes quest 2; its reward is taken from the list.
		var millData = "'bid':" + millId + ",'bkk':'wood2','pid':" + (int)build["pid"];
		Send("[{'e':'bld.add','cid':1,'bld':[{" + millData + ",'l':0}]},{'e':'blq.add','cid':1,'blq':[{'ckk':'q2'," + millData + ",'l':1,'t':60,'s':60}]}]");
		Continue(blocker, Language.Tutorial.N3_14SpeedUpLumberConstructionForFree);
		progress = Opened<BuildingPanel>().GetChilds<BuildingProgressBlock>(true).Single();
		TapTheSpot(blocker, o => o.transform.IsChildOf(progress.FreeBoostButtonGameObject.transform), "the free boost");
		progress.FreeBoostClick();
		Assert.Equal("q2", (string)RunUntilRequest("act.bdc", 2)["ckk"]);
		RunUntilAnswered();
		Send("[{'e':'blq.del','cid':1,'blq':[{'ckk':'q2','bkk':'wood2'}]},{'e':'bld.upd','cid':1,'bld':[{" + millData + ",'l':1}]},{'e':'qsc.add','qsc':[{'qid':2}]}]");
		TakeTheReward(blocker, 2);
		// The tutorial's one step (act.gst 6) went at its start; the stages send none.
		Assert.Equal(1, Count("act.gst"));
		Continue(blocker, Language.Tutorial.N3_23ComplimentNowThereIsLumber);

		// Stage 3, quest 347: the research quest in the open list, taken on; the academy's research
		// of the advanced technologies' army tactic started (act.rsa).
		TakeOn(blocker, 347);
		Continue(blocker, Language.Tutorial.N4_7AdvantagesOfResearches);
		TapTheSpot(blocker, o => o.GetComponent<BuildingView>() != null && o.GetComponent<BuildingView>().Building.Building.Type == DictionaryInfo.BuildingType.Academy, "the academy");
		var classItem = Opened<BuildingPanel>().GetChilds<ResearchClassListItem>(true).Single(i => i.Class == ResearchClass.AdvancedTechnologies);
		TapTheSpot(blocker, o => o == classItem.UIWidget.gameObject, "the advanced technologies");
		classItem.Click();
		var node = Opened<BuildingPanel>().GetChilds<ResearchTreeItem>(true).Single().UIWidget.GetComponentsInChildren<ResearchContextBinding>().Single(b => b.ResearchType == Braredex.Vikings.Server.API.Dictionary.ResearchType.ArmyTactic);
		TapTheSpot(blocker, o => o == node.gameObject, "the army tactic");
		var start = Opened<BuildingPanel>().GetChilds<ResearchImproveBlock>(true).Single();
		TapTheSpot(blocker, o => o.transform.IsChildOf(start.ImproveButtonGameObject.transform), "the research's start button");
		start.ImproveClick();
		var started = RunUntilRequest("act.rsa");
		Assert.Equal((int)Braredex.Vikings.Server.API.Dictionary.ResearchType.ArmyTactic, (int)started["rid"]);
		RunUntilAnswered();

		// The server queues it; its free boost finishes it, which completes quest 347, whose reward is
		// taken from the list (act.qsc).
		Send("{'e':'rsq.add','rsq':[{'ekk':'r1','rid':98,'l':1,'t':120,'s':120}]}");
		ResearchProgressBlock boost = null;
		TapTheSpot(blocker, o => (boost = PanelManager.Instance.ActivePanel.GetChilds<ResearchProgressBlock>(true).SingleOrDefault(p => o.transform.IsChildOf(p.FreeBoostButtonGameObject.transform))) != null, "the research's free boost");
		boost.FreeBoostClick();
		Assert.Equal("r1", (string)RunUntilRequest("act.rsm")["ekk"]);
		RunUntilAnswered();
		Send("[{'e':'rsq.del','rsq':[{'ekk':'r1','rid':98}]},{'e':'rsc.add','rsc':[{'rid':98,'l':1}]},{'e':'qsc.add','qsc':[{'qid':347}]}]");
		TakeTheReward(blocker, 347);

		// Stage 4, quest 3: a quarry; stage 5, quest 4: a mine, each on an empty resource cell;
		// stage 6, quest 5: barracks on an empty residential cell.
		Build(blocker, 3, DictionaryInfo.BuildingType.Stone);
		Build(blocker, 4, DictionaryInfo.BuildingType.Metal);
		Build(blocker, 5, DictionaryInfo.BuildingType.Barracks);

		// Stage 7, quest 836: warriors trained in the barracks (act.uta), sped up with an item.
		Continue(blocker, Language.Tutorial.N8_1TrainWarriors);
		TakeOn(blocker, 836);
		TapTheSpot(blocker, o => o.GetComponent<BuildingView>() != null && o.GetComponent<BuildingView>().Building.Building.Type == DictionaryInfo.BuildingType.Barracks, "the barracks");
		Continue(blocker, Language.Tutorial.N8_12BlockedWillBeAvailableAfterResearchUpgrade);
		var unit = Opened<BuildingPanel>().GetChilds<BarrackUnitListItem>(true).Single(i => i.Unit.Type == Braredex.Vikings.Server.API.Dictionary.UnitType.Legionist);
		TapTheSpot(blocker, o => o == unit.UIWidget.gameObject, "the warriors");
		unit.Click();
		Continue(blocker, Language.Tutorial.N8_17YouCanChooseNumberOfWarriorsToTrain);
		var trainBlock = Opened<UnitPanel>().GetChilds<BarrackTrainBlock>(true).Single();
		TapTheSpot(blocker, o => o.transform.IsChildOf(trainBlock.ImproveButtonGameObject.transform), "the train button");
		// The server queues the warriors (utq.add) as it answers.
		Action<System.Text.Json.Nodes.JsonObject> queue = r => { if ((string)r["e"] == "act.uta") Send("{'e':'utq.add','cid':1,'unt':[{'tkk':'u1','uid':" + (int)r["uid"] + ",'c':" + (int)r["c"] + ",'t':50,'s':50}]}"); };
		Server.RequestReceived += queue;
		trainBlock.ImproveClick();
		var trained = RunUntilRequest("act.uta");
		RunUntilAnswered();
		Server.RequestReceived -= queue;
		Continue(blocker, Language.Tutorial.N8_23WatchProgressOfProcessAndSpeedUpItIfYouWant);
		BarrackTrainingProgressBlock training = null;
		TapTheSpot(blocker, o => (training = PanelManager.Instance.ActivePanel.GetChilds<BarrackTrainingProgressBlock>(true).SingleOrDefault(p => o.transform.IsChildOf(p.BoostButtonGameObject.transform))) != null, "the training's boost");
		training.BoostClick();
		ResourceItem speedup = null;
		TapTheSpot(blocker, o => (speedup = PanelManager.Instance.ActivePanel.GetChilds<ResourceItem>(true).SingleOrDefault(i => o.transform.IsChildOf(i.UseButtonGameObject.transform))) != null, "the speed-up's use button");
		speedup.Use();
		var sped = RunUntilRequest("act.uts");
		Assert.Equal("u1", (string)sped["tkk"]);
		RunUntilAnswered();
		// They are trained, which completes quest 836, whose reward is taken from the list (act.qsc).
		Send("[{'e':'utq.del','cid':1,'unt':[{'tkk':'u1','uid':" + (int)trained["uid"] + "}]},{'e':'unt.upd','cid':1,'unt':[{'uid':" + (int)trained["uid"] + ",'c':" + (int)trained["c"] + "}]},{'e':'qsc.add','qsc':[{'qid':836}]}]");
		TakeTheReward(blocker, 836);

		// Stage 8, quest 974, in the open list: the quest taken on, the map button, the study place
		// the map shows, its attack button, the tutorial's send of all the warriors (act.msq).
		Continue(blocker, Language.Tutorial.N9_1AttackToGetResources);
		TakeOn(blocker, 974);
		TapTheSpot(blocker, o => o == Ngui.gui.BottomPanel.CityWorldBtnGameObject, "the map button");
		Ngui.gui.BottomPanel.CityWorldBtnClicked();
		// The map pans from the city to the study place for some hundred frames: a slow machine takes long.
		RunUntil(() => blocker.TutorialDialogVisible && blocker.DescriptionText == Language.Tutorial.N9_12TapOnObjectToGetInformation, "the pan to the study place", 60);
		Continue(blocker, Language.Tutorial.N9_12TapOnObjectToGetInformation);
		// The study place's spot stands at the screen's middle, where the map shows it.
		TapTheSpot(blocker, null, "the study place");
		var grab = Opened<WorldLocationDialog>().GetChilds<WorldGrabButtonBlock>(true).Single();
		TapTheSpot(blocker, o => o == grab.ButtonGameObject, "the attack button");
		grab.ButtonClick();
		Continue(blocker, Language.Tutorial.N9_21ChooseWarriorsAndSendAttack);
		TapTheSpot(blocker, null, "the send button");
		var sent = RunUntilRequest("act.msq");
		Assert.Equal((int)trained["uid"], (int)sent["unt"][0]["uid"]);
		Assert.Equal((int)trained["c"], (int)sent["unt"][0]["c"]);
		RunUntilAnswered();

		// The server sends the march out and back; its return completes quest 974.
		var toStudy = "{'mkk':'t1','mid':" + (int)Braredex.Vikings.Server.API.MarchType.Attack + ",'did':" + (int)Braredex.Vikings.Server.API.MarchDirection.ToUser + ",'t':60,'s':60," +
			"'usr':{'uid':0,'fn':'','lcn':{'x':104,'y':300,'kid':7,'lt':" + (int)Braredex.Vikings.Server.API.Dictionary.LocationType.HumanResourceField + "}},'unt':[{'uid':" + (int)trained["uid"] + ",'c':" + (int)trained["c"] + "}]}";
		Send("{'e':'mrq.add','cid':1,'mrq':[" + toStudy + "]}");
		Continue(blocker, Language.Tutorial.N9_27WatchYourArmyMoveOnMap);
		var back = toStudy.Replace("'did':" + (int)Braredex.Vikings.Server.API.MarchDirection.ToUser, "'did':" + (int)Braredex.Vikings.Server.API.MarchDirection.BackToUser);
		Send("[{'e':'mrq.upd','cid':1,'mrq':[" + back + "]},{'e':'qsc.add','qsc':[{'qid':974}]}]");
		Continue(blocker, Language.Tutorial.N9_46ResourcesWillBeAddedAfterReturnOfYourArmy);

		// Stage 9, quest 975, back in the city: the mail button, the reports tab, the battle's report
		// as it comes (mal.add), tapped and read (act.mlr).
		Continue(blocker, Language.Tutorial.N10_1YouGetReportRightAwayAfterBattle);
		TapTheSpot(blocker, o => o == Ngui.gui.BottomPanel.MailsButtonGameObject, "the mail button");
		Ngui.gui.BottomPanel.MailBtnClicked();
		Continue(blocker, Language.Tutorial.N10_6ReportsAreDisplayedInMail);
		var tabs = Opened<MailPanel>().FindChild<TabControl>();
		TapTheSpot(blocker, o => o == tabs.GetTabButton(1).UIWidget.gameObject, "the reports tab");
		tabs.GetTabButton(1).Click();
		var list = tabs.FindChild<ReportMailContent>().FindChild<ReportMailList>();
		var user = "{'uid':43,'fn':'Freya','lcn':{'x':10,'y':43,'kid':1},'aln':{'aid':0,'t':'','n':''}}";
		var party = "{'usr':" + user + ",'her':{'nm':'Hero','lvl':3,'skl':[],'arm':[],'set':[]},'unt':[{'uid':1,'tot':10,'lst':1,'srv':9}],'bns':[],'prs':[]}";
		var report = "{'mkk':'b1','gid':" + (int)Braredex.Vikings.Server.API.MailGroup.Reports + ",'tid':" + (int)Braredex.Vikings.Server.API.MailType.Battle + ",'ur':true,'dt':1700000000,'usr':" + user +
			",'btl':{'tid':" + (int)Braredex.Vikings.Server.API.BattleMailType.Attacker + ",'res':" + (int)Braredex.Vikings.Server.API.BattleResultType.Win + ",'atk':" + party + ",'def':" + party + ",'rss':{}}}";
		Send("{'e':'mal.add','mls':[" + report + "]}");
		ReportMailListItem item = null;
		TapTheSpot(blocker, o => (item = list.GetChilds<ReportMailListItem>(true).FirstOrDefault(i => o == i.UIWidget.gameObject)) != null, "the report");
		item.Click();
		Assert.Equal("b1", (string)RunUntilRequest("act.mlr")["kks"][0]);
		RunUntilAnswered();
		Send("{'e':'mal.opn','mls':[" + report + "]}");
		RunUntil(() => PanelManager.Instance.ActivePanel.GetChilds<ReportMailDialog>(true).Count == 1, "the report opened");
		// The mail panel closed with its close button, the march's quest's reward is taken (act.qsc).
		Continue(blocker, Language.Tutorial.N10_14ExamineAndAnalyseYourReports);
		var caption = PanelManager.Instance.ActivePanel.FindChild<PanelCaptionControl>();
		RunUntil(() => blocker.TargetObject == caption.CloseButtonGameObject, "the tutorial points at the close button");
		caption.CloseClick();
		TakeTheReward(blocker, 974);
		Continue(blocker, Language.Tutorial.N10_26PlunderIsWayToGetResources);

		// The player's acquaintance dialog, the name saved (act.unm), then the quest closed (act.cqs).
		Continue(blocker, Language.Tutorial.BeforeAcquaintanceWithPlayerDialog);
		var acquaintance = Opened<LetGetAcquaintedDialog>().GetChilds<LetGetAcquaintedContent>(true).Single();
		Assert.Equal(3, (int)RunUntilRequest("act.gst", 2)["stp"]);
		acquaintance.PlayerNameInput = "Sigrid";
		acquaintance.SaveClick();
		Assert.Equal("Sigrid", (string)RunUntilRequest("act.unm")["fn"]);
		RunUntilAnswered();
		Send("{'e':'usr.prf','usr':{'ul':1,'cl':1,'pwr':345,'vl':0,'fn':'Sigrid','f':'','p':'','ph':''}}");
		Assert.Equal(975, (int)RunUntilRequest("act.cqs")["qid"]);
		RunUntilAnswered();
		Send("{'e':'qsd.add','qsd':[{'qid':975}]}");

		// Stage 10, quest 986: the VIP gift; closing its quest (act.cqs) brings the VIP status, whose
		// dialog's close button the tutorial spotlights; closing it shows the final dialog.
		Continue(blocker, Language.Tutorial.LordGodsFavorYouForSuccessfulCompletionOfInitialTasksYouGetASpecialGiftVIPStatusFor1DayUseItWisely);
		Assert.Equal(TutorialManager.VIP_QUEST_ID, (int)RunUntilRequest("act.cqs", 2)["qid"]);
		RunUntilAnswered();
		Send("[{'e':'qsd.add','qsd':[{'qid':986}]},{'e':'vps.add','vps':{'id':1,'p':0,'sid':1,'t':86400,'s':86400}}]");
		RunUntil(() => PanelManager.Instance.ActivePanel != null && PanelManager.Instance.ActivePanel.GetType().Name == "VipAccountNewLevelDialog" && !PanelManager.Instance.IsPanelOpening, "the VIP dialog opened");
		var vip = PanelManager.Instance.ActivePanel.GetChilds<VipAccountNewLevelContent>(true).Single();
		TapTheSpot(blocker, o => o == vip.CloseButtonGameObject, "the VIP dialog's close button");
		vip.OnCloseClick();
		Continue(blocker, Language.Tutorial.FinalStep);
	}

	/// <summary>
	/// A quest of the open list taken on, a building of that type put up on an empty cell (act.bda,
	/// the Tutorial obtain type but for the barracks, which the stage buys as any), its free boost
	/// (act.bdc), and the quest's reward taken from the list (act.qsc).
	/// </summary>
	private void Build(InputBlockerPanel blocker, int questId, DictionaryInfo.BuildingType type)
	{
		int built = Count("act.bda"), boosted = Count("act.bdc");
		TakeOn(blocker, questId);
		if (type == DictionaryInfo.BuildingType.Barracks)
			Continue(blocker, Language.Tutorial.N7_7BuildBarrack);
		TapTheSpot(blocker, o => o.GetComponent<CellView>() != null, "an empty cell");
		var item = Opened<BuildingsStorePanel>().GetChilds<BuildingsStoreItem>(true).Single(i => i.Building.Type == type);
		var id = item.Building.Id;
		TapTheSpot(blocker, o => o == item.UIWidget.gameObject, type + " in the store");
		item.Click();
		var improve = Opened<BuildingPanel>().GetChilds<BuildingImproveBlock>(true).Single();
		TapTheSpot(blocker, o => o.transform.IsChildOf(improve.ImproveButtonGameObject.transform), "the build button");
		var build = RunUntilRequest("act.bda", built + 1);
		Assert.Equal(id, (int)build["bid"]);
		var obtain = type == DictionaryInfo.BuildingType.Barracks ? Braredex.Vikings.Server.API.Dictionary.ObtainType.CashPurchase : Braredex.Vikings.Server.API.Dictionary.ObtainType.Tutorial;
		Assert.Equal((int)obtain, (int)build["oid"]);
		RunUntilAnswered();

		var data = "'bid':" + id + ",'bkk':'b" + questId + "','pid':" + (int)build["pid"];
		Send("[{'e':'bld.add','cid':1,'bld':[{" + data + ",'l':0}]},{'e':'blq.add','cid':1,'blq':[{'ckk':'q" + questId + "'," + data + ",'l':1,'t':60,'s':60}]}]");
		// The stage opens the new building's own panel over the store's.
		BuildingProgressBlock progress = null;
		TapTheSpot(blocker, o => (progress = PanelManager.Instance.ActivePanel.GetChilds<BuildingProgressBlock>(true).SingleOrDefault(p => o.transform.IsChildOf(p.FreeBoostButtonGameObject.transform))) != null, "the free boost");
		progress.FreeBoostClick();
		Assert.Equal("q" + questId, (string)RunUntilRequest("act.bdc", boosted + 1)["ckk"]);
		RunUntilAnswered();
		Send("[{'e':'blq.del','cid':1,'blq':[{'ckk':'q" + questId + "','bkk':'b" + questId + "'}]},{'e':'bld.upd','cid':1,'bld':[{" + data + ",'l':1}]},{'e':'qsc.add','qsc':[{'qid':" + questId + "}]}]");
		TakeTheReward(blocker, questId);
	}

	/// <summary>The quest opened from the open list and taken on, which closes nothing.</summary>
	private void TakeOn(InputBlockerPanel blocker, int questId)
	{
		var listed = Opened<QuestListPanel>().GetChilds<QuestListItem>(true).Single(i => i.Quest != null && i.Quest.Id == questId);
		TapTheSpot(blocker, o => o == listed.UIWidget.gameObject, "quest " + questId);
		listed.Click();
		var take = Opened<QuestPanel>().GetChilds<QuestAwardBlock>(true).Single();
		TapTheSpot(blocker, o => o.transform.IsChildOf(take.TakeQuestButtonGameObject.transform), "the take-quest button");
		take.TakeClick();
	}

	/// <summary>
	/// The completed quest's reward taken from the list the quest button opens (act.qsc); the server
	/// closes the quest.
	/// </summary>
	private void TakeTheReward(InputBlockerPanel blocker, int questId)
	{
		TapTheSpot(blocker, o => o == Ngui.gui.LeftPanel.QuestButtonGameObject, "the quest button");
		Ngui.gui.LeftPanel.OpenQuestList();
		var quest = Opened<QuestListPanel>().GetChilds<QuestListItem>(true).Single(i => i.Quest != null && i.Quest.Id == questId && i.ShowAwardButton);
		TapTheSpot(blocker, o => o.transform.IsChildOf(quest.AwardButtonGameObject.transform), "quest " + questId + "'s reward");
		var rewarded = Count("act.qsc");
		quest.AwardClick();
		Assert.Equal(questId, (int)RunUntilRequest("act.qsc", rewarded + 1)["qid"]);
		RunUntilAnswered();
		Send("[{'e':'qsc.del','qsc':[{'qid':" + questId + "}]},{'e':'qsd.add','qsd':[{'qid':" + questId + "}]}]");
	}
}

/// <summary>
/// The tutorial on an account whose tutorial quests are all closed but the report stage's own
/// (975), so it starts at that stage's acquaintance, with the VIP gift's stage left to decline.
/// </summary>
public class TutorialLastStagesJobTests : JobTest
{
	private static string ReportQuestOpen
	{
		get
		{
			var account = JsonNode.Parse(Account).AsObject();
			var quests = account["quests"].AsArray();
			quests.Remove(quests.Single(q => (int)q["qid"] == 975));
			return account.ToJsonString();
		}
	}

	public TutorialLastStagesJobTests() : base(ReportQuestOpen)
	{
	}

	[Fact]
	public void TheTutorialEndsWhenNoLaterStageTakesOver()
	{
		var blocker = Ngui.gui.InputBlockerPanel;
		TutorialJobTests.Continue(blocker, Language.Tutorial.BeforeAcquaintanceWithPlayerDialog);
		var acquaintance = TutorialJobTests.Opened<LetGetAcquaintedDialog>().GetChilds<LetGetAcquaintedContent>(true).Single();
		acquaintance.PlayerNameInput = "Sigrid";
		acquaintance.SaveClick();
		RunUntilRequest("act.unm");
		RunUntilAnswered();
		Server.Send("{\"e\":\"usr.prf\",\"usr\":{\"ul\":1,\"cl\":1,\"pwr\":345,\"vl\":0,\"fn\":\"Sigrid\",\"f\":\"\",\"p\":\"\",\"ph\":\"\"}}");
		// The dialog's close closes the quest (act.cqs); the VIP gift's quest is closed already, so
		// no stage is left and the tutorial ends.
		Assert.Equal(975, (int)RunUntilRequest("act.cqs")["qid"]);
		RunUntil(() => TutorialManager.Instance.ForceTutorialFinished, "the tutorial ended");
		Assert.False(TutorialManager.Instance.IsTutorialActive);
	}
}
