using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Braredex.Vikings.Server.API.Dictionary;
using GameServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the city, research and army screens (and the hero's and forge's): each test opens
/// the screen as its button opens it, calls its tap's own handler with the input it chooses, and
/// has the server stand-in send what the server would, then reads what the client shows.
/// </summary>
public class CityJobTests : JobTest
{
	private static T OpenedPanel<T>() where T : DynamicPanel
	{
		EngineHost.RunFrame();
		return Assert.IsAssignableFrom<T>(PanelManager.Instance.ActivePanel);
	}

	/// <summary>Has the server send e, and runs frames until the client has read it.</summary>
	private void Send(JsonObject e)
	{
		var name = (string)e["e"];
		var seen = false;
		var from = LoggedCount;
		ServerController.ServerEventHandler read = d => seen |= d.ActionField == name;
		CoreBase.Server.Event += read;
		Server.Send(e.ToJsonString());
		for (var end = DateTime.UtcNow.AddSeconds(10); !seen && DateTime.UtcNow < end; System.Threading.Thread.Sleep(2))
			EngineHost.RunFrame();
		EngineHost.RunFrame();
		CoreBase.Server.Event -= read;
		Assert.True(seen, name);
		var errors = Logged((type, message) => type == LogType.Error || type == LogType.Exception, from);
		Assert.True(errors.Count == 0, string.Join("\n", errors));
	}

	[Fact]
	public void UpgradeABuilding()
	{
		var city = CoreBase.Game.User.GetCity(1);
		var panel = TapBuilding("farm");
		var improve = panel.GetChilds<BuildingImproveBlock>(true).Single();
		improve.ImproveClick();

		var request = RunUntilRequest("act.bdu");
		Assert.Equal(1, (int)request["cid"]);
		Assert.Equal("farm", (string)request["bkk"]);
		// Paid in resources: oid 1.
		Assert.Equal(1, (int)request["oid"]);
		RunUntilAnswered();

		// The server queues the upgrade: the farm's panel shows its progress, and the builder is busy.
		Send(new JsonObject { ["e"] = "blq.add", ["cid"] = 1, ["blq"] = new JsonArray(new JsonObject
			{ ["ckk"] = "q1", ["bkk"] = "farm", ["bid"] = 2, ["l"] = 2, ["pid"] = 2, ["t"] = 60, ["s"] = 60 }) });
		Assert.True(city.BuildingsQueue.ContainsKey("q1"));
		Assert.False(improve.Visible);
		Assert.True(panel.GetChilds<BuildingProgressBlock>(true).Single().Visible);

		// A second upgrade while the builder is busy is refused with the busy-builder dialog.
		PanelManager.Back();
		TapBuilding("castle").GetChilds<BuildingImproveBlock>(true).Single().ImproveClick();
		EngineHost.RunFrame();
		Assert.IsType<BuildingIsInProcessDialog>(PanelManager.Instance.ActivePanel);
		Assert.DoesNotContain(Server.Requests.ToArray(), r => (string)r["e"] == "act.bdu" && (string)r["bkk"] == "castle");

		// The dialog offers a second builder: its hire tap lists the item, which is bought and used.
		PanelManager.Instance.ActivePanel.GetChilds<HireSecondBuilderBlock>(true).Single().OnHireClick();
		OpenedPanel<HireSecondBuilderPanel>().GetChilds<ResourceItem>(true).Single(i => i.Item.Id == 49).BuyAndUse();
		Assert.Equal(49, (int)RunUntilRequest("act.ita")["iid"]);
		RunUntilAnswered();

		// The upgrade ends: the farm stands at level 2.
		Send(new JsonObject { ["e"] = "blq.del", ["cid"] = 1, ["blq"] = new JsonArray(new JsonObject { ["ckk"] = "q1", ["bkk"] = "farm" }) });
		Send(new JsonObject { ["e"] = "bld.upd", ["cid"] = 1, ["bld"] = new JsonArray(new JsonObject
			{ ["bid"] = 2, ["bkk"] = "farm", ["l"] = 2, ["pid"] = 2 }) });
		Assert.Empty(city.BuildingsQueue);
		Assert.Equal(2, city.Buildings["farm"].Level);
	}

	[Fact]
	public void SpeedUpFinishAndCancelABuilding()
	{
		Send(new JsonObject { ["e"] = "itm.add", ["itm"] = new JsonArray(new JsonObject { ["iid"] = 110, ["c"] = 2 }) });
		Send(new JsonObject { ["e"] = "blq.add", ["cid"] = 1, ["blq"] = new JsonArray(new JsonObject
			{ ["ckk"] = "q1", ["bkk"] = "farm", ["bid"] = 2, ["l"] = 2, ["pid"] = 2, ["t"] = 7200, ["s"] = 7200 }) });
		var progress = TapBuilding("farm").GetChilds<BuildingProgressBlock>(true).Single();
		Assert.True(progress.Visible);

		// The speed-up panel: a five-minute item the user holds, then an hour bought with gold.
		progress.BoostClick();
		var items = OpenedPanel<BuildingSpeedupPanel>().GetChilds<ResourceItem>(true);
		items.Single(i => i.Item.Id == 110).Use();
		var request = RunUntilRequest("act.bds");
		Assert.Equal("q1", (string)request["ckk"]);
		Assert.Equal(110, (int)request["iid"]);
		Assert.Equal(0, (int)request["m"]);
		RunUntilAnswered();
		Server.Requests.Clear();
		items.Single(i => i.Item.Id == 210).BuyAndUse();
		request = RunUntilRequest("act.bds");
		Assert.Equal(210, (int)request["iid"]);
		Assert.Equal(1, (int)request["m"]);
		RunUntilAnswered();
		PanelManager.Back();
		progress = OpenedPanel<BuildingPanel>().GetChilds<BuildingProgressBlock>(true).Single();
		Send(new JsonObject { ["e"] = "blq.upd", ["cid"] = 1, ["blq"] = new JsonArray(new JsonObject { ["ckk"] = "q1", ["bkk"] = "farm", ["t"] = 3300, ["s"] = 7200 }) });
		Assert.True(progress.TimeSeconds <= 3300);

		// Under the free speed-up's five minutes, the free finish is offered and sent (act.bdc).
		Send(new JsonObject { ["e"] = "blq.upd", ["cid"] = 1, ["blq"] = new JsonArray(new JsonObject { ["ckk"] = "q1", ["bkk"] = "farm", ["t"] = 200, ["s"] = 7200 }) });
		Assert.True(progress.FreeBoostEnabled);
		progress.FreeBoostClick();
		request = RunUntilRequest("act.bdc");
		Assert.Equal("q1", (string)request["ckk"]);
		RunUntilAnswered();

		// Cancel, confirmed in the alert: the progress goes.
		progress.CancelClick();
		OpenedPanel<AlertDialog>().GetChilds<AlertContentElements>(true).Single().YesClick();
		request = RunUntilRequest("act.bdn");
		Assert.Equal(1, (int)request["cid"]);
		Assert.Equal("q1", (string)request["ckk"]);
		RunUntilAnswered();
		Send(new JsonObject { ["e"] = "blq.del", ["cid"] = 1, ["blq"] = new JsonArray(new JsonObject { ["ckk"] = "q1", ["bkk"] = "farm" }) });
		Assert.False(progress.Visible);
	}

	[Fact]
	public void BuildOnAnEmptyPlacement()
	{
		var city = CoreBase.Game.User.GetCity(1);

		// A metal mine costs more food than the city holds: its build tap opens the resource shop and sends nothing.
		var metal = Build(3, "Metal");
		metal.ImproveClick();
		OpenedPanel<ResourcesShopPanel>();
		Assert.DoesNotContain(Server.Requests.ToArray(), r => (string)r["e"] == "act.bda");

		// Its gold tap sends the build paid in gold: oid 2.
		PanelManager.Back();
		metal.DonateImproveClick();
		Assert.Equal(2, (int)RunUntilRequest("act.bda")["oid"]);
		RunUntilAnswered();
		Server.Requests.Clear();

		// A lumber mill on placement 3, then a quarry on placement 18, each put there by the server.
		foreach (var (placement, name, key) in new[] { (3, "Wood", "lumbermill"), (18, "Stone", "quarry") })
		{
			var improve = Build(placement, name);
			var building = improve.Data.Get<DictionaryInfo.Building>("building");
			improve.ImproveClick();
			var request = RunUntilRequest("act.bda");
			Assert.Equal(1, (int)request["cid"]);
			Assert.Equal(building.Id, (int)request["bid"]);
			Assert.Equal(placement, (int)request["pid"]);
			Assert.Equal(1, (int)request["oid"]);
			RunUntilAnswered();
			Server.Requests.Clear();
			Send(new JsonObject { ["e"] = "bld.add", ["cid"] = 1, ["bld"] = new JsonArray(new JsonObject
				{ ["bid"] = building.Id, ["bkk"] = key, ["l"] = 1, ["pid"] = placement }) });
			Assert.Equal(placement, city.Buildings[key].PlacementId);
		}
	}

	/// <summary>The empty placement's store, the building named there tapped: the improve block of its panel.</summary>
	private static BuildingImproveBlock Build(int placement, string name)
	{
		PanelManager.CloseAll();
		PanelManager.OpenPlacementPanel(1, placement);
		OpenedPanel<BuildingsStorePanel>().GetChilds<BuildingsStoreItem>(true).Single(i => i.Building.Name == name).Click();
		return OpenedPanel<BuildingPanel>().GetChilds<BuildingImproveBlock>(true).Single();
	}

	[Fact]
	public void RefillResourcesWithItems()
	{
		// The city's stock shows at the top of the screen.
		Send(new JsonObject { ["e"] = "rss.upd", ["cid"] = 1, ["rss"] = new JsonArray(new JsonObject { ["rid"] = 4, ["v"] = 7000, ["g"] = 0, ["c"] = 20000 }) });
		Assert.Contains("7 000", Ngui.gui.ResourcesPanel.Food);

		// The food button's shop: each of two food items the user holds is used (act.itu), and the server adds its food.
		Send(new JsonObject { ["e"] = "itm.add", ["itm"] = new JsonArray(new JsonObject { ["iid"] = 58, ["c"] = 1 }, new JsonObject { ["iid"] = 158, ["c"] = 1 }) });
		Ngui.gui.UpPanel.OpenBuyFood();
		var shop = OpenedPanel<SimpleResourcesShopPanel>();
		var food = 7000;
		foreach (var id in new[] { 58, 158 })
		{
			shop.GetChilds<ResourceItem>(true).Single(i => i.Item.Id == id).Use();
			var request = RunUntilRequest("act.itu");
			Assert.Equal(1, (int)request["cid"]);
			Assert.Equal(id, (int)request["iid"]);
			Assert.Equal(1, (int)request["c"]);
			RunUntilAnswered();
			Server.Requests.Clear();
			food += CoreBase.Game.Dictionary.Items[id].Value;
			Send(new JsonObject { ["e"] = "rss.upd", ["cid"] = 1, ["rss"] = new JsonArray(new JsonObject { ["rid"] = 4, ["v"] = food, ["g"] = 0, ["c"] = 20000 }) });
		}
		Assert.Contains("18 000", Ngui.gui.ResourcesPanel.Food);
	}

	[Fact]
	public void DemolishABuilding()
	{
		var city = CoreBase.Game.User.GetCity(1);
		var panel = TapBuilding("farm");
		panel.GetChilds<BuildingRemoveBlock>(true).Single().RemoveBuilding();

		// No torch held: one is bought with gold (act.itb), then burns the farm down at once (act.bdd).
		OpenedPanel<DeleteBuildingDialog>().GetChilds<DeleteBuildingDestroyBlock>(true).Single().BuyAndApplyClick();
		var request = RunUntilRequest("act.itb");
		Assert.Equal(40, (int)request["iid"]);
		Assert.Equal(1, (int)request["m"]);
		request = RunUntilRequest("act.bdd");
		Assert.Equal(1, (int)request["cid"]);
		Assert.Equal("farm", (string)request["bkk"]);
		Assert.Equal("true", (string)request["it"]);
		RunUntilAnswered();

		// The server demolishes it: the farm's panel shows the removal, then the farm is gone.
		Send(new JsonObject { ["e"] = "drq.add", ["cid"] = 1, ["drq"] = new JsonArray(new JsonObject
			{ ["dkk"] = "d1", ["bkk"] = "farm", ["bid"] = 2, ["l"] = 1, ["pid"] = 2, ["t"] = 5, ["s"] = 5 }) });
		Assert.True(city.DestroyQueue.ContainsKey("d1"));
		Send(new JsonObject { ["e"] = "drq.del", ["cid"] = 1, ["drq"] = new JsonArray(new JsonObject { ["dkk"] = "d1", ["bkk"] = "farm" }) });
		Send(new JsonObject { ["e"] = "bld.del", ["cid"] = 1, ["bld"] = new JsonArray(new JsonObject { ["bkk"] = "farm", ["bid"] = 2, ["pid"] = 2 }) });
		Assert.Empty(city.DestroyQueue);
		Assert.False(city.Buildings.ContainsKey("farm"));
	}

	[Fact]
	public void RenameTheCity()
	{
		// The castle's profile tab, the town's rename tap: the rename panel.
		OpenTownInfo().ChangeNameClick();
		var rename = OpenedPanel<DynamicPanel>().GetChilds<ChangeTownNameBlock>(true).Single();

		// No name: refused with an alert.
		rename.TownNameInput = "  ";
		rename.BuyAndUse();
		Assert.Equal(Language.Message.EnterNewNameOfCity, OpenedPanel<AlertDialog>().Alert.Text);
		PanelManager.Back();
		Assert.DoesNotContain(Server.Requests.ToArray(), r => (string)r["e"] == "act.ctr");

		rename.TownNameInput = "Valhalla Keep";
		rename.BuyAndUse();
		var request = RunUntilRequest("act.ctr");
		Assert.Equal(1, (int)request["cid"]);
		Assert.Equal("Valhalla Keep", (string)request["n"]);
		Assert.Equal(1, (int)request["m"]);
		RunUntilAnswered();
		Send(new JsonObject { ["e"] = "cty.nam", ["cid"] = 1, ["n"] = "Valhalla Keep" });
		Assert.Equal("Valhalla Keep", CoreBase.Game.User.GetCity(1).Name);
	}

	[Fact]
	public void RelocateTheCity()
	{
		// The city stands at 100,300 of kingdom 7, beside kingdom 8 (as the login gave them); the map
		// button shows the kingdom.
		Send(new JsonObject { ["e"] = "itm.add", ["itm"] = new JsonArray(new JsonObject { ["iid"] = 42, ["c"] = 1 }) });
		Ngui.gui.BottomPanel.CityWorldBtnClicked();
		for (var end = DateTime.UtcNow.AddSeconds(10); (ViewSwitcher.Instance.CurrentView != ViewSwitcher.Instance.WorldView || ViewSwitcher.Instance.IsSwitching) && DateTime.UtcNow < end; )
			EngineHost.RunFrame();
		Assert.Same(ViewSwitcher.Instance.WorldView, ViewSwitcher.Instance.CurrentView);

		// An empty tile's teleport, held: confirmed, it moves the city there (act.ctp).
		Send(new JsonObject { ["e"] = "loc.upd", ["x"] = 130, ["y"] = 350, ["kid"] = 7, ["lt"] = (int)LocationType.Standart });
		TapLocation(130, 350);
		OpenedPanel<WorldLocationDialog>().GetChilds<WorldCityEmptyDescriptionBlock>(true).Single().Use();
		OpenedPanel<AlertDialog>().GetChilds<AlertContentElements>(true).Single().YesClick();
		var request = RunUntilRequest("act.ctp");
		Assert.Equal(1, (int)request["cid"]);
		Assert.Equal(130, (int)request["lx"]);
		Assert.Equal(350, (int)request["ly"]);
		Assert.Equal(0, (int)request["m"]);
		RunUntilAnswered();
		Send(new JsonObject { ["e"] = "cty.cod", ["cid"] = 1, ["x"] = 130, ["y"] = 350, ["kid"] = 7 });
		Assert.Equal(new Point(130, 350, 7), CoreBase.Game.User.GetCity(1).Point);

		// Another kingdom's empty tile, the newbie teleport held: confirmed, it moves the city into kingdom 8 (act.ctk).
		Send(new JsonObject { ["e"] = "itm.add", ["itm"] = new JsonArray(new JsonObject { ["iid"] = 192, ["c"] = 1 }) });
		// The map button's kingdoms list, a kingdom's marker and its information's go-to, to its king's
		// town (kingdom 8's at 41,60, 7's at 101,300); the server's word on the tile beside it, and its tap.
		var world = (KingdomView_v2)ViewSwitcher.Instance.WorldView;
		void GoToKingdom(int kingdom)
		{
			var asked = Requests("act.knd").Count;
			Ngui.gui.MapButton.Click();
			RunUntilRequest("act.knd", asked + 1);
			var king = new JsonObject { ["uid"] = 60, ["fn"] = "Harald", ["lcn"] = new JsonObject { ["x"] = 41, ["y"] = 60, ["kid"] = 8 } };
			var jarl = new JsonObject { ["uid"] = 61, ["fn"] = "Sigurd", ["lcn"] = new JsonObject { ["x"] = 101, ["y"] = 300, ["kid"] = 7 } };
			Send(new JsonObject { ["e"] = "knd.lst", ["knd"] = new JsonArray(new JsonObject { ["kid"] = 7, ["x"] = 1, ["y"] = 1, ["sid"] = 1, ["n"] = "Seven", ["wid"] = 1, ["usr"] = jarl },
				new JsonObject { ["kid"] = 8, ["x"] = 2, ["y"] = 1, ["sid"] = 1, ["n"] = "Eight", ["wid"] = 2, ["usr"] = king }) });
			RunUntil(() => ViewSwitcher.Instance.CurrentView == ViewSwitcher.Instance.KingdomsView && !ViewSwitcher.Instance.IsSwitching);
			var data = typeof(KingdomsInfoView).GetField("_data", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			ViewSwitcher.Instance.KingdomsView.GetComponentsInChildren<KingdomsInfoView>().Single(v => ((Data.KingdomData)data.GetValue(v)).KingdomId == kingdom).OnClick();
			RunUntil(() => PanelManager.Instance.ActivePanel is KingdomInfoDialog);
			OpenedPanel<KingdomInfoDialog>().GetChilds<KingdomInfoControl>(true).Single().GoToClick();
			RunUntil(() => ViewSwitcher.Instance.CurrentView == world && !ViewSwitcher.Instance.IsSwitching && world.CurrentKingdomId == kingdom);
		}
		GoToKingdom(8);
		Send(new JsonObject { ["e"] = "loc.upd", ["x"] = 40, ["y"] = 60, ["kid"] = 8, ["lt"] = (int)LocationType.Standart });
		Place(40, 60).OnClick();
		RunUntil(() => PanelManager.Instance.ActivePanel is WorldLocationDialog);
		OpenedPanel<WorldLocationDialog>().GetChilds<WorldCityEmptyDescriptionBlock>(true).Single().Use();
		OpenedPanel<AlertDialog>().GetChilds<AlertContentElements>(true).Single().YesClick();
		request = RunUntilRequest("act.ctk");
		Assert.Equal(1, (int)request["cid"]);
		Assert.Equal(40, (int)request["lx"]);
		Assert.Equal(60, (int)request["ly"]);
		Assert.Equal(8, (int)request["kid"]);
		RunUntilAnswered();
		Send(new JsonObject { ["e"] = "cty.cod", ["cid"] = 1, ["x"] = 40, ["y"] = 60, ["kid"] = 8 });
		Assert.Equal(new Point(40, 60, 8), CoreBase.Game.User.GetCity(1).Point);

		// The kingdoms battle of 8 against 7, the player in a clan holding the battle's move and return:
		// an empty tile of kingdom 7 moves the city into it (act.ckb) ...
		Send(new JsonObject { ["e"] = "aln.add", ["aln"] = new JsonObject { ["aid"] = 5, ["n"] = "Ravens", ["t"] = "RVN", ["mc"] = 2, ["mm"] = 50, ["rid"] = 4,
			["ldr"] = new JsonObject { ["uid"] = 61, ["fn"] = "Sigurd", ["lcn"] = new JsonObject { ["x"] = 101, ["y"] = 300, ["kid"] = 7 } } } });
		Send(new JsonObject { ["e"] = "evn.add", ["evn"] = new JsonArray(new JsonObject { ["eid"] = 9, ["ik"] = true, ["ctp"] = (int)CompetitionsType.KingdomsBattle,
			["cst"] = (int)CompetitionStatus.Started, ["t"] = 86400, ["s"] = 86400, ["ft"] = 1700000000, ["et"] = 4000000000, ["ip"] = new JsonObject { ["kid1"] = 8, ["kid2"] = 7 } }) });
		Send(new JsonObject { ["e"] = "itm.add", ["itm"] = new JsonArray(new JsonObject { ["iid"] = 94, ["c"] = 1 }, new JsonObject { ["iid"] = 89, ["c"] = 1 }) });
		GoToKingdom(7);
		Send(new JsonObject { ["e"] = "loc.upd", ["x"] = 100, ["y"] = 301, ["kid"] = 7, ["lt"] = (int)LocationType.Standart });
		Place(100, 301).OnClick();
		RunUntil(() => PanelManager.Instance.ActivePanel is WorldLocationDialog);
		BattleMove(ItemType.KingdomTeleport).Use();
		OpenedPanel<AlertDialog>().GetChilds<AlertContentElements>(true).Single().YesClick();
		request = RunUntilRequest("act.ckb");
		Assert.Equal(new[] { 1, 100, 301, 7, 9, 0 }, new[] { "cid", "lx", "ly", "kid", "eid", "m" }.Select(k => (int)request[k]));
		RunUntilAnswered();
		// ... where the city stands as a phantom, whose tile takes it home (act.ckr).
		Send(new JsonObject { ["e"] = "cty.phn", ["x"] = 100, ["y"] = 301, ["kid"] = 7 });
		Send(new JsonObject { ["e"] = "loc.upd", ["x"] = 100, ["y"] = 301, ["kid"] = 7, ["lt"] = (int)LocationType.CityPhantom,
			["usr"] = new JsonObject { ["uid"] = CoreBase.Game.User.Id, ["fn"] = CoreBase.Game.User.Name } });
		Place(100, 301).OnClick();
		RunUntil(() => PanelManager.Instance.ActivePanel is WorldLocationDialog);
		BattleMove(ItemType.ReturnTeleport).Use();
		OpenedPanel<AlertDialog>().GetChilds<AlertContentElements>(true).Single().YesClick();
		request = RunUntilRequest("act.ckr");
		Assert.Equal(new[] { 1, 9, 0 }, new[] { "cid", "eid", "m" }.Select(k => (int)request[k]));
		RunUntilAnswered();
	}

	/// <summary>The open location dialog's kingdoms battle block for that move.</summary>
	private static WorldKingdomsBattleBlock BattleMove(ItemType move)
	{
		var item = typeof(WorldKingdomsBattleBlock).GetField("_itemType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		return OpenedPanel<WorldLocationDialog>().GetChilds<WorldKingdomsBattleBlock>(true).Single(b => (ItemType)item.GetValue(b) == move);
	}

	[Fact]
	public void DressTheCityInASkin()
	{
		Send(new JsonObject { ["e"] = "itm.add", ["itm"] = new JsonArray(new JsonObject { ["iid"] = 9, ["c"] = 1 }, new JsonObject { ["iid"] = 109, ["c"] = 1 }) });
		var city = CoreBase.Game.User.GetCity(1);

		// The town's skin tap: the first skin held is used, and the server dresses the city in it.
		OpenTownInfo().ChangeSkinClick();
		OpenedPanel<CityBoostShopPanel>().GetChilds<BaseItem>(true).Single(i => i.Item.Id == 9).Use();
		var request = RunUntilRequest("act.itu");
		Assert.Equal(1, (int)request["cid"]);
		Assert.Equal(9, (int)request["iid"]);
		RunUntilAnswered();
		Send(new JsonObject { ["e"] = "skn.add", ["skn"] = new JsonObject { ["sid"] = 1, ["t"] = 3600, ["s"] = 3600 } });
		Assert.Equal(1, city.BoostSkin.Skin.Id);

		// The shop again: the other skin asks first to replace the active one; the active row opens its dialog.
		PanelManager.Back();
		OpenTownInfo().ChangeSkinClick();
		var shop = OpenedPanel<CityBoostShopPanel>();
		Server.Requests.Clear();
		shop.GetChilds<BaseItem>(true).Single(i => i.Item.Id == 109).Use();
		OpenedPanel<HasAlreadyActivatedCitySkinDialog>();
		Assert.DoesNotContain(Server.Requests.ToArray(), r => (string)r["e"] == "act.itu");
		PanelManager.Back();
		var active = OpenedPanel<CityBoostShopPanel>().GetChilds<DynamicControl>(true).Single(c => c.GetType().Name == "ActiveSkinBoostItem");
		active.GetType().GetMethod("ActiveBoostClick").Invoke(active, null);
		Assert.Equal("ActiveCitySkinBoostDialog", OpenedPanel<DynamicPanel>().GetType().Name);

		// Its time runs out: the city's skin goes.
		Send(new JsonObject { ["e"] = "skn.upd", ["skn"] = new JsonObject { ["sid"] = 0, ["t"] = 0, ["s"] = 3600 } });
		Assert.Null(city.BoostSkin);
	}

	/// <summary>The castle's profile tab, filled with the statistics the server sends: its town block.</summary>
	private TownInfoBlock OpenTownInfo()
	{
		TapBuilding("castle").GetChilds<TabControl>(true).First().GetTabButton(1).Click();
		RunUntilRequest("act.stt");
		Server.Requests.Clear();
		Send(new JsonObject { ["e"] = "usr.stt", ["usr"] = new JsonObject { ["uid"] = CoreBase.Game.User.Id, ["fn"] = "Astrid" }, ["stt"] = new JsonArray(new JsonObject
			{ ["sid"] = (int)Braredex.Vikings.Server.API.StatisticType.TotalPlayTime, ["c"] = 3600 }) });
		return OpenedPanel<BuildingPanel>().GetChilds<TownInfoBlock>(true).Single();
	}

	[Fact]
	public void HealTheWoundedAndRaiseTheFallen()
	{
		Send(new JsonObject { ["e"] = "lzr.add", ["cid"] = 1, ["unt"] = new JsonArray(
			new JsonObject { ["uid"] = (int)UnitId.Spearman, ["c"] = 10 }, new JsonObject { ["uid"] = (int)UnitId.Archer, ["c"] = 6 }) });
		var hospital = TapBuilding("hospital");
		hospital.GetChilds<TabControl>(true).First().GetTabButton(1).Click();
		var heal = hospital.GetChilds<HospitalHealBlock>(true).Single();

		// None chosen: refused with an alert.
		heal.ImproveClick();
		Assert.Equal(Language.Message.YouHaventChosenAnyWarriorToRecover, OpenedPanel<AlertDialog>().Alert.Text);
		PanelManager.Back();
		EngineHost.RunFrame();

		// Four spearmen and three archers on their sliders.
		var rows = hospital.GetChilds<HospitalUnitItem>(true);
		rows.Single(r => r.UnitId == UnitId.Spearman).Slider.SetSelectedCount(4);
		rows.Single(r => r.UnitId == UnitId.Archer).Slider.SetSelectedCount(3);
		heal.ImproveClick();
		var request = RunUntilRequest("act.lzr");
		Assert.Equal(1, (int)request["cid"]);
		var units = request["unt"].AsArray().ToDictionary(u => (int)u["uid"], u => (int)u["c"]);
		Assert.Equal(4, units[(int)UnitId.Spearman]);
		Assert.Equal(3, units[(int)UnitId.Archer]);
		RunUntilAnswered();

		// The server queues their healing.
		Send(new JsonObject { ["e"] = "lrr.add", ["cid"] = 1, ["lrr"] = new JsonArray(new JsonObject { ["lkk"] = "h1", ["t"] = 60, ["s"] = 60, ["unt"] = new JsonArray(
			new JsonObject { ["uid"] = (int)UnitId.Spearman, ["c"] = 4 }, new JsonObject { ["uid"] = (int)UnitId.Archer, ["c"] = 3 }) }) });
		Assert.NotNull(DataHelper.GetRecoveryQueueData(1));

		// The recovery tab shows the healing's progress, with its speed-up and cancel.
		var progress = hospital.GetChilds<ProgressBlock>(true).Single(b => b.GetType().Name == "HospitalOverProgressBlock");
		EngineHost.RunFrame();
		Assert.True(progress.Visible);
		Assert.False(hospital.GetChilds<HospitalUnderProgressBlock>(true).Single().Visible);

		// Its speed-up with a held item (act.lzs); the time the server then sends shows once the panel closes.
		Send(new JsonObject { ["e"] = "itm.add", ["itm"] = new JsonArray(new JsonObject { ["iid"] = 110, ["c"] = 1 }) });
		Tap(progress, "BoostClick");
		OpenedPanel<HospitalSpeedupPanel>().GetChilds<ResourceItem>(true).Single(i => i.Item.Id == 110).Use();
		Assert.False(progress.Visible);
		request = RunUntilRequest("act.lzs");
		Assert.Equal("h1", (string)request["lkk"]);
		Assert.Equal(110, (int)request["iid"]);
		RunUntilAnswered();
		Send(new JsonObject { ["e"] = "lrr.upd", ["cid"] = 1, ["lrr"] = new JsonArray(new JsonObject { ["lkk"] = "h1", ["t"] = 30, ["s"] = 60 }) });
		PanelManager.Back();
		EngineHost.RunFrame();
		Assert.True(progress.Visible);
		Assert.InRange(progress.ScrollValue, 0.4f, 0.6f);

		// Its cancel, confirmed (act.lzn); the queue the server removes gives the heal block back.
		Tap(progress, "CancelClick");
		OpenedPanel<AlertDialog>().GetChilds<AlertContentElements>(true).Single().YesClick();
		Assert.Equal("h1", (string)RunUntilRequest("act.lzn")["lkk"]);
		RunUntilAnswered();
		Send(new JsonObject { ["e"] = "lrr.del", ["cid"] = 1, ["lrr"] = new JsonArray(new JsonObject { ["lkk"] = "h1" }) });
		EngineHost.RunFrame();
		Assert.Null(DataHelper.GetRecoveryQueueData(1));
		Assert.True(heal.Visible);

		// The fallen: five spearmen on the resurrection tab's slider, raised for gold (act.rcv).
		Send(new JsonObject { ["e"] = "rcv.add", ["cid"] = 1, ["unt"] = new JsonArray(new JsonObject { ["uid"] = (int)UnitId.Spearman, ["c"] = 8 }) });
		hospital.SetTab(2);
		EngineHost.RunFrame();
		hospital.GetChilds<HospitalUnitResurrectionItem>(true).Single(r => r.UnitId == UnitId.Spearman).Slider.SetSelectedCount(5);
		hospital.GetChilds<HospitalResurrectBlock>(true).Single().DonateImproveClick();
		request = RunUntilRequest("act.rcv");
		Assert.Equal(1, (int)request["cid"]);
		Assert.Equal(5, (int)request["unt"].AsArray().Single(u => (int)u["uid"] == (int)UnitId.Spearman)["c"]);
		RunUntilAnswered();
	}

	[Fact]
	public void StartAResearch()
	{
		PanelManager.OpenResearches(1, ResearchType.Speed1);
		OpenedPanel<BuildingPanel>().GetChilds<ResearchImproveBlock>(true).Single().ImproveClick();

		var request = RunUntilRequest("act.rsa");
		Assert.Equal((int)ResearchType.Speed1, (int)request["rid"]);
		Assert.Equal((int)ObtainType.Cost, (int)request["oid"]);
		RunUntilAnswered();
		Send(new JsonObject { ["e"] = "rsq.add", ["rsq"] = new JsonArray(new JsonObject
			{ ["ekk"] = "r1", ["rid"] = (int)ResearchType.Speed1, ["l"] = 1, ["t"] = 120, ["s"] = 120 }) });
		Assert.True(CoreBase.Game.User.ResearchQueue.ContainsKey("r1"));

		// A second research while the first one runs is refused with a dialog.
		Server.Requests.Clear();
		PanelManager.OpenResearches(1, ResearchType.Capacity);
		OpenedPanel<BuildingPanel>().GetChilds<ResearchImproveBlock>(true).Single().ImproveClick();
		EngineHost.RunFrame();
		Assert.IsAssignableFrom<DynamicDialog>(PanelManager.Instance.ActivePanel);
		Assert.DoesNotContain(Server.Requests.ToArray(), r => (string)r["e"] == "act.rsa");

		// The running research's speed-up, with a held item (act.rss).
		Send(new JsonObject { ["e"] = "itm.add", ["itm"] = new JsonArray(new JsonObject { ["iid"] = 110, ["c"] = 1 }) });
		PanelManager.CloseAll();
		PanelManager.OpenResearches(1, ResearchType.Speed1);
		OpenedPanel<BuildingPanel>().GetChilds<ResearchProgressBlock>(true).Single().BoostClick();
		OpenedPanel<ResearchSpeedupPanel>().GetChilds<ResourceItem>(true).Single(i => i.Item.Id == 110).Use();
		request = RunUntilRequest("act.rss");
		Assert.Equal("r1", (string)request["ekk"]);
		Assert.Equal(110, (int)request["iid"]);
		RunUntilAnswered();

		// The research ends: Speed1 is learnt at level 1.
		Send(new JsonObject { ["e"] = "rsq.del", ["rsq"] = new JsonArray(new JsonObject { ["ekk"] = "r1", ["rid"] = (int)ResearchType.Speed1 }) });
		Send(new JsonObject { ["e"] = "rsc.add", ["rsc"] = new JsonArray(new JsonObject { ["rid"] = (int)ResearchType.Speed1, ["l"] = 1 }) });
		Assert.Empty(CoreBase.Game.User.ResearchQueue);
		Assert.Equal(1, DataHelper.GetUserResearchLevel(ResearchType.Speed1));
	}

	/// <summary>The barracks' forces tab, the spearman's row tapped: its train block.</summary>
	private static BarrackTrainBlock Train()
	{
		var barracks = OpenedPanel<BuildingPanel>();
		barracks.SetTab(1);
		barracks.GetChilds<BarrackUnitListItem>(true).Single(i => i.Unit.Id == UnitId.Spearman).Click();
		return OpenedPanel<UnitPanel>().GetChilds<BarrackTrainBlock>(true).Single();
	}

	[Fact]
	public void TrainUnitsInTheBarracks()
	{
		TapBuilding("barracks");
		var train = Train();
		train.Slider.SetSelectedCount(5);
		train.ImproveClick();
		var request = RunUntilRequest("act.uta");
		Assert.Equal(1, (int)request["cid"]);
		Assert.Equal((int)UnitId.Spearman, (int)request["uid"]);
		Assert.Equal(5, (int)request["c"]);
		RunUntilAnswered();

		// The server queues them; a second training while they train is refused with the barracks' busy alert,
		// whose "go to" speeds the training up with a held item (act.uts).
		Send(new JsonObject { ["e"] = "utq.add", ["cid"] = 1, ["unt"] = new JsonArray(new JsonObject
			{ ["tkk"] = "u1", ["uid"] = (int)UnitId.Spearman, ["c"] = 5, ["t"] = 50, ["s"] = 50 }) });
		Assert.True(CoreBase.Game.User.GetCity(1).UnitsQueue.ContainsKey("u1"));
		Send(new JsonObject { ["e"] = "itm.add", ["itm"] = new JsonArray(new JsonObject { ["iid"] = 110, ["c"] = 1 }) });
		Server.Requests.Clear();
		Train().ImproveClick();
		var busy = OpenedPanel<AlertDialog>();
		Assert.Equal(Language.Units_Dialog.UnitsTrainingInProgress, busy.Alert.Text);
		Assert.DoesNotContain(Server.Requests.ToArray(), r => (string)r["e"] == "act.uta");
		busy.GetChilds<AlertContentElements>(true).Single().YesClick();
		OpenedPanel<UnitTrainingSpeedupPanel>().GetChilds<ResourceItem>(true).Single(i => i.Item.Id == 110).Use();
		request = RunUntilRequest("act.uts");
		Assert.Equal("u1", (string)request["tkk"]);
		Assert.Equal(110, (int)request["iid"]);
		RunUntilAnswered();

		// They join the city's units.
		Send(new JsonObject { ["e"] = "utq.del", ["cid"] = 1, ["unt"] = new JsonArray(new JsonObject { ["tkk"] = "u1", ["uid"] = (int)UnitId.Spearman }) });
		Send(new JsonObject { ["e"] = "unt.upd", ["cid"] = 1, ["unt"] = new JsonArray(new JsonObject { ["uid"] = (int)UnitId.Spearman, ["c"] = 5 }) });
		Assert.Empty(CoreBase.Game.User.GetCity(1).UnitsQueue);
		Assert.Equal(5, DataHelper.GetUnitById(UnitId.Spearman, 1).Count);

		// A training of four more is cancelled from the barracks' training tab, confirmed (act.utd).
		PanelManager.CloseAll();
		TapBuilding("barracks");
		train = Train();
		train.Slider.SetSelectedCount(4);
		train.ImproveClick();
		Assert.Equal(4, (int)RunUntilRequest("act.uta")["c"]);
		RunUntilAnswered();
		Send(new JsonObject { ["e"] = "utq.add", ["cid"] = 1, ["unt"] = new JsonArray(new JsonObject
			{ ["tkk"] = "u2", ["uid"] = (int)UnitId.Spearman, ["c"] = 4, ["t"] = 40, ["s"] = 40 }) });
		OpenedPanel<BuildingPanel>().GetChilds<BarrackTrainingProgressBlock>(true).Single().CancelClick();
		OpenedPanel<AlertDialog>().GetChilds<AlertContentElements>(true).Single().YesClick();
		Assert.Equal("u2", (string)RunUntilRequest("act.utd")["tkk"]);
		RunUntilAnswered();
		Send(new JsonObject { ["e"] = "utq.del", ["cid"] = 1, ["unt"] = new JsonArray(new JsonObject { ["tkk"] = "u2", ["uid"] = (int)UnitId.Spearman }) });
		Assert.Empty(CoreBase.Game.User.GetCity(1).UnitsQueue);

		// Three of the five dismissed from the spearman's panel, confirmed (act.und).
		Train();
		var dismiss = OpenedPanel<UnitPanel>().GetChilds<BarrackRemoveUnitBlock>(true).Single();
		dismiss.Slider.SetSelectedCount(3);
		dismiss.ImproveClick();
		OpenedPanel<BarrackRemoveDialog>().GetChilds<AlertContentElements>(true).Single().YesClick();
		request = RunUntilRequest("act.und");
		Assert.Equal((int)UnitId.Spearman, (int)request["uid"]);
		Assert.Equal(3, (int)request["c"]);
		RunUntilAnswered();
		Send(new JsonObject { ["e"] = "unt.upd", ["cid"] = 1, ["unt"] = new JsonArray(new JsonObject { ["uid"] = (int)UnitId.Spearman, ["c"] = 2 }) });
		Assert.Equal(2, DataHelper.GetUnitById(UnitId.Spearman, 1).Count);
	}
}
