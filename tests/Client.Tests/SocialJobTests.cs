using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Xunit;

/// <summary>
/// The jobs of the mail, chat, contacts, blacklist, competitions, ratings and bank screens: each
/// screen opened as its button opens it, its controls' taps called, and what the server would send
/// handed to the server stand-in.
/// </summary>
public class SocialJobTests : JobTest
{
	[Fact]
	public void ReadMarkReadAndDeletePrivateMail()
	{
		// The bottom panel's mail button; the private tab shows first.
		Ngui.gui.BottomPanel.MailBtnClicked();
		var list = RunUntilShown<PrivateMailList>();
		// The server counts two dialogs, and the list asks for them.
		Server.Send(@"{""e"":""mlc.upd"",""cnt"":[{""gid"":4,""c"":2,""ur"":2}]}");
		var asked = RunUntilRequest("act.mll");
		Assert.Equal(4, (int)asked["grp"]);
		Assert.Equal(2, (int)asked["c"]);
		RunUntilAnswered();
		Server.Send(Dialogs(Dialog("d1", 42, "Bjorn", 1700000000, 1), Dialog("d2", 43, "Freya", 1700000100, 1)));
		var items = RunUntil(() => list.GetChilds<PrivateMailListItem>(true), l => l.Count == 2);
		Assert.Equal("d2", items[0].Mail.Key);
		Assert.True(items[0].Unread && items[1].Unread);
		var bar = list.FindChild<MailControlBlock>();

		items[0].CheckClick();
		bar.MarkReadClick();

		var read = RunUntilRequest("act.mlr");
		Assert.Equal(new[] { "d2" }, read["kks"].AsArray().Select(k => (string)k));
		Assert.False(items[0].Unread);
		RunUntilAnswered();

		items[0].CheckClick();
		items[1].CheckClick();
		bar.RemoveClick();

		var removed = RunUntilRequest("act.mlx");
		Assert.Equal(new[] { "d1" }, removed["kks"].AsArray().Select(k => (string)k));
		Assert.Equal(new[] { "d2" }, list.GetChilds<PrivateMailListItem>(true).Select(i => i.Mail.Key));
		RunUntilAnswered();
	}

	[Fact]
	public void AListLongerThanItsViewKeepsEveryRowInItsLayout()
	{
		var list = OpenPrivateMail(Enumerable.Range(0, 40).Select(i => Dialog("d" + i, 42, "Bjorn", 1700000000 + i, 1)).ToArray());
		var items = RunUntil(() => list.GetChilds<PrivateMailListItem>(true), l => l.Count == 40);
		// A row out of view hides only its content: the row itself stays in the list's layout.
		Assert.All(items, i => Assert.True(i.Instance.gameObject.activeSelf));
	}

	[Fact]
	public void ReadAndWriteAPrivateConversation()
	{
		var list = OpenPrivateMail(Dialog("d1", 42, "Bjorn", 1700000000, 2));
		var item = RunUntil(() => list.GetChilds<PrivateMailListItem>(true).FirstOrDefault(), i => i != null);

		// The row's tap marks the conversation read and opens it, which asks for its last messages.
		item.Click();

		Assert.Equal("d1", (string)RunUntilRequest("act.mlr")["kks"][0]);

		var load = RunUntilRequest("act.mld");
		Assert.Equal("d1", (string)load["dkk"]);
		Assert.Equal(0, (int)load["s"]);
		Assert.Equal(2, (int)load["c"]);
		RunUntilAnswered();
		var dialog = PanelManager.Instance.ActivePanel.GetChilds<PrivateMailDialog>(true).Single();
		Server.Send(@"{""e"":""dlg.lod"",""mkk"":""d1"",""c"":2,""msg"":[{""dir"":1,""m"":""Meet at the ford"",""dt"":1700000000},{""dir"":0,""m"":""At dawn"",""dt"":1699999000}]}");
		RunUntil(() => dialog.GetChilds<MailMessageBlock>(true).Count, n => n == 2);

		// The field's send button, twice, then with only spaces typed.
		var input = dialog.FindChild<MailInputFieldControl>();
		input.CurrentText = "  Bring the axes ";
		input.SendClicked();
		Assert.Equal(string.Empty, input.CurrentText);
		input.CurrentText = "And the shields";
		input.SendClicked();
		input.CurrentText = "   ";
		input.SendClicked();

		var sent = RunUntil(() => Requests("act.mls"), l => l.Count == 2);
		Assert.All(sent, s => Assert.Equal(42, (int)s["uid"]));
		Assert.Equal(new[] { "Bring the axes", "And the shields" }, sent.Select(s => (string)s["msg"]));
		RunUntilAnswered();
		Assert.Equal(2, Requests("act.mls").Count);
	}

	[Fact]
	public void ReadSystemMailAndAnswerTwoInvitations()
	{
		Ngui.gui.BottomPanel.MailBtnClicked();
		var tabs = RunUntilShown<TabControl>();
		tabs.SetSelectedIndex(3, true);
		var list = RunUntilShown<SystemMailList>();
		Server.Send(@"{""e"":""mlc.upd"",""cnt"":[{""gid"":" + (int)MailGroup.System + @",""c"":3,""ur"":3}]}");
		Assert.Equal((int)MailGroup.System, (int)RunUntilRequest("act.mll")["grp"]);
		RunUntilAnswered();
		// A competition's reward and two alliances' invitations.
		Server.Send(@"{""e"":""mal.add"",""mls"":[" +
			SystemMail("s1", 1700000000, SystemMailType.CompetitionEnd, @"""cmp"":{""pts"":120,""plc"":1,""prs"":[{""pid"":1,""v"":500},{""pid"":3,""rid"":1,""v"":1000}]}") + "," +
			SystemMail("s2", 1700000100, SystemMailType.AllianceJoinInvite, @"""rkk"":""r2"",""aln"":{""aid"":7,""t"":""RVN"",""n"":""Ravens""}") + "," +
			SystemMail("s3", 1700000200, SystemMailType.AllianceJoinInvite, @"""rkk"":""r3"",""aln"":{""aid"":8,""t"":""WLF"",""n"":""Wolves""}") + "]}");
		var items = RunUntil(() => list.GetChilds<SystemMailListItem>(true), l => l.Count == 3);

		// The reward opens with its presents.
		items.Single(i => i.Mail.Key == "s1").Click();
		var reward = RunUntilShown<SystemMailDialog>();
		Assert.Equal(2, RunUntil(() => reward.GetChilds<CompetitionAwardsListItemControl>(true).Count, n => n == 2));
		PanelManager.Back();

		// One invitation accepted, the other declined.
		list.GetChilds<SystemMailListItem>(true).Single(i => i.Mail.Key == "s3").Click();
		RunUntilShown<AcceptSystemMailControl>().AcceptClick();
		Assert.Equal("r3", (string)RunUntilRequest("act.rac")["mkk"]);
		RunUntilAnswered();
		list.GetChilds<SystemMailListItem>(true).Single(i => i.Mail.Key == "s2").Click();
		RunUntilShown<AcceptSystemMailControl>().DeclineClick();
		Assert.Equal("r2", (string)RunUntilRequest("act.rbc")["mkk"]);
		RunUntilAnswered();
	}

	[Fact]
	public void OpenBattleSpyAndMonsterReports()
	{
		Ngui.gui.BottomPanel.MailBtnClicked();
		RunUntilShown<TabControl>().SetSelectedIndex(1, true);
		var list = RunUntilShown<ReportMailList>();
		Server.Send(@"{""e"":""mlc.upd"",""cnt"":[{""gid"":" + (int)MailGroup.Reports + @",""c"":3,""ur"":3}]}");
		Assert.Equal((int)MailGroup.Reports, (int)RunUntilRequest("act.mll")["grp"]);
		RunUntilAnswered();
		Server.Send(@"{""e"":""mal.add"",""mls"":[" + BattleReport("b1", 1700000000, BattleMailType.Attacker) + "," + BattleReport("b2", 1700000100, BattleMailType.Spy) + "," + MonsterReport("m1", 1700000200) + "]}");
		var items = RunUntil(() => list.GetChilds<ReportMailListItem>(true), l => l.Count == 3);

		// A report's row opens it and waits; the server sends it in full and its blocks show, with no error logged.
		var from = LoggedCount;
		var read = new HashSet<string>();
		foreach (var key in new[] { "b1", "b2", "m1", "b1" })
		{
			items.Single(i => i.Mail.Key == key).Click();
			var dialog = RunUntilShown<ReportMailDialog>();
			if (read.Add(key))
			{
				Assert.Empty(dialog.GetChilds<ReportMailShortInfo>(true));
				var marked = RunUntil(() => Requests("act.mlr").Where(r => (string)r["kks"][0] == key).ToList(), l => l.Count == 1);
				// It is marked read in its own group, the reports'.
				Assert.Equal((int)MailGroup.Reports, (int)marked[0]["grp"]);
				RunUntilAnswered();
				Server.Send(@"{""e"":""mal.opn"",""mls"":[" + (key == "m1" ? MonsterReport(key, 1700000200) : BattleReport(key, 1700000000, key == "b1" ? BattleMailType.Attacker : BattleMailType.Spy)) + "]}");
			}
			// A report read before shows at once.
			RunUntil(() => dialog.GetChilds<ReportMailShortInfo>(true).Count, n => n == 1);
			if (key == "b1")
			{
				var blocks = dialog.GetChilds<ReportMailUserUnitsBlock>(true);
				Assert.Equal(2, blocks.Count);
				// The defender's losses show the defender's archers; a cell's tap opens the unit with
				// those left, 30 less 10 lost.
				blocks[1].GetChilds<ReportMailUserUnitsItem>(true)[0].Click();
				var unit = RunUntil(() => PanelManager.Instance.ActivePanel as UnitPanel, p => p != null);
				Assert.Equal(UnitId.Archer, unit.unitId);
				Assert.Equal(20, unit.Data.Get<int>("count"));
				PanelManager.Back();
				RunUntil(() => PanelManager.Instance.ActivePanel, p => p.GetChilds<ReportMailDialog>(true).Count == 1);
			}
			if (key == "b2")
				Assert.Single(dialog.GetChilds<ReportMailSpyUnitsInfoBlock>(true));
			if (key == "m1")
			{
				Assert.Single(dialog.GetChilds<ReportHeroMonsterAttack>(true));
				Assert.Equal("Troll", Assert.Single(dialog.GetChilds<ReportMonsterInfoBlock>(true)).MonsterName);
				Assert.Equal(new[] { "x2", "+50" }, Assert.Single(dialog.GetChilds<ReportMailMonsterPresents>(true)).GetChilds<ReportPresentItem>(true).Select(p => p.Count));
				Assert.Single(dialog.GetChilds<ReportMailDetailsInformation>(true));
				// The hero's march speed bonus is a percentage and shows with its "%".
				Assert.Equal("+12.5%", Assert.Single(dialog.GetChilds<ReportMonsterBonusItem>(true)).Value);
			}
			PanelManager.Back();
		}
		var errors = Logged((type, text) => type != UnityEngine.LogType.Log && type != UnityEngine.LogType.Warning, from);
		Assert.True(errors.Count == 0, string.Join("\n", errors));
	}

	[Fact]
	public void AddTwoContactsAndDeleteOne()
	{
		// A player's card's add-contact button, for two players, each with a comment.
		foreach (var user in new[] { User(42, "Bjorn"), User(43, "Freya") })
		{
			PanelManager.OpenAddUserContactDialog(user);
			var comment = RunUntilShown<AddContactUserCommentControl>();
			comment.CommentText = "ally of " + user.Name;
			comment.SaveClick();
			RunUntil(() => PanelManager.Instance.ActivePanel, p => !(p is AddContactDialog));
		}

		var added = RunUntil(() => Requests("act.cna"), l => l.Count == 2);
		Assert.Equal(new[] { 42, 43 }, added.Select(r => (int)r["uid"]));
		Assert.Equal("ally of Freya", (string)added[1]["d"]);
		RunUntilAnswered();
		Server.Send(@"{""e"":""cnt.add"",""cnt"":[{""uid"":42,""n"":""Bjorn"",""d"":""ally of Bjorn""},{""uid"":43,""n"":""Freya"",""d"":""ally of Freya""}]}");
		RunUntil(() => CoreBase.Game.User.Contacts.Count, n => n == 2);

		// The mail panel's contacts tab lists them; check one and delete it.
		Ngui.gui.BottomPanel.MailBtnClicked();
		var tabs = RunUntilShown<TabControl>();
		tabs.SetSelectedIndex(2, true);
		var contacts = RunUntilShown<ContactsContent>();
		var items = RunUntil(() => contacts.GetChilds<ContactsItem>(true), l => l.Count == 2);
		items.Single(i => i.UserId == 43).CheckClick();
		contacts.GetChilds<ContactsBottomControl>(true).Single().UnblockClick();
		RunUntilShown<AlertContentElements>().YesClick();

		Assert.Equal(new[] { 43 }, RunUntilRequest("act.cnd")["ckk"].AsArray().Select(k => (int)k));
		RunUntilAnswered();
		Server.Send(@"{""e"":""cnt.del"",""cnt"":[{""uid"":43}]}");
		var left = RunUntil(() => RunUntilShown<ContactsContent>().GetChilds<ContactsItem>(true), l => l.Count == 1);
		Assert.Equal(42, left[0].UserId);
	}

	[Fact]
	public void BlockTwoPlayersAndUnblockOne()
	{
		// The main menu's blacklist, then a player's card's block button for two players.
		PanelManager.OpenBlackList();
		RunUntil(() => PanelManager.Instance.ActivePanel, p => p is BlackListPanel);
		foreach (var user in new[] { User(42, "Bjorn"), User(43, "Freya") })
		{
			PanelManager.OpenAddBlacklistUserDialog(user);
			var comment = RunUntilShown<AddBlacklistUserCommentControl>();
			comment.CommentText = "spams";
			comment.SaveClick();
			RunUntil(() => PanelManager.Instance.ActivePanel, p => p is BlackListPanel);
		}

		var added = RunUntil(() => Requests("act.bla"), l => l.Count == 2);
		Assert.Equal(new[] { 42, 43 }, added.Select(r => (int)r["uid"]));
		RunUntilAnswered();
		Server.Send(@"{""e"":""blk.add"",""blk"":[{""uid"":42,""n"":""Bjorn"",""d"":""spams""},{""uid"":43,""n"":""Freya"",""d"":""spams""}]}");
		var panel = (BlackListPanel)PanelManager.Instance.ActivePanel;
		var items = RunUntil(() => panel.GetChilds<BlackListItemControl>(true), l => l.Count == 2);

		// A blocked player's chat line is dropped; another player's is kept.
		Server.Send("[" + ChatLine(ChatRoomType.Public, 42, "Bjorn", "buy gold") + "," + ChatLine(ChatRoomType.Public, 44, "Leif", "hail") + "]");
		var kept = RunUntil(() => CoreBase.Game.ChatManager.GetMessages(ChatRoomType.Public), l => l.Count > 0);
		Assert.Equal(new[] { 44 }, kept.Select(m => m.UserId));

		items.Single(i => i.UserId == 42).CheckClick();
		panel.GetChilds<BlackListBottomControl>(true).Single().UnblockClick();
		RunUntilShown<AlertContentElements>().YesClick();

		Assert.Equal(new[] { 42 }, RunUntilRequest("act.bld")["ckk"].AsArray().Select(k => (int)k));
		RunUntilAnswered();
		Server.Send(@"{""e"":""blk.del"",""blk"":[{""uid"":42}]}");
		var left = RunUntil(() => panel.GetChilds<BlackListItemControl>(true), l => l.Count == 1);
		Assert.Equal(43, left[0].UserId);
	}

	[Fact]
	public void ChatInTheKingdomEnemyKingdomAndAllianceRooms()
	{
		// The city stands in an enemy kingdom for the battle, so the chat has that room too.
		Server.Send(@"{""e"":""cty.phn"",""x"":5,""y"":6,""kid"":2}");
		RunUntil(() => CoreBase.Game.User.CurrentCity.CityPhantom, p => p != null);
		// The chat mini panel's tap.
		var mini = UnityEngine.Object.FindObjectOfType<ChatMiniPanel>();
		RunUntil(() => mini.EnemyKingdomMessage1Label, l => l != null);
		mini.OpenChatClicked();
		var tabs = RunUntilShown<ScrollableTabControl>();
		var kingdom = RunUntilShown<CommonChatTab>();

		var input = kingdom.FindChild<ChatInputFieldControl>();
		input.CurrentText = "  Skål!  ";
		input.SendClicked();
		Assert.Equal(string.Empty, input.CurrentText);
		input.CurrentText = "   ";
		input.SendClicked();
		tabs.SetSelectedIndex(1, true);
		var enemy = RunUntilShown<EnemyKingdomChatTab>();
		enemy.FindChild<ChatInputFieldControl>().CurrentText = "We come";
		enemy.FindChild<ChatInputFieldControl>().SendClicked();

		var sent = RunUntil(() => Requests("usr.cht"), l => l.Count == 2);
		Assert.Equal(new[] { (int)ChatRoomType.Common, (int)ChatRoomType.Enemy }, sent.Select(r => (int)r["rid"]));
		Assert.Equal(new[] { "Skål!", "We come" }, sent.Select(r => (string)r["m"]));
		// Without an alliance its tab holds the warning and no field to write in.
		tabs.SetSelectedIndex(2, true);
		var alliance = RunUntilShown<AllianceChatTab>();
		Assert.Null(alliance.FindChild<ChatInputFieldControl>());
		// Once the user is in one, the tab's field writes in the alliance room.
		Server.Send(@"{""e"":""aln.add"",""aln"":{""aid"":7,""n"":""Iron Ravens"",""t"":""RVN"",""mc"":1,""mm"":50,""rid"":1,""ldr"":" + UserJson(CoreBase.Game.User.Id, "Astrid") + "}}");
		var field = RunUntil(() => alliance.FindChild<ChatInputFieldControl>(), f => f != null);
		field.CurrentText = "For the clan";
		field.SendClicked();
		Assert.Equal((int)ChatRoomType.Alliance, (int)RunUntil(() => Requests("usr.cht"), l => l.Count == 3)[2]["rid"]);

		// Each room's incoming line shows in its own tab only.
		Server.Send("[" + ChatLine(ChatRoomType.Public, 44, "Leif", "hail") + "," + ChatLine(ChatRoomType.Kingdom, 45, "Ragnar", "come then") + "]");
		Assert.Equal("come then", RunUntil(() => enemy.GetChilds<BaseMessage>(true), l => l.Count == 1)[0].Message.Trim());
		Assert.Equal("hail", kingdom.GetChilds<BaseMessage>(true).Single().Message.Trim());
		// The mini panel's kingdom and enemy-kingdom rows show their rooms' last lines.
		RunUntil(() => mini.CommonMessage1Label.text, t => t.Contains("hail"));
		Assert.Contains("come then", mini.EnemyKingdomMessage1Label.text);
	}

	[Fact]
	public void BrowseAndRefreshTheBanksOffers()
	{
		// Beside the login's plain gold offer, 11.
		Server.Send(Offers("bnk.add", Offer(12, (int)ProposalType.BigPack, "pack_1"), Offer(13, (int)ProposalType.Cash, "cash_1")));
		RunUntil(() => CoreBase.Game.User.Proposals.Count, n => n == 3);

		// The upper panel's bank button.
		Ngui.gui.UpPanel.BankBtnClick();

		var content = RunUntilShown<BankPanelSwiped.BankPanelContent>();
		// The carousel shows cash offers first and the plain gold last.
		Assert.Equal(new[] { 13, 12, 11 }, content.GetChilds<BankPanelSwiped.BankOffer>(true).Select(o => o.ProposalData.ProposalId));
		// The chosen offer's gold and resources show under it.
		Assert.Equal(2, content.GetChilds<BankPanelSwiped.BankOfferItemsBlock>(true).Single().GetChilds<BankPanelSwiped.BankBonusItem>(true).Count);
		// A drag to the right moves the carousel's offers with the finger.
		var swipe = content.GetChilds<SwipeListBox>(true).Single().ListBox;
		var first = content.GetChilds<BankPanelSwiped.BankOffer>(true)[0].UIWidget.transform;
		var x = first.localPosition.x;
		var visible = new System.Collections.Generic.Dictionary<int, bool>();
		Parameter2Handler<int, bool> seen = (i, v) => visible[i] = v;
		swipe.ItemVisible += seen;
		swipe.OnPress(true);
		swipe.OnDrag(new UnityEngine.Vector2(30, 0));
		RunUntil(() => first.localPosition.x != x, "the offers moved");
		Assert.True(first.localPosition.x > x);
		// The first offer, still on screen as the copy that follows the last one, is told visible.
		swipe.ItemVisible -= seen;
		Assert.True(visible[0]);
		swipe.OnPress(false);
		// The last dot of the indicator: the login's offer, at its product's price.
		content.GetChilds<BankIndicatorItem>(true)[2].Click();
		var price = content.GetChilds<BankPanelSwiped.BankOfferPriceBlock>(true).Single();
		RunUntil(() => price.PriceValue == "4.99USD", "the login's offer's price shown");

		content.GetChilds<BankPanelSwiped.BankPanelRefreshOffersControl>(true).Single().RefreshBtnClick();

		RunUntilRequest("act.rfp");
		RunUntilAnswered();
		// The server's new offers take the old ones' place.
		Server.Send(Offers("bnk.upd", Offer(21, (int)ProposalType.Discount, "disc_1"), Offer(22, (int)ProposalType.Supplemental, "sup_1")));
		var shown = RunUntil(() => RunUntilShown<BankPanelSwiped.BankPanelContent>().GetChilds<BankPanelSwiped.BankOffer>(true).Select(o => o.ProposalData.ProposalId).ToList(), l => l.Count == 2);
		Assert.Equal(new[] { 21, 22 }, shown);
	}

	[Fact]
	public void ABankPurchaseStaysUnpaid()
	{
		// The login's offer, 11, at its product's price.
		Ngui.gui.UpPanel.BankBtnClick();
		var price = RunUntilShown<BankPanelSwiped.BankOfferPriceBlock>();
		Assert.Equal("4.99USD", price.PriceValue);
		var gold = CoreBase.Game.User.Money;

		price.BuyBtnClick();

		// The billing stand-in answers unpaid: the waiting screen goes, the bank window's
		// statistics report the chosen offer, and no purchase is confirmed or granted.
		RunUntil(() => InAppBilling.instance.IsProcessing, p => !p);
		var sent = RunUntilRequest("bit.dst2");
		Assert.Equal(new[] { "11", "4.99", "USD" }, new[] { (string)sent["oid"], (string)sent["p"], (string)sent["c"] });
		RunUntilAnswered();
		Assert.False(Ngui.gui.Waiting.Visible);
		Assert.Equal(gold, CoreBase.Game.User.Money);
		Assert.Empty(Requests("act.gpp2"));
	}

	[Fact]
	public void TakeAFreeOffer()
	{
		Server.Send(Offers("bnk.add", Offer(31, (int)ProposalType.Cash, "free_1")));
		RunUntil(() => CoreBase.Game.User.Proposals.Count, n => n == 2);
		Ngui.gui.UpPanel.BankBtnClick();
		var price = RunUntilShown<BankPanelSwiped.BankOfferPriceBlock>();

		price.GetClick();

		Assert.Equal(31, (int)RunUntilRequest("act.fpp")["pig"]);
		RunUntilAnswered();
	}

	[Fact]
	public void BrowseCompetitionsAndOpenOnesInfoAndRatings()
	{
		Server.Send(@"{""e"":""evn.add"",""evn"":[" + Competition(5, CompetitionsType.Alliances, "Builders") + "," + Competition(6, CompetitionsType.Users, "Hunters") + "]}");
		RunUntil(() => CoreBase.Game.User.Competitions.Count, n => n == 2);

		// The left panel's competitions button lists both; a row's tap opens its info.
		Ngui.gui.LeftPanel.OpenEventsPanel();
		var rows = RunUntil(() => RunUntilShown<Scroll>().GetChilds<CompetitionListItem>(true), l => l.Count == 2);
		Assert.Contains(Language.DailyCompetitions_Dialog.Personal, rows.Single(r => r.Name == "Hunters").Caption);
		rows.Single(r => r.Name == "Hunters").Click();

		Assert.Equal(6, (int)RunUntilRequest("act.evo2")["eid"]);
		RunUntilAnswered();
		var panel = RunUntil(() => PanelManager.Instance.ActivePanel as CompetitionInfoPanel, p => p != null);
		Server.Send(@"{""e"":""evn.opn"",""evn"":" + Competition(6, CompetitionsType.Users, "Hunters") + "}");
		RunUntil(() => CoreBase.Game.User.CompetitionOpened, c => c != null);

		// The ratings tab shows the competition's league and asks for its rating.
		panel.FindChild<TabControl>().SetSelectedIndex(1, true);

		var rating = RunUntilRequest("act.evr2");
		Assert.Equal(6, (int)rating["eid"]);
		RunUntilAnswered();
		// The players ranked in it, as the server sends them back, are its rows.
		Server.Send(string.Format(@"{{""e"":""evn.trn"",""rtn"":{{""eid"":6,""tot"":2,""mmb"":[{{""usr"":{0},""p"":80,""pl"":2}},{{""usr"":{1},""p"":95,""pl"":1}}]}}}}", UserJson(42, "Bjorn"), UserJson(43, "Freya")));
		var ranked = RunUntil(() => panel.GetChilds<CompetitionRatingItemsList>(true), l => l.Count == 2);
		Assert.Equal(new[] { "Freya", "Bjorn" }, ranked.Select(r => r.Nickname));
	}

	[Fact]
	public void TakeTheKingdomsBattlesPresentsSeeTheClansmenAndWriteToTheChieftains()
	{
		// The user's city in kingdom 7 (as the login gave it), the user's alliance, and the battle of
		// kingdom 7 against 8.
		var kingdom = CoreBase.Game.User.CurrentCity.KingdomId;
		Server.Send(@"{""e"":""aln.add"",""aln"":{""aid"":7,""n"":""Iron Ravens"",""t"":""RVN"",""mc"":1,""mm"":50,""rid"":1,""ldr"":" + UserJson(CoreBase.Game.User.Id, "Astrid") + "}}");
		RunUntil(() => CoreBase.Game.User.Alliance, a => a != null);
		var battle = string.Format(@"{{""eid"":9,""ik"":true,""ctp"":{0},""cst"":{1},""ft"":1700000000,""et"":4000000000,""ip"":{{""kid1"":{2},""kid2"":8}},""prs"":[{{""pid"":2,""iid"":1,""v"":2}},{{""pid"":2,""iid"":2,""v"":3}}],""cap"":[{{""l"":""en"",""t"":""Kingdoms""}}]}}",
			(int)CompetitionsType.KingdomsBattle, (int)CompetitionStatus.Started, kingdom);
		Server.Send(@"{""e"":""evn.add"",""evn"":[" + battle + "]}");
		RunUntil(() => CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember, m => m);

		// The left panel's kingdoms battle button; its info tab offers the battle's presents.
		Ngui.gui.LeftPanel.OpenKingdomsBattle();
		Assert.Equal(9, (int)RunUntilRequest("act.evo2")["eid"]);
		RunUntilAnswered();
		Server.Send(@"{""e"":""evn.opn"",""evn"":" + battle + "}");
		RunUntilShown<KingdomsCompetitionBonusItemsBlock>().TakeBtnClick();

		Assert.Equal(9, (int)RunUntilRequest("act.csp")["eid"]);
		RunUntilAnswered();
		// Opened again with a single present, the block builds with its take button, which takes it.
		PanelManager.Back();
		Ngui.gui.LeftPanel.OpenKingdomsBattle();
		RunUntilRequest("act.evo2", 2);
		RunUntilAnswered();
		Server.Send(@"{""e"":""evn.opn"",""evn"":" + battle.Replace(@",{""pid"":2,""iid"":2,""v"":3}", "") + "}");
		var one = RunUntilShown<KingdomsCompetitionBonusItemsBlock>();
		Assert.Equal(Language.Common.Take, one.TakeBtnClickText);
		one.TakeBtnClick();
		Assert.Equal(9, (int)RunUntilRequest("act.csp", 2)["eid"]);
		RunUntilAnswered();

		// The clansmen tab asks for the alliance members' points.
		var panel = (CompetitionInfoPanel)PanelManager.Instance.ActivePanel;
		var tabs = panel.FindChild<TabControl>();
		Assert.Equal(4, tabs.TabsCount);
		// The clans tab asks for the battle's clans (the alliance rating) and lists those sent back.
		tabs.SetSelectedIndex(2, true);
		Assert.Equal(1, (int)RunUntilRequest("act.evr2")["ar"]);
		RunUntilAnswered();
		Server.Send(@"{""e"":""evn.trn"",""rtn"":{""eid"":9,""tot"":2,""aln"":[{""aln"":{""aid"":7,""n"":""Iron Ravens"",""t"":""RVN""},""p"":40,""pl"":1},{""aln"":{""aid"":8,""n"":""Sea Wolves"",""t"":""SWF""},""p"":30,""pl"":2}]}}");
		var clans = RunUntil(() => panel.GetChilds<CompetitionRatingItemsList>(true), l => l.Count == 2);
		Assert.Equal(new[] { "1", "2" }, clans.Select(c => c.PlaceValue));
		Assert.Equal(new[] { "[RVN] Iron Ravens", "[SWF] Sea Wolves" }, clans.Select(c => c.Nickname));
		tabs.SetSelectedIndex(3, true);

		Assert.Equal(9, (int)RunUntilRequest("act.cmm")["eid"]);
		RunUntilAnswered();

		// The leader writes in the battle's chieftains' room of the chat.
		UnityEngine.Object.FindObjectOfType<ChatMiniPanel>().OpenChatClicked();
		RunUntilShown<ScrollableTabControl>().SetSelectedIndex(2, true);
		var field = RunUntil(() => RunUntilShown<CompetitionChatTab>().FindChild<ChatInputFieldControl>(), f => f != null);
		field.CurrentText = "Hold the bridge";
		field.SendClicked();
		Assert.Equal((int)ChatRoomType.Competition, (int)RunUntilRequest("usr.cht")["rid"]);
	}

	[Fact]
	public void ReadTheLeaderboards()
	{
		// The bottom panel's leaderboard button: the players' tab asks for its first page.
		Ngui.gui.BottomPanel.LeaderboardBtnClicked();

		var top = RunUntilRequest("act.rtn");
		Assert.Equal(0, (int)top["f"]);
		Assert.Equal(RatingsPanel.REQUEST_COUNT, (int)top["c"]);
		RunUntilAnswered();
		var panel = (RatingsPanel)PanelManager.Instance.ActivePanel;
		Server.Send(string.Format(@"{{""e"":""rtn.rnt"",""rid"":{0},""pid"":{1},""f"":0,""c"":2,""t"":2,""rtn"":[{{""usr"":{2},""r"":900,""pl"":""1""}},{{""usr"":{3},""r"":800,""pl"":""2""}}]}}", (int)top["rid"], (int)top["pid"], UserJson(42, "Bjorn"), UserJson(43, "Freya")));
		RunUntil(() => panel.GetChilds<Gui.Rating.LeaderboardRatingListItem>(true).Count, n => n == 2);

		// The "mine" tab asks for the player's own places.
		panel.FindChild<TabControl>().SetSelectedIndex(2, true);

		var mine = RunUntilRequest("act.rus");
		RunUntilAnswered();
		Server.Send(string.Format(@"{{""e"":""rtn.usr"",""pid"":{0},""rtu"":[{{""rid"":{1},""r"":345,""pl"":""7""}},{{""rid"":{2},""r"":12,""pl"":""3""}}]}}", (int)mine["pid"], (int)RatingType.Cities, (int)RatingType.Conquest));
		var places = RunUntil(() => panel.GetChilds<Gui.Rating.MyRatingContent>(true).Single().GetChilds<Gui.Rating.LeaderboardRatingListItem>(true).Select(i => i.PlaceValue).ToList(), l => l.Contains("7"));
		Assert.Contains("3", places);
	}

	/// <summary>Runs frames until a control of type T stands in the open screen, and returns it.</summary>
	private static T RunUntilShown<T>() where T : DynamicControl
	{
		return RunUntil(() => PanelManager.Instance.ActivePanel == null ? null : PanelManager.Instance.ActivePanel.GetChilds<T>(true).FirstOrDefault(), c => c != null);
	}

	/// <summary>Runs frames until done holds for what read gives, and returns that.</summary>
	private static T RunUntil<T>(Func<T> read, Func<T, bool> done)
	{
		var value = default(T);
		RunUntil(() => done(value = read()), "not reached");
		return value;
	}

	private static Data.UserData User(int id, string name)
	{
		return new Data.UserData(SimpleJson.JSON.Parse(UserJson(id, name)));
	}

	/// <summary>A player as the server describes one: name, city and (no) alliance.</summary>
	private static string UserJson(int id, string name)
	{
		return string.Format(@"{{""uid"":{0},""fn"":""{1}"",""lcn"":{{""x"":10,""y"":{0},""kid"":1}},""aln"":{{""aid"":0,""t"":"""",""n"":""""}}}}", id, name);
	}

	private static string ChatLine(ChatRoomType room, int userId, string name, string text)
	{
		return string.Format(@"{{""e"":""usr.cht"",""rid"":{0},""uid"":{1},""fn"":""{2}"",""m"":""{3}"",""t"":1700000000}}", (int)room, userId, name, text);
	}

	private static string Competition(int id, CompetitionsType type, string caption)
	{
		return string.Format(@"{{""eid"":{0},""ctp"":{2},""cst"":{3},""lgt"":1,""pts"":120,""tot"":2,""ft"":1700000000,""et"":4000000000,""cap"":[{{""l"":""en"",""t"":""{1}""}}]}}", id, caption, (int)type, (int)CompetitionStatus.Started);
	}

	private static string SystemMail(string key, long date, SystemMailType type, string body)
	{
		return string.Format(@"{{""mkk"":""{0}"",""gid"":{1},""tid"":{2},""ur"":true,""dt"":{3},""sys"":{{""stp"":{4},{5}}}}}", key, (int)MailGroup.System, (int)MailType.System, date, (int)type, body);
	}

	private static string BattleReport(string key, long date, BattleMailType type)
	{
		var party = @"{{""usr"":{0},""her"":{{""nm"":""Hero"",""lvl"":3,""skl"":[],""arm"":[],""set"":[]}},""unt"":[{1}],""bns"":[],""prs"":[]}}";
		return string.Format(@"{{""mkk"":""{0}"",""gid"":{1},""tid"":{2},""ur"":true,""dt"":{3},""usr"":{6},""btl"":{{""tid"":{4},""res"":{5},""atk"":{7},""def"":{8},""rss"":{{}}}}}}",
			key, (int)MailGroup.Reports, (int)MailType.Battle, date, (int)type, (int)BattleResultType.Win, UserJson(43, "Freya"), string.Format(party, UserJson(1, "Astrid"), @"{""uid"":1,""tot"":50,""lst"":5,""srv"":45},{""uid"":2,""tot"":20,""lst"":2,""srv"":18}"), string.Format(party, UserJson(43, "Freya"), @"{""uid"":2,""tot"":30,""lst"":10,""srv"":20}"));
	}

	// The bottom panel's mail button opens the private tab; the server counts the dialogs, the
	// list asks for them and the server sends them.
	private PrivateMailList OpenPrivateMail(params string[] dialogs)
	{
		Ngui.gui.BottomPanel.MailBtnClicked();
		var list = RunUntilShown<PrivateMailList>();
		Server.Send(@"{""e"":""mlc.upd"",""cnt"":[{""gid"":4,""c"":" + dialogs.Length + @",""ur"":" + dialogs.Length + "}]}");
		RunUntilRequest("act.mll");
		RunUntilAnswered();
		Server.Send(Dialogs(dialogs));
		return list;
	}

	private static string MonsterReport(string key, long date)
	{
		return string.Format(@"{{""mkk"":""{0}"",""gid"":{1},""tid"":{2},""ur"":true,""dt"":{3},""usr"":{4},""mns"":{{""dmg"":40,""mh"":100,""mns"":{{""mid"":1,""lv"":2,""mh"":100,""nam"":[{{""l"":""en"",""t"":""Troll""}}]}},""atk"":{{""usr"":{4},""her"":{{""nm"":""Hero"",""lvl"":3,""skl"":[{{""k"":1,""v"":1}}],""arm"":[],""set"":[]}},""bns"":[{{""bid"":{7},""v"":12.5}}]}},""hsp"":80,""usp"":20,""msp"":100,""th"":5,""ch"":2,""prs"":[{{""pid"":{5},""iid"":58,""v"":2}},{{""pid"":{6},""v"":50}}]}}}}",
			key, (int)MailGroup.Reports, (int)MailType.Monster, date, UserJson(1, "Astrid"), (int)PresentType.Item, (int)PresentType.Gold, (int)BonusType.HeroSpeedBoost);
	}

	private static string Offers(string e, params string[] offers)
	{
		return @"{""e"":""" + e + @""",""bnk"":[" + string.Join(",", offers) + "]}";
	}

	private static string Offer(int id, int type, string product)
	{
		return string.Format(@"{{""ppi"":{0},""tid"":{1},""pid"":""{2}"",""m"":500,""ds"":1700000000,""de"":4000000000,""prs"":[{{""pid"":1,""v"":500}},{{""pid"":3,""rid"":1,""v"":1000}}]}}", id, type, product);
	}

	private static string Dialogs(params string[] dialogs)
	{
		return @"{""e"":""dlg.add"",""mls"":[" + string.Join(",", dialogs) + "]}";
	}

	private static string Dialog(string key, int userId, string name, long date, int messages)
	{
		return string.Format(@"{{""mkk"":""{0}"",""gid"":4,""ur"":true,""dt"":{3},""usr"":{{""uid"":{1},""fn"":""{2}""}},""msg"":{{""dir"":1,""m"":""Hail"",""dt"":{3}}},""mc"":{4}}}", key, userId, name, date, messages);
	}
}
