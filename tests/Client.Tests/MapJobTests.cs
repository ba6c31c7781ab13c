using System;
using System.Linq;
using System.Text.Json.Nodes;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the kingdom map and the marches: the world view opened as the map button opens it,
/// the location or screen tapped as the player taps it, and what the server would send pushed
/// through the server stand-in.
/// </summary>
public class MapJobTests : JobTest
{
	private const int Kingdom = 7;

	// What the client logs as an error or exception while a job runs: the job broke somewhere.
	private System.Collections.Generic.List<string> Errors
	{
		get { return Logged((type, message) => type == LogType.Error || type == LogType.Exception); }
	}

	// Another player's town at 120,340 and the player, as the server describes them.
	private static readonly string Bjorn = Player(42, "Bjorn", 120);

	private static string Player(int id, string name, int x)
	{
		return "{'uid':" + id + ",'fn':'" + name + "','pwr':900,'aln':{'aid':5,'n':'Ravens'},'lcn':{'x':" + x + ",'y':340,'kid':7,'lt':5}}";
	}

	/// <summary>The server's loc.upd of that player's town.</summary>
	private static string Town(string player, int x)
	{
		return "{'e':'loc.upd','x':" + x + ",'y':340,'kid':7,'lt':5,'lvl':8,'cid':" + x + ",'usr':" + player + "}";
	}

	[Fact]
	public void BrowseTheMapAndInspectALocation()
	{
		OpenTheMap();

		// The view asks for the sectors it shows, the town's (25,37) among them.
		var sectors = RunUntilRequest("act.kns")["scs"].AsArray();
		Assert.Contains(sectors, s => (int)s["sx"] == 25 && (int)s["sy"] == 37 && (int)s["kid"] == Kingdom);
		Send("{'e':'sct.upd','sx':25,'sy':37,'kid':7,'cs':[" + Town(Bjorn, 101).Replace("'e':'loc.upd',", "").Replace("'y':340", "'y':300")
			+ "," + Town(Player(43, "Sven", 102).Replace("'aln':{'aid':5,'n':'Ravens'},", ""), 102).Replace("'e':'loc.upd',", "").Replace("'y':340", "'y':301")
			+ ",{'x':103,'y':302,'kid':7,'lt':" + (int)LocationType.Mine + ",'lvl':3,'rq':5000}]}",
			() => CoreBase.Game.User.WorldLocations.Count == 3);

		// The map's own tap on Bjorn's town, standing in the sector's block, shows its owner; one on
		// an empty place of the sector opens nothing.
		var town = Place(101, 300);
		Assert.True(town.gameObject.activeInHierarchy);
		town.OnClick();
		Assert.Equal("Bjorn", Find<WorldLocationDialog>().GetChilds<WorldUserInfoBlock>(true).Single().Name);
		PanelManager.Back();
		// Sven's, who has no alliance, says it is missing.
		Place(102, 301).OnClick();
		Assert.EndsWith((string)Language.Locations_Dialog.IsMissing + "[-]", Find<WorldLocationDialog>().GetChilds<WorldUserInfoBlock>(true).Single().Alliance);
		PanelManager.Back();
		// One on the mine shows how much metal it holds.
		Place(103, 302).OnClick();
		var mine = Find<WorldLocationDialog>().GetChilds<WorldLocationInfoBlock>(true).Single();
		Assert.Equal(new[] { (string)Language.Locations_Dialog.MetalAmount, Helper.ConvertIntNumberToString(5000) }, new[] { mine.ResourcesText, mine.Resources });
		PanelManager.Back();
		Place(103, 303).OnClick();
		RunUntil(() => !PanelManager.Instance.IsPanelOpening && PanelManager.Instance.ActivePanel == null);

		// A finger's drag moves the map.
		var world = (KingdomView_v2)ViewSwitcher.Instance.WorldView;
		var offset = world.Offset;
		foreach (var touch in new[] { (500f, TouchPhase.Began), (450f, TouchPhase.Moved), (300f, TouchPhase.Moved), (300f, TouchPhase.Ended) })
		{
			Input.Touches.Clear();
			Input.Touches.Add(new Touch { position = new Vector2(touch.Item1, 400), phase = touch.Item2 });
			EngineHost.RunFrame();
		}
		Input.Touches.Clear();
		Assert.NotEqual(offset, world.Offset);
		Assert.Empty(Errors);
	}

	[Fact]
	public void InspectAnotherPlayer()
	{
		OpenTheMap();
		Send(Town(Bjorn, 120), () => CoreBase.Game.User.WorldLocations.Count == 1);
		var dialog = TapLocation(120, 340);

		dialog.GetChilds<WorldUserInfoBlock>(true).Single().DetailBtnClick();

		Assert.Equal(42, (int)RunUntilRequest("act.stt")["uid"]);
		var statistics = string.Join(",", Enum.GetValues(typeof(StatisticType)).Cast<int>().Select(t => "{'sid':" + t + ",'c':3}"));
		Send("{'e':'usr.stt','usr':" + Bjorn + ",'stt':[" + statistics + "],'vl':2,'lv':60,'rtn':[]}", () => PanelManager.Instance.ActivePanel is EnemyPlayerPanel);
		Assert.Equal("Bjorn", ((EnemyPlayerPanel)PanelManager.Instance.ActivePanel).Caption);
		Assert.Empty(Errors);
	}

	[Fact]
	public void GoToCoordinatesListKingdomsFindOneAndGoToIt()
	{
		OpenTheMap();
		var world = (KingdomView_v2)ViewSwitcher.Instance.WorldView;

		// UpPanel's coordinates button, and the dialog's go button with what the player typed.
		Ngui.gui.UpPanel.ShowGoToPositionDialog();
		var goTo = Find<GoToPositionBlock>();
		goTo.PositionX = "600";
		goTo.PositionY = "340";
		goTo.RightBtnClick();
		Assert.False(goTo.WrongX);
		Assert.True(goTo.MessageIsVisible);
		Assert.Equal(Language.Bookmarks_Dialog.EnteredWrongCoordinates, goTo.MessageLabel);
		goTo.PositionX = "120";
		goTo.RightBtnClick();
		RunUntil(() => world.TargetLocationPoint == new Point(120, 340, Kingdom) && PanelManager.Instance.ActivePanel == null);

		// The map button: the kingdoms list, asked for and shown.
		Ngui.gui.MapButton.Click();
		RunUntilRequest("act.knd");
		RunUntil(() => ViewSwitcher.Instance.CurrentView == ViewSwitcher.Instance.KingdomsView && !ViewSwitcher.Instance.IsSwitching);

		// UpPanel's kingdom search: a number no kingdom has is refused, a known one is looked at.
		Ngui.gui.UpPanel.FindKingdom();
		var find = Find<KingdomFindControl>();
		find.KingdomNumber = "999";
		find.FindClick();
		Assert.Equal(Language.Kingdom_Dialog.YouEnteredWrongKingdomNumber, Find<AlertDialog>().Alert.Text);
		PanelManager.Back();
		find.KingdomNumber = " 8 ";
		find.FindClick();
		Assert.Null(PanelManager.Instance.ActivePanel);

		// Kingdom 8's marker: its information, and the go button to a place in it.
		var data = typeof(KingdomsInfoView).GetField("_data", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		ViewSwitcher.Instance.KingdomsView.GetComponentsInChildren<KingdomsInfoView>().Single(v => ((Data.KingdomData)data.GetValue(v)).KingdomId == 8).OnClick();
		RunUntil(() => PanelManager.Instance.ActivePanel is KingdomInfoDialog);
		var info = Find<KingdomInfoControl>();
		Assert.Equal(new[] { "8", "Eight", "12" }, new[] { info.Number, info.Name, info.Cities });
		info.GoToClick();
		RunUntil(() => ViewSwitcher.Instance.CurrentView == world && !ViewSwitcher.Instance.IsSwitching && world.CurrentKingdomId == 8);
		// Not the home kingdom: the distance to the home town is off.
		Assert.False(Ngui.gui.UpPanel.KingdomViewHomeKingdom);
		Assert.Empty(Errors);
	}

	[Fact]
	public void BookmarkTwoLocationsAndRemoveOne()
	{
		OpenTheMap();
		Send("[" + Town(Bjorn, 120) + "," + Town(Player(43, "Sven", 122), 122) + "," + Town(Player(44, "Leif", 124), 124) + "]", () => CoreBase.Game.User.WorldLocations.Count == 3);

		// The location dialog's caption star, a colour and a comment, and the save button, for
		// two towns.
		foreach (var x in new[] { 120, 122 })
		{
			TapLocation(x, 340).GetChilds<LocationCaptionControl>(true).Single().BookmarkClick();
			var edit = Find<LocationEditBookmarkBlock>();
			edit.PurpleTileSelected();
			edit.CommentaryText = "raid " + x;
			edit.SaveBookmark();

			var added = RunUntilRequest("act.bka");
			Assert.Equal(x, (int)added["x"]);
			Assert.Equal(3, (int)added["bt"]);
			Assert.Equal("raid " + x, (string)added["m"]);
			Server.Requests.Clear();
			Send("{'e':'bkm.add','bkm':[{'bkk':" + x + ",'bt':3,'n':'bookmark3','m':'raid " + x + "','usr':{'lcn':{'x':" + x + ",'y':340,'kid':7}}}]}",
				() => CoreBase.Game.User.BookmarksByPoint.ContainsKey(new Point(x, 340, Kingdom)));
		}

		// The login's limit, two, is reached: a third town's star opens the block with its controls
		// off, and its button only closes it.
		TapLocation(124, 340).GetChilds<LocationCaptionControl>(true).Single().BookmarkClick();
		var full = Find<LocationEditBookmarkBlock>();
		Assert.True(full.ControlsDisabled);
		Assert.EndsWith(" 2/2", full.LimitTitle);
		full.SaveBookmark();
		RunUntil(() => !(PanelManager.Instance.ActivePanel is WorldLocationEditBookmarkDialog));
		Assert.Empty(Requests("act.bka"));

		// The town's bookmark again, and its remove button.
		TapLocation(120, 340).GetChilds<LocationCaptionControl>(true).Single().BookmarkClick();
		Find<LocationEditBookmarkBlock>().RemoveBookmark();

		Assert.Equal(120, (int)RunUntilRequest("act.bkd")["bkk"]);
		Send("{'e':'bkm.del','bkm':[{'bkk':120}]}", () => CoreBase.Game.User.Bookmarks.Count == 1);
		Assert.Empty(Errors);
	}

	[Fact]
	public void SendAnAttackAndSpies()
	{
		OpenTheMap();
		Send("[{'e':'unt.upd','cid':1,'unt':[{'uid':1,'c':50},{'uid':2,'c':30},{'uid':22,'c':5}]}," + Town(Bjorn, 120) + "]", () => CoreBase.Game.User.WorldLocations.Count == 1);
		TapLocation(120, 340).GetChilds<WorldEnemyUserButtonBlock>(true).Single().LeftClick();
		var send = Find<WorldSendBlock>();

		// Nothing chosen is refused.
		send.SendClick();
		Assert.Equal(Language.Message.YouHaveToChooseAtLeast1Warrior, Find<AlertDialog>().Alert.Text);
		Find<AlertContentElements>().YesClick();

		// The attack's rows are its warriors, spearmen and archers; twenty and ten chosen (the others
		// left for the choose-all), sent with the hero.
		var rows = Find<WorldSendUnitsPanel>().GetChilds<WorldSendUnitItem>(true);
		Assert.Equal(new[] { UnitId.Spearman, UnitId.Archer }, rows.Select(r => r.Unit.Id));
		rows[0].SelectUnits(20);
		rows[1].SelectUnits(10);
		Assert.Equal(1, send.ButtonStateVisibility);
		send.SendClick();

		var request = RunUntilRequest("act.mra");
		Assert.Equal((int)MarchType.Attack, (int)request["mid"]);
		Assert.Equal(120, (int)request["x"]);
		Assert.Equal("[{\"uid\":1,\"c\":20},{\"uid\":2,\"c\":10}]", request["unt"].ToJsonString());
		Assert.Equal("true", (string)request["h"]);
		RunUntil(() => PanelManager.Instance.ActivePanel == null);

		// The right button spies: its rows are the scouts; three go.
		TapLocation(120, 340).GetChilds<WorldEnemyUserButtonBlock>(true).Single().RightClick();
		Find<WorldSendUnitItem>().SelectUnits(3);
		Find<WorldSendBlock>().SendClick();
		request = RunUntilRequest("act.mra", 2);
		Assert.Equal((int)MarchType.Spy, (int)request["mid"]);
		Assert.Equal("[{\"uid\":22,\"c\":3}]", request["unt"].ToJsonString());
		RunUntil(() => PanelManager.Instance.ActivePanel == null);

		// The march the server queues is the city's, and the map draws it.
		Send("{'e':'mrq.add','cid':1,'mrq':[" + March("m1", 20) + "]}", () => MarchOnTheMap("m1") != null);
		Assert.Empty(Errors);
	}

	[Fact]
	public void AskForTheKingdomsWonderFromATitledTown()
	{
		OpenTheMap();
		Send(Town(Bjorn, 120).Replace("'lvl':8", "'lvl':8,'dgn':1,'dgt':3600"), () => CoreBase.Game.User.WorldLocations.Count == 1);

		// The town dialog's title icon asks for the place of power at the kingdom's centre.
		TapLocation(120, 340).GetChilds<WorldUserInfoBlock>(true).Single().DignityClick();

		var request = RunUntilRequest("act.knl");
		Assert.Equal(Kingdom, (int)request["kid"]);
		Assert.Equal(new[] { 256, 257, 512, 513 }, new[] { "x1", "x2", "y1", "y2" }.Select(k => (int)request[k]));
		Send("{'e':'knl.upd','kid':7,'x1':256,'x2':257,'y1':512,'y2':513,'cs':[{'x':256,'y':512,'kid':7,'lt':" + (int)LocationType.WorldWonder + ",'lvl':1}]}",
			() => PanelManager.Instance.ActivePanel is WorldWonderPanel && Find<WonderDignityContent>() != null);
		Assert.Equal(new Point(256, 512, Kingdom), PanelManager.Instance.ActivePanel.Data.WorldLocation.Point);
		Assert.Empty(Errors);
	}

	[Fact]
	public void RecallCancelAndSpeedUpOwnMarches()
	{
		// Warriors at home, a return item and two speed-ups held, a free mine at 126,340 and
		// Bjorn's town.
		OpenTheMap();
		Send("[{'e':'unt.upd','cid':1,'unt':[{'uid':1,'c':50}]},{'e':'itm.add','itm':[{'iid':92,'c':1},{'iid':53,'c':2}]},"
			+ "{'e':'loc.upd','x':126,'y':340,'kid':7,'lt':" + (int)LocationType.Mine + ",'lvl':3,'rq':5000}," + Town(Bjorn, 120) + "]",
			() => CoreBase.Game.User.WorldLocations.Count == 2);

		// The mine's capture button and the town's attack button each send spearmen; the server
		// queues each march on its way out.
		TapLocation(126, 340).GetChilds<WorldGrabButtonBlock>(true).Single().ButtonClick();
		Find<WorldSendUnitItem>().SelectUnits(20);
		Find<WorldSendBlock>().SendClick();
		Assert.Equal(126, (int)RunUntilRequest("act.mra")["x"]);
		Send("{'e':'mrq.add','cid':1,'mrq':[" + MineMarch((int)MarchDirection.Outgoing) + "]}", () => MarchOnTheMap("m1") != null);
		TapLocation(120, 340).GetChilds<WorldEnemyUserButtonBlock>(true).Single().LeftClick();
		Find<WorldSendUnitsPanel>().GetChilds<WorldSendUnitItem>(true)[0].SelectUnits(10);
		Find<WorldSendBlock>().SendClick();
		Assert.Equal(120, (int)RunUntilRequest("act.mra", 2)["x"]);
		Send("{'e':'mrq.add','cid':1,'mrq':[" + March("m2", 10) + "]}", () => MarchOnTheMap("m2") != null);
		// The map draws both on their way, each with its arrow and icon.
		Assert.All(new[] { "m1", "m2" }, k => Assert.True(MarchOnTheMap(k).arrow.gameObject.activeSelf && MarchOnTheMap(k).icon.activeSelf));

		// The HUD's march button opens the command centre's marches: both rows are attacks, on the
		// place and on the jarl's town, and offer speed-up and cancel. Bjorn's row's cancel offers
		// the return item's cancel, not the recall.
		Ngui.gui.UserMarchButton.Click();
		var rows = Rows();
		Assert.Equal(new[] { "m1", "m2" }, rows.Keys.OrderBy(k => k));
		Assert.Contains(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackLocationN, rows["m1"].Description);
		Assert.Contains(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackCityOfJarlN, rows["m2"].Description);
		Assert.All(rows.Values, r => Assert.Equal("icon_67_uspeshnaja_atack", r.CaptionSprite));
		Assert.All(rows.Values, r => Assert.True(r.SpeedupVisible && r.CancelVisible));
		rows["m2"].CancelClick();
		Assert.False(Find<MarchCancelReturnBlock>().Visible);
		var cancelBlock = Find<MarchCancelCancelBlock>();
		Assert.True(cancelBlock.Visible);
		cancelBlock.Use();
		var cancel = RunUntilRequest("act.mrc");
		Assert.Equal("m2", (string)cancel["mkk"]);
		Assert.Equal("false", (string)cancel["m"]);
		RunUntilAnswered();
		Send("{'e':'mrq.del','cid':1,'mrq':[{'mkk':'m2'}]}", () => MarchOnTheMap("m2") == null);

		// The mine's row's speed-up with the held item.
		PanelManager.CloseAll();
		Ngui.gui.UserMarchButton.Click();
		Rows()["m1"].SpeedupClick();
		Assert.True(Find<MarchSpeedupBlock>().WeakVisible);
		Find<MarchSpeedupPanel>().GetChilds<ResourceItem>(true).Single(i => i.Item.Id == 53).Use();
		var speedup = RunUntilRequest("act.mrs");
		Assert.Equal("m1", (string)speedup["mkk"]);
		Assert.Equal(53, (int)speedup["iid"]);
		RunUntilAnswered();
		PanelManager.CloseAll();

		// At the mine, collecting, the march is no longer among the marches; the mine's button
		// offers its recall, not the cancel.
		Send("{'e':'mrq.upd','cid':1,'mrq':[" + MineMarch((int)MarchDirection.Collecting) + "]}",
			() => MarchOnTheMap("m1").marchData.Direction == MarchDirection.Collecting);
		Ngui.gui.UserMarchButton.Click();
		Assert.Empty(Rows());
		PanelManager.CloseAll();
		TapLocation(126, 340).GetChilds<WorldGrabButtonBlock>(true).Single().ButtonClick();
		Assert.False(Find<MarchCancelCancelBlock>().Visible);
		var recall = Find<MarchCancelReturnBlock>();
		Assert.True(recall.Visible);
		recall.Click();
		Assert.Equal("m1", (string)RunUntilRequest("act.mrr")["mkk"]);
		RunUntilAnswered();
		// Opened again, and the collecting over while it is open (FinishReturn): the recall still goes and closes it.
		TapLocation(126, 340).GetChilds<WorldGrabButtonBlock>(true).Single().ButtonClick();
		Send("{'e':'mrq.upd','cid':1,'mrq':[" + MineMarch((int)MarchDirection.FinishReturn) + "]}",
			() => MarchOnTheMap("m1").marchData.Direction == MarchDirection.FinishReturn);
		Find<MarchCancelReturnBlock>().Click();
		Assert.Equal("m1", (string)RunUntilRequest("act.mrr", 2)["mkk"]);
		RunUntil(() => !(PanelManager.Instance.ActivePanel is MarchCancelDialog));
		RunUntilAnswered();

		// The server's answer: the march comes back, drawn with its arrow and icon, and listed
		// again; its row offers the speed-up and no cancel.
		Send("{'e':'mrq.upd','cid':1,'mrq':[" + MineMarch((int)MarchDirection.Return) + "]}",
			() => MarchOnTheMap("m1").marchData.Direction == MarchDirection.Return);
		Assert.True(MarchOnTheMap("m1").arrow.gameObject.activeSelf && MarchOnTheMap("m1").icon.activeSelf);
		PanelManager.CloseAll();
		Ngui.gui.UserMarchButton.Click();
		var back = Rows().Single().Value;
		Assert.True(back.SpeedupVisible);
		Assert.False(back.CancelVisible);
		back.SpeedupClick();
		Assert.True(Find<MarchSpeedupBlock>().WeakVisible);
		Find<MarchSpeedupPanel>().GetChilds<ResourceItem>(true).Single(i => i.Item.Id == 53).Use();
		Assert.Equal("m1", (string)RunUntilRequest("act.mrs", 2)["mkk"]);
		RunUntilAnswered();
		Send("{'e':'mrq.del','cid':1,'mrq':[{'mkk':'m1'}]}", () => CoreBase.Game.User.CurrentCity.March.Count == 0 && MarchOnTheMap("m1") == null);
		Assert.Empty(Errors);
	}

	/// <summary>The city's march of twenty spearmen on the mine at 126,340, in that direction.</summary>
	private static string MineMarch(int direction)
	{
		return "{'mkk':'m1','mid':3,'did':" + direction + ",'t':60,'s':60,'usr':{'uid':0,'fn':'','lcn':{'x':126,'y':340,'kid':7,'lt':" + (int)LocationType.Mine + "}},'unt':[{'uid':1,'c':20}]}";
	}

	/// <summary>The rows of the open command centre's marches tab, the city's and those coming at it, by march key.</summary>
	private static System.Collections.Generic.Dictionary<string, global::CommandCenterMarchItem> Rows()
	{
		return Find<BuildingPanel>().GetChilds<global::CommandCenterMarchItem>(true).ToDictionary(r => r.MarchBase.TimerKey);
	}

	[Fact]
	public void SendResourcesToAnAlly()
	{
		OpenTheMap();
		JoinBjornsAlliance();
		Send(Town(Bjorn, 120), () => CoreBase.Game.User.WorldLocations.Count == 1);

		// An ally's town: the right button asks for the alliance's members, and the member's
		// caravan panel opens on their answer.
		TapLocation(120, 340).GetChilds<WorldEnemyUserButtonBlock>(true).Single().RightClick();
		Assert.Equal(5, (int)RunUntilRequest("act.ain")["aid"]);
		Send("{'e':'aln.inf','aln':{'aid':5,'n':'Ravens','mmb':[{'rid':1,'usr':" + Bjorn + "}]}}", () => PanelManager.Instance.ActivePanel is SendResourcesPanel);
		var caravan = Find<SendResourcesPanel>();
		Assert.Equal("Bjorn", caravan.RecipientName);

		// Nothing chosen sends nothing; wood and food are sent.
		caravan.SendClick();
		Assert.Same(caravan, PanelManager.Instance.ActivePanel);
		caravan.WoodProperty.SetValue(1000);
		caravan.FoodProperty.SetValue(250);
		caravan.SendClick();

		var request = RunUntilRequest("act.msa");
		Assert.Equal(new[] { 120, 340 }, new[] { (int)request["x"], (int)request["y"] });
		Assert.Equal("[{\"rid\":1,\"v\":1000},{\"rid\":4,\"v\":250}]", request["rss"].ToJsonString());
		Assert.Single(Server.Requests.ToArray(), r => (string)r["e"] == "act.msa");
		Assert.Empty(Errors);
	}

	[Fact]
	public void ReinforceAnAllyAndSendReinforcementsBack()
	{
		OpenTheMap();
		JoinBjornsAlliance();
		Send("[{'e':'unt.upd','cid':1,'unt':[{'uid':1,'c':50},{'uid':2,'c':30}]}," + Town(Bjorn, 120) + "]", () => CoreBase.Game.User.WorldLocations.Count == 1);

		// An ally's town: the left button sends reinforcements, of every kind the city has.
		TapLocation(120, 340).GetChilds<WorldEnemyUserButtonBlock>(true).Single().LeftClick();
		var rows = Find<WorldSendUnitsPanel>().GetChilds<WorldSendUnitItem>(true);
		rows[0].SelectUnits(10);
		rows[1].SelectUnits(5);
		Find<WorldSendBlock>().SendClick();
		var request = RunUntilRequest("act.mra");
		Assert.Equal((int)MarchType.Reinforcement, (int)request["mid"]);
		Assert.Equal("[{\"uid\":1,\"c\":10},{\"uid\":2,\"c\":5}]", request["unt"].ToJsonString());
		RunUntilAnswered();
		PanelManager.CloseAll();

		// The server queues it: the map draws the support march, and its row in the marches tab
		// says reinforcements are sent to the jarl.
		Send("{'e':'mrq.add','cid':1,'mrq':[" + March("m1", 10).Replace("'mid':3", "'mid':" + (int)MarchType.Reinforcement) + "]}", () => MarchOnTheMap("m1") != null);
		Assert.Contains("SupportMarchPrefab", MarchOnTheMap("m1").UnitsLoadPoint.GetComponentsInChildren<Transform>(true).Select(t => t.name));
		Ngui.gui.UserMarchButton.Click();
		var row = Rows()["m1"];
		Assert.Contains(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentReinforcementsToJarlN, row.Description);
		Assert.Equal("icon_06_max_number_of_reinforcements", row.CaptionSprite);
		Send("{'e':'mrq.del','cid':1,'mrq':[{'mkk':'m1'}]}", () => MarchOnTheMap("m1") == null);
		PanelManager.CloseAll();

		// The server: the troops stand in Bjorn's town, and Sven's stand in the user's.
		Send("[{'e':'rnf.add','cid':1,'rnf':[{'rkk':'r1','usr':" + Bjorn + ",'unt':[{'uid':1,'c':10},{'uid':2,'c':5}]}]},"
			+ "{'e':'def.add','cid':1,'def':[{'dkk':'d1','usr':" + Player(43, "Sven", 122) + ",'unt':[{'uid':1,'c':7}]}]}]",
			() => CoreBase.Game.User.CurrentCity.DefenceMarch.Count == 1 && CoreBase.Game.User.CurrentCity.ReinforceMarch.Count == 1);

		// The HUD's camp button: the command centre's garrisons; the row's details, and back home.
		Ngui.gui.UserCampButton.Click();
		Find<CommandCenterGarrisonReinforceItem>().DetailsClick();
		Find<ReinforceSendBackButton>().Click();
		Assert.Equal("r1", (string)RunUntilRequest("act.rnr")["rkk"]);
		RunUntilAnswered();
		PanelManager.CloseAll();

		// Back in the city, the embassy's reinforcements tab: Sven's row, sent back after the question.
		Ngui.gui.BottomPanel.CityWorldBtnClicked();
		RunUntil(() => ViewSwitcher.Instance.CurrentView == ViewSwitcher.Instance.CityView && !ViewSwitcher.Instance.IsSwitching);
		var tabs = TapBuilding("embassy").GetChilds<TabControl>(true).First();
		tabs.GetTabButton(1).Click();
		Find<EmbassyClassListItem>().Click();
		Find<EmbassySendBackButton>().Click();
		Find<AlertContentElements>().YesClick();
		Assert.Equal("d1", (string)RunUntilRequest("act.dfr")["dkk"]);
		Assert.Empty(Errors);
	}

	[Fact]
	public void StartAndJoinGroupAssaults()
	{
		OpenTheMap();
		JoinBjornsAlliance();
		var enemy = Player(44, "Ulf", 124).Replace("'aid':5,'n':'Ravens'", "'aid':6,'n':'Wolves'");
		Send("[{'e':'unt.upd','cid':1,'unt':[{'uid':1,'c':50},{'uid':2,'c':30}]}," + Town(enemy, 124) + "]", () => CoreBase.Game.User.WorldLocations.Count == 1);

		// An enemy town's storm button: the start time (the one offered), then the assault's forces.
		TapLocation(124, 340).GetChilds<WorldEnemyUserButtonBlock>(true).Single().CenterClick();
		Tap(Named("SelectAssaultStartTimeContent"), "AssaultClick");
		var assault = Find<WorldSendUnitsPanel>();
		var send = Find<WorldSendBlock>();

		// Nothing chosen is refused; ten spearmen start it.
		send.SendClick();
		Assert.Equal(Language.Message.YouHaveToChooseAtLeast1Warrior, Find<AlertDialog>().Alert.Text);
		Find<AlertContentElements>().YesClick();
		Assert.Same(assault, PanelManager.Instance.ActivePanel);
		assault.GetChilds<WorldSendUnitItem>(true).Single(r => r.Unit.Id == UnitId.Spearman).SelectUnits(10);
		send.SendClick();

		var request = RunUntilRequest("act.aad");
		Assert.Equal(new[] { 124, 340 }, new[] { (int)request["x"], (int)request["y"] });
		Assert.Equal("[{\"uid\":1,\"c\":10}]", request["unt"].ToJsonString());
		Assert.Equal(1, (int)request["tid"]);
		PanelManager.CloseAll();

		// Bjorn's assault on Ulf's town, with its one party: the alliance's military entry opens
		// it (act.aao), and a free slot's button joins it with five spearmen.
		var target = enemy.Replace("'lt':5}", "'lt':5,'usr':" + enemy.Replace("'pwr'", "'cl':9,'pwr'") + "}");
		Send("{'e':'ass.add','ass':[{'aid':'a1','st':0,'usr':" + Bjorn + ",'dst':" + target + ",'tid':1,'cu':100,'mu':1000,'cm':1,'mm':5,'t':600,'s':900}]}",
			() => CoreBase.Game.User.CurrentCity.Assault.Count == 1);
		Ngui.gui.BottomPanel.AllianceBtnClicked();
		Find<AlliancePanel>().GetChilds<AllianceMenuBlockControl>(true).Single(b => b.Type == 8).Clicked();
		Assert.Equal("a1", (string)RunUntilRequest("act.aao")["aid"]);
		Send("{'e':'ass.pas','aid':'a1','pas':[{'pid':'p1','usr':" + Bjorn + ",'unt':[{'uid':1,'c':100}],'did':1}]}",
			() => Find<AssaultPartyListItem>() != null);
		Find<DynamicPanel>().GetChilds<AssaultPartyListItem>(true).First(r => r.ItemState == AssaultPartyListItem.PartyItemState.Free).ButtonClick();
		Find<WorldSendUnitsPanel>().GetChilds<WorldSendUnitItem>(true).Single(r => r.Unit.Id == UnitId.Spearman).SelectUnits(5);
		Find<WorldSendBlock>().SendClick();
		var join = RunUntilRequest("act.aaj");
		Assert.Equal("a1", (string)join["aid"]);
		Assert.Equal("[{\"uid\":1,\"c\":5}]", join["unt"].ToJsonString());
		Assert.Empty(Errors);
	}

	[Fact]
	public void HuntAMonster()
	{
		OpenTheMap();
		JoinBjornsAlliance();
		// A running hunt whose troll takes 30 of the hero's 40 energy a hit, a level 1 troll at
		// 126,340 and a level 2 one at 128,340.
		Send("[{'e':'evn.add','evn':[{'eid':5,'ctp':" + (int)CompetitionsType.Users + ",'cst':" + (int)CompetitionStatus.Started + ",'ft':1700000000,'et':4000000000,"
			+ "'cap':[{'l':'en','t':'Hunt'}],'mns':[{'mid':3,'lv':1,'ap':30,'mh':1000,'nam':[{'l':'en','t':'Troll'}],'des':[]}]}]},"
			+ "{'e':'loc.upd','x':126,'y':340,'kid':7,'lt':" + (int)LocationType.Monster + ",'lvl':1,'mid':3,'mti':5,'mh':800},"
			+ "{'e':'loc.upd','x':128,'y':340,'kid':7,'lt':" + (int)LocationType.Monster + ",'lvl':2,'mid':3,'mti':5,'mh':800}]",
			() => CoreBase.Game.User.WorldLocations.Count == 2);

		// The account has learnt the hunting of level 1 monsters only: the level 2 troll asks for it.
		Assert.Equal(Language.InvadersReport_Dialog.ForAttackNeedKnowledge, TapLocation(128, 340).GetChilds<WorldMonsterLocationNotHasResearchOrClanBlock>(true).Single().Text);
		PanelManager.CloseAll();
		var attack = TapLocation(126, 340).GetChilds<WorldMonsterLocationAttackButtonsBlock>(true).Single();

		// The strong attack's two hits need 60: refused with the energy panel; one hit goes.
		attack.MultiAttack();
		Assert.Equal("NotEnoughPowerPanel", Find<DynamicPanel>().GetType().Name);
		PanelManager.Back();
		attack.SimpleAttack();

		var request = RunUntilRequest("act.mrh");
		Assert.Equal(new[] { 126, 340 }, new[] { (int)request["x"], (int)request["y"] });
		Assert.Equal("false", (string)request["p"]);
		Assert.Null(PanelManager.Instance.ActivePanel);

		// The troll, whose model never loaded, falls and leaves a lair: the lair's model shows.
		Send("{'e':'loc.upd','x':126,'y':340,'kid':7,'lt':" + (int)LocationType.Lair + ",'lvl':1,'lm':'resources/buildings/academy_1.unity3d'}",
			() => Place(126, 340).GetComponentsInChildren<Transform>(true).Any(t => t.name.EndsWith("(Clone)")));
		Assert.Empty(Errors);
	}

	[Fact]
	public void SearchWithTheNavigatorAndWatchIncomingMarches()
	{
		OpenTheMap();

		// UpPanel's navigator: the watchtower's search asks for towns around the city at once.
		Ngui.gui.UpPanel.ShowNavigatorPanel();
		var search = RunUntilRequest("act.wlt");
		Assert.Equal("[" + (int)LocationType.City + "]", search["lts"].ToJsonString());
		Send("{'e':'wlt.upd','cs':[" + Town(Bjorn, 120).Replace("'e':'loc.upd',", "") + "," + Town(Player(43, "Sven", 122), 122).Replace("'e':'loc.upd',", "") + "]}",
			() => Find<SentinelContent>().GetChilds<SentinelItemContent>(true).Count == 2);
		Assert.Equal("2", Find<SentinelSearchFilterBlock>().ResultText);

		// The type button, and the resource places chosen: searched for, and a wood place found is a row.
		Server.Requests.Clear();
		Find<SentinelSearchFilterBlock>().LocationClick();
		Find<SelectBuildingTypeDialog>().GetChilds<SearchFilterElementControl>(true)[9].Activate();
		Assert.Contains((int)LocationType.WoodRes, RunUntilRequest("act.wlt")["lts"].AsArray().Select(t => (int)t));
		RunUntilAnswered();
		Send("{'e':'wlt.upd','cs':[{'x':130,'y':340,'kid':7,'lt':" + (int)LocationType.WoodRes + ",'lvl':2,'rq':900}]}",
			() => Find<SentinelContent>().GetChilds<ResourceLocation>(true).Count == 1);
		Assert.Equal("wood_icon", Find<SentinelContent>().GetChilds<ResourceLocation>(true).Single().ResourceIcon);

		// Marches coming at the city are held, and the warning's tap shows them in the command
		// centre's marches tab; one goes when the server says so.
		var target = ",'lcn':{'x':100,'y':300,'kid':7,'lt':5,'cid':1},'prt':{'usr':" + Bjorn + ",'unt':[{'uid':1,'tot':30}]}}";
		Send("{'e':'mnt.add','mnt':[{'nkk':'f1','mid':3,'t':60,'s':60" + target + ",{'nkk':'f2','mid':25,'t':90,'s':90" + target + "]}",
			() => CoreBase.Game.User.CurrentCity.ForeignMarch.Count == 2);
		PanelManager.CloseAll();
		Ngui.gui.ForeignMarchButton.Click();
		Func<string[]> incoming = () => Rows().Keys.OrderBy(k => k).ToArray();
		Assert.Equal(new[] { "f1", "f2" }, incoming());
		// The attack's row: its text and icon, red progress in a red frame.
		var attack = Rows()["f1"];
		Assert.Contains(Language.CommandCenter_MarchMoreDetailed_Screen.YouAreAttackedByJarlN, attack.Description);
		Assert.Equal(new[] { "icon_25_atack", "red" }, new[] { attack.CaptionSprite, attack.ProgressSprite });
		Assert.True(attack.FrameVisible);
		Assert.Equal(Color.red, attack.FrameColor);
		Send("{'e':'mnt.del','mnt':[{'nkk':'f1'" + target + "]}", () => CoreBase.Game.User.CurrentCity.ForeignMarch.Count == 1);
		Assert.Equal(new[] { "f2" }, incoming());
		Assert.Empty(Errors);
	}

	[Fact]
	public void RaidATownFromTheNavigator()
	{
		OpenTheMap();
		Send("{'e':'unt.upd','cid':1,'unt':[{'uid':1,'c':50},{'uid':2,'c':30}]}", () => CoreBase.Game.User.CurrentCity.Units.Count == 2);

		// The navigator lists the towns the server finds; Bjorn's row's attack button raids it.
		Ngui.gui.UpPanel.ShowNavigatorPanel();
		RunUntilRequest("act.wlt");
		var towns = "{'e':'wlt.upd','cs':[" + Town(Bjorn, 120).Replace("'e':'loc.upd',", "") + "," + Town(Player(43, "Sven", 122), 122).Replace("'e':'loc.upd',", "") + "]}";
		Send(towns, () => Find<SentinelContent>().GetChilds<CityLocation>(true).Count == 2);
		var bjorn = Find<SentinelContent>().GetChilds<CityLocation>(true).Single(r => r.Title == "Bjorn");
		bjorn.GetChilds<SentinelButton>(true).Single(b => b.ButtonText == Language.Common.Attack).OnButtonClick();

		// The send panel's rows are the raid's warriors, spearmen and archers; ten spearmen go.
		var rows = Find<WorldSendUnitsPanel>().GetChilds<WorldSendUnitItem>(true);
		Assert.Equal(new[] { UnitId.Spearman, UnitId.Archer }, rows.Select(r => r.Unit.Id));
		rows[0].SelectUnits(10);
		Find<WorldSendBlock>().SendClick();

		var request = RunUntilRequest("act.mra");
		Assert.Equal((int)MarchType.Raid, (int)request["mid"]);
		Assert.Equal(new[] { 120, 340 }, new[] { (int)request["x"], (int)request["y"] });
		Assert.Equal("[{\"uid\":1,\"c\":10}]", request["unt"].ToJsonString());
		RunUntilAnswered();

		// The raid the server queues is the city's, and the map draws it.
		Send("{'e':'mrq.add','cid':1,'mrq':[" + March("r1", 10).Replace("'mid':3", "'mid':" + (int)MarchType.Raid) + "]}", () => MarchOnTheMap("r1") != null);
		Assert.Empty(Errors);
	}

	/// <summary>The server's word that the user is in Bjorn's alliance.</summary>
	private void JoinBjornsAlliance()
	{
		Send("{'e':'aln.add','aln':{'aid':5,'n':'Ravens','t':'RVN','mc':2,'mm':50,'rid':4,'ldr':" + Bjorn + "}}", () => CoreBase.Game.User.Alliance != null);
	}

	/// <summary>An attack march of the city on Bjorn's town, with that many spearmen.</summary>
	private static string March(string key, int spearmen)
	{
		return "{'mkk':'" + key + "','mid':3,'did':" + (int)MarchDirection.Outgoing + ",'t':60,'s':60,'usr':" + Bjorn + ",'unt':[{'uid':1,'c':" + spearmen + "}]}";
	}

	/// <summary>The view the map shows for the city's march of that key, if any.</summary>
	private static MarchView MarchOnTheMap(string key)
	{
		return ViewSwitcher.Instance.WorldView.GetComponentsInChildren<MarchView>().FirstOrDefault(v => v.marchData.IntKey == key);
	}

	/// <summary>
	/// The world view as BottomPanel's city/world button opens it, at the player's town (100,300 of
	/// kingdom 7, which the login gave with the kingdoms).
	/// </summary>
	private void OpenTheMap()
	{
		Ngui.gui.BottomPanel.CityWorldBtnClicked();
		RunUntil(() => ViewSwitcher.Instance.CurrentView == ViewSwitcher.Instance.WorldView && !ViewSwitcher.Instance.IsSwitching);
	}

	/// <summary>The control of type T on the open panel.</summary>
	private static T Find<T>() where T : DynamicControl
	{
		RunUntil(() => !PanelManager.Instance.IsPanelOpening);
		var panel = PanelManager.Instance.ActivePanel;
		return panel as T ?? panel.GetChilds<T>(true).FirstOrDefault();
	}

	/// <summary>The open panel's control of the (internal) class named so.</summary>
	private static DynamicControl Named(string name)
	{
		RunUntil(() => !PanelManager.Instance.IsPanelOpening);
		return PanelManager.Instance.ActivePanel.GetChilds<DynamicControl>(true).Single(c => c.GetType().Name == name);
	}

	/// <summary>The server sends json (single quotes for double); frames run until shown holds.</summary>
	private void Send(string json, Func<bool> shown)
	{
		Server.Send(json.Replace('\'', '"'));
		RunUntil(shown, "shown");
	}
}
