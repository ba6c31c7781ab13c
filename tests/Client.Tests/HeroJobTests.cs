using System;
using System.Linq;
using System.Text.Json.Nodes;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the hero, forge, jewelry, item, boost, VIP, quest, task, bonus and news screens:
/// each screen opened as its button opens it, the tap's own handler called, the request the server
/// saw checked, and what the server sends back pushed through its stand-in.
/// </summary>
public class HeroJobTests : JobTest
{
	/// <summary>The first control of type T on the open screens, the top one first.</summary>
	private static T Control<T>() where T : DynamicControl
	{
		EngineHost.RunFrame();
		var found = PanelsFromTop().Select(p => p as T ?? p.GetChilds<T>(true).FirstOrDefault()).FirstOrDefault(c => c != null);
		if (found != null) return found;
		throw new Xunit.Sdk.XunitException("no " + typeof(T).Name + " on screen; the top panel is " + PanelManager.Instance.ActivePanel);
	}

	private static System.Collections.Generic.IEnumerable<DynamicPanel> PanelsFromTop()
	{
		for (var panel = PanelManager.Instance.ActivePanel; panel != null; panel = PanelManager.Instance.GetPrevSiblingPanel(panel))
			yield return panel;
	}

	/// <summary>The rows of type T on the top screen.</summary>
	private static System.Collections.Generic.List<T> Rows<T>() where T : DynamicControl
	{
		EngineHost.RunFrame();
		return PanelManager.Instance.ActivePanel.GetChilds<T>(true);
	}

	/// <summary>The server stand-in writes the event; frames run until the client shows it.</summary>
	private void Push(string json, Func<bool> shown)
	{
		Server.Send(json);
		var end = DateTime.UtcNow + TimeSpan.FromSeconds(10);
		while (DateTime.UtcNow < end)
		{
			EngineHost.RunFrame();
			try
			{
				if (shown()) return;
			}
			catch (Xunit.Sdk.XunitException)
			{
			}
			System.Threading.Thread.Sleep(2);
		}
		Assert.True(shown(), json);
	}

	private static void Yes()
	{
		Control<AlertContentElements>().YesClick();
	}

	private static MaterialTile Tile(int materialId)
	{
		return Rows<MaterialTileContent>().First(t => t.MaterialId == materialId).GetChilds<MaterialTile>(true).Single();
	}

	private static string News(int id, string caption)
	{
		return @"{""nid"":" + id + @",""d"":" + (1700000000 + id) + @",""r"":false,""cap"":[{""l"":""en"",""t"":""" + caption + @"""}],""sds"":[],""des"":[{""l"":""en"",""t"":""Text""}]}";
	}

	private const string Hero = @"{""e"":""hro.upd"",""cid"":1,""her"":{""nm"":""Astrid"",""lvl"":1,""xp"":10,""fp"":3,""sp"":50,""sps"":1,""spm"":100,""arm"":[],""skl"":[{""k"":1,""v"":1}],""set"":[]}}";

	[Fact]
	public void RenameTheHero()
	{
		Push(Hero, () => CoreBase.Game.User.GetCity(1).Hero.Name == "Astrid");
		PanelManager.OpenHeroPanel(HeroSectionType.Hero);
		Control<HeroEquipmentBlock>().ChangeNameClick();
		var content = Control<RenameHeroContent>();

		// A name under three letters is refused with an alert and nothing goes out.
		var input = content.UIWidget.transform.Find("TopContent/HeroNameInput").GetComponent<UIInputEx>();
		input.value = " Al ";
		content.Use();
		Assert.IsType<AlertDialog>(PanelManager.Instance.ActivePanel);
		PanelManager.Back();
		EngineHost.RunFrame();
		Assert.DoesNotContain(Server.Requests, r => (string)r["e"] == "act.hrn");

		input.value = "  Ragnar ";
		content.Use();
		var request = RunUntilRequest("act.hrn");
		Assert.Equal(1, (int)request["cid"]);
		Assert.Equal("Ragnar", (string)request["n"]);
		Assert.Equal(0, (int)request["m"]);
		RunUntilAnswered();
		Push(@"{""e"":""hro.upd"",""cid"":1,""her"":{""nm"":""Ragnar""}}", () => Control<HeroEquipmentBlock>().Name == "Ragnar");

		// The look: the hero's own (1) still chosen, apply uses nothing; the next of the people's looks (2),
		// paid with the look-changing item the player holds, goes out with its id.
		Push(@"{""e"":""itm.add"",""itm"":[{""iid"":82,""c"":1}]}", () => DataHelper.GetUserItem(82) != null);
		Control<HeroEquipmentBlock>().ChangeViewClick();
		var look = Control<ChangeSkinContent>();
		look.ApplyClick();
		EngineHost.RunFrame();
		Assert.DoesNotContain(Server.Requests, r => (string)r["e"] == "act.itu");
		look.NextClick();
		look.ApplyClick();
		request = RunUntilRequest("act.itu");
		Assert.Equal(82, (int)request["iid"]);
		Assert.Equal(2, (int)request["skn"]);
		RunUntilAnswered();

		// The server's answer gives the hero look 2: the hero tab's look screen opens on it, and apply sends nothing.
		RunUntil(() => CoreBase.Game.User.GetCity(1).Hero.SkinId == 2, "the hero's look 2");
		Server.Requests.Clear();
		Control<HeroEquipmentBlock>().ChangeViewClick();
		Control<ChangeSkinContent>().ApplyClick();
		EngineHost.RunFrame();
		Assert.DoesNotContain(Server.Requests, r => (string)r["e"] == "act.itu");
		PanelManager.Back();

		// A new level shows its panel with the level reached.
		Push(@"{""e"":""hro.upd"",""cid"":1,""her"":{""lvl"":2}}", () => Ngui.gui.NewHeroLevel.Visible);
		Assert.Equal("2", Ngui.gui.NewHeroLevel.LevelText);
	}

	[Fact]
	public void ImproveTwoHeroSkillsAndResetThem()
	{
		Push(Hero, () => CoreBase.Game.User.GetCity(1).Hero.Name == "Astrid");
		PanelManager.OpenHeroPanel(HeroSectionType.Hero);
		Control<HeroEquipmentBlock>().SkillsClick();

		foreach (var skill in new[] { 1, 2 })
		{
			Control<SkillTreeItem>().Click(skill);
			var improve = Control<HeroSkillImproveBlock>();
			// A common skill spends the hero's free points (3): the improve block shows, not "no points".
			Assert.Equal(new object[] { true, true, "3", false }, new object[] { improve.Visible, improve.CanLearn, improve.PointsPriceText, Control<HeroSkillNoPointsBlock>().Visible });
			improve.ImproveClick();
			Assert.Equal(skill, (int)RunUntilRequest("act.hsu")["skl"]);
			RunUntilAnswered();
			// A second tap before the hero comes back sends nothing.
			var sent = Server.Requests.Count;
			improve.ImproveClick();
			EngineHost.RunFrame();
			Assert.Equal(sent, Server.Requests.Count);
			Push(@"{""e"":""hro.upd"",""cid"":1,""her"":{""skl"":[{""k"":1,""v"":2},{""k"":" + skill + @",""v"":2}]}}",
				() => Control<HeroSkillImproveBlock>().CurrentLevelBonusText == "4%");
			PanelManager.Back();
			Server.Requests.Clear();
		}

		// The sets tab's reset, with no reset item held: the reset dialog's gold use.
		PanelManager.Back();
		PanelManager.OpenHeroPanel(HeroSectionType.PalaceWarriorPlan);
		Control<CurrentHeroInfoBlock>().ResetClick();
		Control<HeroSetResetSkillsDialogContent>().BuyAndUse();
		Assert.Equal(1, (int)RunUntilRequest("act.hrs")["m"]);
		RunUntilAnswered();
	}

	[Fact]
	public void FeedTheHeroXpAndEnergyWithItems()
	{
		Push(Hero, () => CoreBase.Game.User.GetCity(1).Hero.Name == "Astrid");
		Push(@"{""e"":""itm.add"",""itm"":[{""iid"":48,""c"":2},{""iid"":148,""c"":1},{""iid"":47,""c"":1},{""iid"":147,""c"":1}]}", () => DataHelper.GetUserItem(147) != null);
		PanelManager.OpenHeroPanel(HeroSectionType.Hero);

		Control<HeroEquipmentBlock>().PlusClick();
		var rows = Rows<ResourceItem>();
		Assert.Equal(new[] { 48, 148 }, rows.Select(r => r.Item.Id).OrderBy(id => id));
		foreach (var row in rows)
		{
			row.Use();
			Assert.Equal(row.Item.Id, (int)RunUntilRequest("act.itu")["iid"]);
			RunUntilAnswered();
			Server.Requests.Clear();
		}
		PanelManager.Back();
		Push(@"{""e"":""hro.upd"",""cid"":1,""her"":{""xp"":60}}", () => Control<HeroEquipmentBlock>().ExpText == "60");

		Control<HeroEquipmentBlock>().PlusSpellPowerClick();
		rows = Rows<ResourceItem>();
		Assert.Equal(new[] { 47, 147 }, rows.Select(r => r.Item.Id).OrderBy(id => id));
		rows[0].Use();
		Assert.Equal(rows[0].Item.Id, (int)RunUntilRequest("act.itu")["iid"]);
		RunUntilAnswered();
		Push(@"{""e"":""hro.upd"",""cid"":1,""her"":{""sp"":80}}", () => Control<HeroEquipmentBlock>().PowerText == "80");
	}

	[Fact]
	public void CreateRenameResaveActivateAndDeleteAHeroSet()
	{
		// The login's hero holds slot 1 unsaved: it offers create; slot 2, not held, stays locked.
		PanelManager.OpenHeroPanel(HeroSectionType.PalaceWarriorPlan);
		var slots = Rows<HeroCreateUnblockSetBlock>();
		Assert.True(slots[0].CanCreateSave);
		Assert.False(slots[1].CanCreateSave);
		Assert.Empty(Rows<HeroSetListItem>());

		// A blank name is refused; "Defence" is created in the first slot.
		slots[0].CreateSetBtnClick();
		var form = Control<CreateChangeHeroSetDialogContent>();
		form.SetNameInput = "   ";
		form.CreateBtnClick();
		Assert.IsType<AlertDialog>(PanelManager.Instance.ActivePanel);
		PanelManager.Back();
		EngineHost.RunFrame();
		Assert.DoesNotContain(Server.Requests, r => (string)r["e"] == "act.hsc");
		form.SetNameInput = " Defence ";
		form.CreateBtnClick();
		var created = RunUntilRequest("act.hsc");
		Assert.Equal(1, (int)created["sid"]);
		Assert.Equal("Defence", (string)created["n"]);
		RunUntilAnswered();
		Push(@"{""e"":""hro.upd"",""cid"":1,""her"":{""set"":[{""sid"":1,""nm"":""Defence"",""arm"":[]}]}}", () => Control<HeroSetListItem>().Name == "Defence");

		Control<HeroSetListItem>().Click();
		Control<HeroSetChangeNameBlock>().ChangeBtnClick();
		form = Control<CreateChangeHeroSetDialogContent>();
		form.SetNameInput = "Attack";
		form.CreateBtnClick();
		Assert.Equal("Attack", (string)RunUntilRequest("act.hsn")["n"]);
		RunUntilAnswered();

		Control<HeroSetInfoBlock>().ResaveBtnClick();
		Yes();
		Assert.Equal(1, (int)RunUntilRequest("act.hss")["sid"]);
		RunUntilAnswered();

		Control<HeroSetInfoBlock>().ActivateBtnClick();
		Control<HeroSetActivateDialogContent>().BuyAndUse();
		var activated = RunUntilRequest("act.hsa");
		Assert.Equal(1, (int)activated["sid"]);
		Assert.Equal(1, (int)activated["m"]);
		RunUntilAnswered();
		// The activated set shows on the hero's tab, where the activation has gone.
		Assert.Equal(1, Control<BuildingPanel>().GetChilds<TabControl>(true)[0].SelectedIndex);

		PanelManager.CloseAll();
		PanelManager.OpenHeroPanel(HeroSectionType.PalaceWarriorPlan);
		Control<HeroSetListItem>().Click();
		Control<HeroSetInfoBlock>().DeleteBtnClick();
		Yes();
		Assert.Equal(1, (int)RunUntilRequest("act.hsd")["sid"]);
		RunUntilAnswered();
		Push(@"{""e"":""hro.upd"",""cid"":1,""her"":{""set"":[{""sid"":1}]}}", () => Rows<HeroSetListItem>().Count == 0);
		Assert.True(Rows<HeroCreateUnblockSetBlock>()[0].CanCreateSave);
	}

	[Fact]
	public void PutTwoHelmsAndAWeaponOnTheHeroAndTakeOneOff()
	{
		Push(Hero, () => CoreBase.Game.User.GetCity(1).Hero.Name == "Astrid");
		Push(@"{""e"":""arm.add"",""arm"":[{""akk"":101,""aid"":3,""uid"":""a101"",""qid"":1,""jwr"":[]},{""akk"":102,""aid"":4,""uid"":""a102"",""qid"":1,""jwr"":[]},{""akk"":103,""aid"":2,""uid"":""a103"",""qid"":1,""jwr"":[]}]}",
			() => CoreBase.Game.User.Armor.Count == 3);
		PanelManager.OpenHeroPanel(HeroSectionType.Hero);

		// The helm slot: both helms are offered, each put on from its own screen.
		Control<HeroEquipmentBlock>().ShowInventory(1);
		var helms = Rows<StorehouseArmorItem>();
		Assert.Equal(2, helms.Count);
		var put = new System.Collections.Generic.List<int>();
		foreach (var helm in helms)
		{
			helm.Click();
			Control<StorehouseArmorButtonsBlock>().EquipClick();
			var request = RunUntilRequest("act.hra");
			Assert.Equal(1, (int)request["slt"]);
			put.Add((int)request["akk"]);
			RunUntilAnswered();
			PanelManager.Back();
			Server.Requests.Clear();
		}
		Assert.Equal(new[] { 101, 102 }, put.OrderBy(k => k));

		// The weapon slot offers the weapon, put on in slot 4.
		Control<HeroEquipmentBlock>().ShowInventory(4);
		Rows<StorehouseArmorItem>().Single().Click();
		Control<StorehouseArmorButtonsBlock>().EquipClick();
		var weapon = RunUntilRequest("act.hra");
		Assert.Equal(new[] { 103, 4 }, new[] { (int)weapon["akk"], (int)weapon["slt"] });
		RunUntilAnswered();
		PanelManager.Back();

		// The hero wears the second: its screen offers to take it off.
		Push(@"{""e"":""hro.upd"",""cid"":1,""her"":{""arm"":[{""akk"":102,""aid"":4,""uid"":""a102"",""qid"":1,""sid"":1,""jwr"":[]}]}}",
			() => CoreBase.Game.User.GetCity(1).Hero.Armors.List.Count == 1);
		helms[1].Click();
		var buttons = Control<StorehouseArmorButtonsBlock>();
		Assert.Equal(Language.Common.TakeOffFromHero, buttons.EquipText);
		buttons.EquipClick();
		Assert.Equal(1, (int)RunUntilRequest("act.hrm")["slt"]);
		RunUntilAnswered();
	}

	[Fact]
	public void CombineMaterialsInTheForge()
	{
		// Iron: 5 simple pieces; leather: 8 usual ones.
		Push(@"{""e"":""mat.add"",""mat"":[{""mid"":7,""cls"":[{""cid"":1,""c"":5}]},{""mid"":8,""cls"":[{""cid"":2,""c"":8}]}]}",
			() => CoreBase.Game.User.Materials.Count == 2);
		PanelManager.OpenCraft();
		var panel = Control<BuildingPanel>();
		Assert.Equal(DictionaryInfo.BuildingType.Forge, panel.GetBuildingType());
		panel.SetTab(1);

		// Four simple iron make one usual iron.
		Tile(7).MaterialClick();
		Control<CombinationBlock>().CombineClick();
		var request = RunUntilRequest(global::Server.CraftPlugin.CRAFT_MATERIAL);
		Assert.Equal(1, (int)request["cid"]);
		Assert.Equal(7, (int)request["mid"]);
		Assert.Equal((int)MaterialClassType.Usual, (int)request["clid"]);
		Assert.Equal(1, (int)request["c"]);
		RunUntilAnswered();
		Server.Requests.Clear();

		// Eight usual leather make two unusual ones: the count is chosen in the dialog.
		Tile(8).MaterialClick();
		Control<CombinationBlock>().CombineClick();
		Control<MassMaterailCombinationBlock>().CombineClick();
		request = RunUntilRequest(global::Server.CraftPlugin.CRAFT_MATERIAL);
		Assert.Equal(8, (int)request["mid"]);
		Assert.Equal((int)MaterialClassType.Unusual, (int)request["clid"]);
		Assert.Equal(2, (int)request["c"]);
		RunUntilAnswered();
		Push(@"{""e"":""mat.upd"",""mat"":[{""mid"":8,""cls"":[{""cid"":2,""c"":0},{""cid"":3,""c"":2}]}]}",
			() => Rows<MaterialTileContent>().Any(t => t.MaterialId == 8 && t.ClassType == MaterialClassType.Unusual));
	}

	[Fact]
	public void CollectTwoCompletedQuests()
	{
		Push(@"{""e"":""qsc.add"",""qsc"":[{""qid"":1},{""qid"":2}]}", () => CoreBase.Game.User.Quests.Completed.Count == 2);
		Ngui.gui.LeftPanel.OpenQuestList();

		var done = Rows<QuestListItem>().Where(q => q.ShowAwardButton).ToList();
		Assert.Equal(new[] { 1, 2 }, done.Select(q => q.Quest.Id).OrderBy(id => id));
		foreach (var quest in done)
		{
			quest.AwardClick();
			Assert.Equal(quest.Quest.Id, (int)RunUntilRequest("act.qsc")["qid"]);
			RunUntilAnswered();
			Server.Requests.Clear();
		}
		Push(@"{""e"":""qsd.add"",""qsd"":[{""qid"":1},{""qid"":2}]}", () => !Rows<QuestListItem>().Any(q => q.ShowAwardButton));
	}

	[Fact]
	public void StartADailyTaskAndTakeAnothersAward()
	{
		// Two daily tasks: one waiting, one done.
		Push(@"{""e"":""tcc.add"",""cid"":0,""tsc"":[{""tid"":""t1"",""tt"":0,""sid"":4,""tx"":1,""t"":600,""s"":600,""prs"":[]},{""tid"":""t2"",""tt"":0,""sid"":0,""tx"":2,""t"":600,""s"":0,""prs"":[]}]}",
			() => CoreBase.Game.User.Tasks.Count == 2);
		Ngui.gui.LeftPanel.OpenTasksPanel();

		var tasks = Rows<TaskBlock>();
		tasks.Single(t => t.Task.Id == "t1").ActivateTaskBtnClick();
		var started = RunUntilRequest("act.tsa");
		Assert.Equal("t1", (string)started["tid"]);
		Assert.Equal((int)TaskClass.Simple, (int)started["tc"]);
		RunUntilAnswered();

		tasks.Single(t => t.Task.Id == "t2").TakeAwardBtnClick();
		Assert.Equal("t2", (string)RunUntilRequest("act.tsc")["tid"]);
		RunUntilAnswered();
		Push(@"{""e"":""tsc.rmv"",""cid"":0,""tsc"":[{""tid"":""t2""}]}", () => Rows<TaskBlock>().All(t => t.Task.Id != "t2"));
	}

	[Fact]
	public void ReadTheNews()
	{
		// Two unread news: the HUD's news button counts them.
		Push(@"{""e"":""nws.add"",""cnt"":2,""nop"":2}", () => Ngui.gui.Common.NewsCount == 2);

		Ngui.gui.Common.NewsButtonClick();
		Assert.Equal(0, (int)RunUntilRequest("act.lnw")["f"]);
		RunUntilAnswered();
		Push(@"{""e"":""nws.lst"",""nws"":[" + News(1, "Old") + "," + News(2, "New") + "]}", () => Rows<NewsItemBlock>().Count == 2);

		// The newest is read first: the server hears of it and the count follows.
		var newest = Rows<NewsItemBlock>()[0];
		Assert.Equal(2, newest.NewsData.Id);
		newest.Click();
		Assert.Equal(2, (int)RunUntilRequest("act.onw")["nid"]);
		RunUntilAnswered();
		Push(@"{""e"":""nws.opn"",""nid"":2}", () => Ngui.gui.Common.NewsCount == 1);
		Push(@"{""e"":""nws.all""}", () => Ngui.gui.Common.NewsCount == 0 && !Ngui.gui.Common.NewsButtonVisible);
	}

	[Fact]
	public void BuyTwoItemsUseOneAndLackTheGoldForAThird()
	{
		Ngui.gui.BottomPanel.ItemsBtnClicked();
		// The boosts tab (the speed-up icon) offers the speed-ups beside the boosts; then the resources tab.
		var groups = Control<Scripts.ItemTabsContainer>().GroupTabs.GetChilds<TabButton>();
		groups[2].Click();
		var offered = Rows<ShopItem>().Where(i => i.Visible).Select(i => i.Item.Id).ToList();
		Assert.Contains(10, offered);
		Assert.Contains(23, offered);
		groups[1].Click();

		foreach (var id in new[] { 58, 158 })
		{
			Rows<ShopItem>().First(i => i.Visible && i.Item.Id == id).Buy();
			var bought = RunUntilRequest("act.itb");
			Assert.Equal(id, (int)bought["iid"]);
			Assert.Equal(1, (int)bought["m"]);
			RunUntilAnswered();
			Server.Requests.Clear();
		}

		// The food the player now holds is listed alone among the player's own resources and used from there.
		Push(@"{""e"":""itm.add"",""itm"":[{""iid"":58,""c"":1}]}", () => DataHelper.GetUserItem(58) != null);
		var modes = Control<ItemShopPanel>().GetChilds<TabsContainer>(true).Single(t => !(t is Scripts.ItemTabsContainer)).GroupTabs.GetChilds<TabButton>();
		modes[1].Click();
		var held = Rows<InventoryItem>().Where(i => i.Visible).ToList();
		Assert.Equal(new[] { 58 }, held.Select(i => i.Item.Id));
		Assert.True(held[0].UseButtonVisible);
		held[0].Use();
		var used = RunUntilRequest("act.itu");
		Assert.Equal(58, (int)used["iid"]);
		Assert.Equal(1, (int)used["cid"]);
		RunUntilAnswered();
		Server.Requests.Clear();
		// The hero's experience the login's account holds is among the bonuses.
		groups[3].Click();
		Assert.Equal(new[] { 48 }, Rows<InventoryItem>().Where(i => i.Visible).Select(i => i.Item.Id));
		modes[0].Click();
		groups[1].Click();

		// Too little gold: the shortfall's bank button opens the bank (the login's offer) and nothing is bought.
		Push(@"{""e"":""usr.mny"",""mny"":5}", () => CoreBase.Game.User.Money == 5);
		Rows<ShopItem>().First(i => i.Visible && i.Item.Id == 158).Buy();
		Assert.IsType<NotEnoughMoneyDialog>(PanelManager.Instance.ActivePanel);
		Control<AlertContentElements>().YesClick();
		EngineHost.RunFrame();
		Assert.IsType<BankPanelSwiped.BankPanel>(PanelManager.Instance.ActivePanel);
		Assert.Empty(Server.Requests);
	}

	[Fact]
	public void UseTwoVipPointItemsAndReachTheNextVipLevel()
	{
		Push(@"{""e"":""itm.add"",""itm"":[{""iid"":84,""c"":1},{""iid"":184,""c"":1}]}", () => DataHelper.GetUserItem(184) != null);
		// UpPanel's VIP button: the panel shows the login's status, level 1.
		Ngui.gui.UpPanel.OpenVipStatusPanel();
		Assert.IsAssignableFrom<VipAccountPanel>(PanelManager.Instance.ActivePanel);
		var levels = Control<VipLevelsBlock>();
		Assert.Equal(new[] { "1", "50/" }, new[] { levels.CurrentLevelText, levels.PointsValueText.Substring(0, 3) });
		levels.OnPointsClick();

		var items = Rows<VipItem>();
		Assert.Equal(new[] { 84, 184 }, items.Select(i => i.Item.Id).OrderBy(id => id));
		foreach (var item in items)
		{
			item.Use();
			var used = RunUntilRequest("act.itu");
			Assert.Equal(item.Item.Id, (int)used["iid"]);
			Assert.Equal(1, (int)used["cid"]);
			RunUntilAnswered();
			Server.Requests.Clear();
		}

		Push(@"{""e"":""vps.upd"",""vps"":{""id"":2,""p"":1150,""sid"":0,""t"":0,""s"":0}}", () => PanelManager.Instance.ActivePanel.GetType().Name == "VipAccountNewLevelDialog");

		// The status, active, taken away by the server: inactive, and the VIP screen still shows its level.
		Push(@"{""e"":""vps.upd"",""vps"":{""id"":2,""p"":1150,""sid"":1,""t"":3600,""s"":3600}}", () => CoreBase.Game.User.VipStatus == VipStatusType.Active);
		Push(@"{""e"":""vps.del""}", () => CoreBase.Game.User.VipStatus == VipStatusType.InActive);
		Ngui.gui.UpPanel.OpenVipStatusPanel();
		Assert.Equal("2", Control<VipLevelsBlock>().CurrentLevelText);
	}

	[Fact]
	public void UseAndBuyABoostAndSeeItActive()
	{
		// The HUD's boost button: its prefab's component opens the boosts.
		new GameObject("BoostButton").AddComponent<BoostPanelHelper>().OpenBoostPanel();
		var boosts = Rows<BoostItem>();
		Assert.True(boosts.Count >= 2, "boosts offered: " + boosts.Count);
		var boost = boosts[0];

		// The first kind of boost: the item held is used, then one more bought and used.
		boost.Click();
		var item = Rows<ResourceItem>()[0];
		Push(@"{""e"":""itm.add"",""itm"":[{""iid"":" + item.Item.Id + @",""c"":1}]}", () => DataHelper.GetUserItem(item.Item.Id) != null);
		item.Use();
		Assert.Equal(item.Item.Id, (int)RunUntilRequest("act.itu")["iid"]);
		RunUntilAnswered();
		item.BuyAndUse();
		Assert.Equal(item.Item.Id, (int)RunUntilRequest("act.ita")["iid"]);
		RunUntilAnswered();

		// The boosts list shows the boost the server started until it ends.
		PanelManager.Back();
		var type = (int)boost.Type;
		Func<BoostItem> row = () => Rows<BoostItem>().Single(b => (int)b.Type == type);
		Push(@"{""e"":""bst.add"",""bst"":[{""bid"":" + type + @",""v"":10,""iid"":" + item.Item.Id + @",""t"":3600,""s"":3600}]}", () => row().IsActive);
		Push(@"{""e"":""bst.del"",""bst"":[{""bid"":" + type + "}]}", () => !row().IsActive);
	}

	[Fact]
	public void TakeTheDailyChestAndLoginBonusAndEnterTwoPromoCodes()
	{
		// The login's chest is due: tapped, it opens and the chest's screen asks for it.
		Ngui.gui.Common.ChestClick();
		Assert.Equal((int)CityType.Player, (int)RunUntilRequest("act.dbn")["cid"]);
		Assert.IsType<ChestPanel>(PanelManager.Instance.ActivePanel);
		RunUntilAnswered();
		PanelManager.CloseAll();

		// The login bonus on offer, taken from its screen.
		Push(@"{""e"":""dlb.add"",""id"":1}", () => CoreBase.Game.DailyBonusManager.DailyLoginBonusID == 1);
		Ngui.gui.Common.LoginBonusClick();
		Control<DailyLoginBonusBlock>().Click();
		Assert.Equal(1, (int)RunUntilRequest("act.dlb")["id"]);
		RunUntilAnswered();
		PanelManager.CloseAll();

		// Promo codes, as the main menu's PROMOCODES entry opens them (its grid lays out no such
		// item): an empty code sends nothing, two codes go out.
		PanelManager.OpenPromocodePanel();
		var promo = Control<EnterPromocodeBlock>();
		promo.PromoInput = string.Empty;
		promo.Activate();
		EngineHost.RunFrame();
		Assert.DoesNotContain(Server.Requests, r => (string)r["e"] == "act.prc");
		foreach (var code in new[] { "VIKING1", "ODIN22" })
		{
			promo.PromoInput = code;
			promo.Activate();
			Assert.Equal(code, (string)RunUntilRequest("act.prc")["cd"]);
			RunUntilAnswered();
			Server.Requests.Clear();
		}
		Push(@"{""e"":""gme.prm""}", () => PanelManager.Instance.ActivePanel is PromocodeRewardPanel);
	}

	[Fact]
	public void CraftArmorCancelAndFinishItsQueueAndDisassembleTwo()
	{
		Push(@"{""e"":""mat.add"",""mat"":[{""mid"":7,""cls"":[{""cid"":1,""c"":5}]},{""mid"":8,""cls"":[{""cid"":1,""c"":5}]}]}",
			() => CoreBase.Game.User.Materials.Count == 2);
		PanelManager.OpenCraft();
		// The helms' kind, the player's armors, the first helm.
		Rows<CraftItemsCategory>().First(c => c.CategoryType == ProtectionType.Head).Click();
		Rows<CraftInlaySubCategory>().First().Click();
		Rows<InformationBlock>().First().Click();
		var improve = Control<CraftArmorImproveBlock>();
		improve.ImproveClick();
		var craft = RunUntilRequest("act.crs");
		var helm = (int)craft["aid"];
		Assert.Contains(helm, new[] { 3, 4 });
		Assert.Equal(2, craft["mtr"].AsArray().Count);
		RunUntilAnswered();

		// In the queue: cancelled after the question.
		Push(@"{""e"":""cft.add"",""cft"":[{""ckk"":""c1"",""aid"":" + helm + @",""t"":600,""s"":600}]}", () => Rows<CraftProgressLayer>().Count == 1);
		Control<CraftProgressLayer>().CancelClick();
		Yes();
		Assert.Equal("c1", (string)RunUntilRequest("act.acc")["ckk"]);
		RunUntilAnswered();
		Push(@"{""e"":""cft.del"",""cft"":[{""ckk"":""c1"",""aid"":" + helm + "}]}", () => Rows<CraftProgressLayer>().Count == 0);

		// Crafted again, and finished for free in its last minutes.
		Server.Requests.Clear();
		improve.ImproveClick();
		RunUntilRequest("act.crs");
		RunUntilAnswered();
		Push(@"{""e"":""cft.add"",""cft"":[{""ckk"":""c2"",""aid"":" + helm + @",""t"":600,""s"":60}]}", () => Rows<CraftProgressLayer>().Count == 1);
		Control<CraftProgressLayer>().FreeBoostClick();
		Assert.Equal("c2", (string)RunUntilRequest("act.acm")["ckk"]);
		RunUntilAnswered();
		PanelManager.CloseAll();

		// Two helms, one stored, one worn: both disassembled from the storage.
		Push(@"{""e"":""arm.add"",""arm"":[{""akk"":201,""aid"":3,""uid"":""a201"",""qid"":1,""jwr"":[]}]}", () => CoreBase.Game.User.Armor.Count == 1);
		Push(@"{""e"":""hro.upd"",""cid"":1,""her"":{""arm"":[{""akk"":202,""aid"":4,""uid"":""a202"",""qid"":1,""sid"":1,""jwr"":[]}]}}",
			() => CoreBase.Game.User.GetCity(1).Hero.Armors.List.Count == 1);
		PanelManager.OpenCraft();
		Control<BuildingPanel>().SetTab(3);
		// The hero's armor comes first.
		Rows<JewelryArmorItem>()[1].Click();
		Control<StorehouseArmorButtonsBlock>().DestroyClick();
		Control<DisassembleitemControl>().YesClick();
		Assert.Equal(201, (int)RunUntilRequest("act.arr")["akk"]);
		RunUntilAnswered();
		Push(@"{""e"":""arm.del"",""arm"":[{""akk"":201,""aid"":3,""uid"":""a201"",""jwr"":[]}]}", () => Rows<JewelryArmorItem>().Count == 1);

		Rows<JewelryArmorItem>()[0].Click();
		Control<StorehouseArmorButtonsBlock>().DestroyClick();
		Control<DisassembleitemControl>().YesClick();
		Assert.Equal(1, (int)RunUntilRequest("act.har2")["sid"]);
		RunUntilAnswered();
	}

	[Fact]
	public void CombineJewelsCancelAndFinishTheQueue()
	{
		Push(@"{""e"":""jwr.add"",""jwr"":[{""jid"":1,""cls"":[{""cid"":1,""c"":8}]}]}", () => CoreBase.Game.User.Jewels.Count == 1);
		// The main menu's workshop.
		Ngui.gui.BottomPanel.MoreBtnClicked();
		Rows<MainMenuBlockItem>()[(int)MainMenuElements.WORKSHOP].ClickHandler();
		var jewelry = Control<BuildingPanel>();
		Assert.Equal(DictionaryInfo.BuildingType.Jewelry, jewelry.GetBuildingType());

		// Eight simple stones of the first kind make one usual, for 200 silver. Refused with 100: the
		// resource shop opens and closes itself once the silver comes, and the next resource update
		// leaves the jewelry on screen.
		Rows<JewelryElement>().First().MaterialClick();
		var block = Control<JewelryCombinationBlock>();
		Push(@"{""e"":""rss.upd"",""cid"":1,""rss"":[{""rid"":5,""v"":100}]}", () => DataHelper.GetResourceCount(ResourceType.Silver) == 100);
		block.CombineClick();
		Assert.IsAssignableFrom<ResourcesShopPanel>(PanelManager.Instance.ActivePanel);
		Push(@"{""e"":""rss.upd"",""cid"":1,""rss"":[{""rid"":5,""v"":1000}]}", () => PanelManager.Instance.ActivePanel == jewelry);
		Push(@"{""e"":""rss.upd"",""cid"":1,""rss"":[{""rid"":5,""v"":900}]}", () => DataHelper.GetResourceCount(ResourceType.Silver) == 900);
		Assert.Same(jewelry, PanelManager.Instance.ActivePanel);
		block.CombineClick();
		var combine = RunUntilRequest("act.scj");
		Assert.Equal(1, (int)combine["jid"]);
		Assert.Equal((int)MaterialClassType.Usual, (int)combine["clid"]);
		RunUntilAnswered();

		// In the queue: cancelled after the question.
		Push(@"{""e"":""jct.add"",""jct"":[{""jkk"":""j1"",""tid"":1,""qid"":2,""t"":600,""s"":600}]}", () => Rows<JewelryCombinationLayer>().Count == 1);
		Control<JewelryCombinationLayer>().CancelClick();
		Yes();
		Assert.Equal("j1", (string)RunUntilRequest("act.ccj")["jkk"]);
		RunUntilAnswered();
		Push(@"{""e"":""jct.del"",""jct"":[{""jkk"":""j1"",""tid"":1,""qid"":2}]}", () => Rows<JewelryCombinationLayer>().Count == 0);

		// Combined again and finished for free in its last minutes.
		Server.Requests.Clear();
		block.CombineClick();
		RunUntilRequest("act.scj");
		RunUntilAnswered();
		Push(@"{""e"":""jct.add"",""jct"":[{""jkk"":""j2"",""tid"":1,""qid"":2,""t"":600,""s"":60}]}", () => Rows<JewelryCombinationLayer>().Count == 1);
		Control<JewelryCombinationLayer>().FreeBoostClick();
		Assert.Equal("j2", (string)RunUntilRequest("act.cjc")["jkk"]);
		RunUntilAnswered();

		// The usual stone it made is chosen as the next combine's, into an unusual.
		Push(@"{""e"":""jwr.upd"",""jwr"":[{""jid"":1,""cls"":[{""cid"":1,""c"":4},{""cid"":2,""c"":1}]}]}", () => CoreBase.Game.User.Jewels[1].Classes.Count == 2);
		Rows<JewelryElementContent>().Single(e => e.ClassType == MaterialClassType.Usual).GetChilds<JewelryElement>().Single().MaterialClick();

		// The inlay tab: the helmets' kind lists the player's own usual helmet, whose details show its
		// jewel slots. The empty first slot: the jewels the player holds, the usual one set there.
		Push(@"{""e"":""arm.add"",""arm"":[{""akk"":301,""aid"":1,""uid"":""a301"",""qid"":2,""jwr"":[]}]}", () => CoreBase.Game.User.Armor.Count == 1);
		Control<BuildingPanel>().SetTab(2);
		Rows<JewelryInlayCategory>().First(c => c.CategoryType == ProtectionType.Helmet).Click();
		Control<JewelryInlaySubCategory>().OpenStandartItems();
		Rows<JewelryArmorItem>().Single().Click();
		var details = Control<ArmorDetailsPanel>();
		Rows<EnemyArmorJewelTile>()[0].InfoClick();
		Assert.IsType<InsertJewelPanel>(PanelManager.Instance.ActivePanel);
		Rows<JewelryElementContent>().Single(e => e.ClassType == MaterialClassType.Usual).GetChilds<JewelryElement>().Single().MaterialClick();
		Control<JewleryInsertButtons>().RedBtnClick();
		var insert = RunUntilRequest("act.inj");
		Assert.Equal(new[] { "false", "301", "1", "2", "1" }, new[] { "h", "akk", "jsid", "clid", "jid" }.Select(k => insert[k].ToString()));
		RunUntilAnswered();
		Assert.Same(details, PanelManager.Instance.ActivePanel);
		Push(@"{""e"":""arm.upd"",""arm"":[{""akk"":301,""aid"":1,""uid"":""a301"",""qid"":2,""jwr"":[{""jid"":1,""qid"":2,""sid"":1}]}]}", () => !Rows<EnemyArmorJewelTile>()[0].IsEmpty);

		// The filled slot: the jewel's information to take it out, with an extraction item the player holds.
		Push(@"{""e"":""itm.add"",""itm"":[{""iid"":13,""c"":1}]}", () => DataHelper.GetUserItem(13) != null);
		Rows<EnemyArmorJewelTile>()[0].InfoClick();
		Control<JewleryExtractButtons>().RedBtnClick();
		Control<JewerlyExtractionShopItem>().Use();
		var remove = RunUntilRequest("act.rmj");
		Assert.Equal(new[] { "301", "1", "13" }, new[] { "akk", "jsid", "iid" }.Select(k => remove[k].ToString()));
		RunUntilAnswered();
		Push(@"{""e"":""arm.upd"",""arm"":[{""akk"":301,""aid"":1,""uid"":""a301"",""qid"":2,""jwr"":[]}]}", () => Rows<EnemyArmorJewelTile>()[0].IsEmpty);
		Assert.Same(details, PanelManager.Instance.ActivePanel);
	}
}
