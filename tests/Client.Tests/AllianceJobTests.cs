using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Xunit;

/// <summary>
/// The alliance's jobs, each from the alliance screen opened as the bottom panel's button opens
/// it, through the taps' own handlers; what the server would send, the test has its stand-in send.
/// </summary>
public class AllianceJobTests : JobTest
{
	[Fact]
	public void SearchAnAllianceViewItAskToJoinAndWithdraw()
	{
		var panel = OpenAlliancePanel();
		// A player outside an alliance: create, search, requests. The search tab first loads the
		// user's requests (act.rta), then the list.
		var list = SelectTab<AlliancesListControl>(panel, 1);
		RunUntilRequest("act.rta");
		Server.Send(@"{""e"":""rqu.add"",""lst"":true,""req"":[]}");
		RunUntilRequest("act.all");
		var search = Find<AllianceSearchControl>(list);
		// Typing in the box and clearing it lists all alliances again.
		var box = search.Instance.GetComponentInChildren<UIInputEx>();
		box.value = "Rav";
		box.value = string.Empty;
		RunUntilRequest("act.all", 2);

		search.AllyName = string.Empty;
		search.SearchClick();
		Frames();
		Assert.IsType<AlertDialog>(PanelManager.Instance.ActivePanel);
		Find<AlertContentElements>(PanelManager.Instance.ActivePanel).NoClick();
		Frames();
		Assert.Same(panel, PanelManager.Instance.ActivePanel);
		Assert.Equal(0, Count("act.als"));

		search.AllyName = "Raven";
		search.SearchClick();
		Assert.Equal("raven", (string)RunUntilRequest("act.als")["m"]);
		Server.Send(@"{""e"":""aln.lst"",""cnt"":2,""aln"":[{""aid"":7,""n"":""Iron Ravens"",""t"":""RVN"",""pwr"":500,""mc"":12,""mm"":50,""sid"":1," + Leader + @"},
			{""aid"":8,""n"":""Raven Shore"",""t"":""RSH"",""pwr"":900,""mc"":3,""mm"":50," + Leader + "}]}");
		RunUntil(() => FindAll<AllianceSearchItemControlContainer>(list).Count == 2);
		// The scroll builds a row's content as it comes into view.
		var containers = FindAll<AllianceSearchItemControlContainer>(list);
		containers.ForEach(c => c.Enable());
		var rows = FindAll<AllianceSearchItemControl>(list);
		Assert.Equal(new[] { "[RSH] Raven Shore", "[RVN] Iron Ravens" }, rows.Select(r => r.Name));

		// A row's info asks for the alliance and opens it.
		var row = rows[1];
		row.InfoBtnClick();
		Assert.Equal(7, (int)RunUntilRequest("act.ain")["aid"]);
		Server.Send(@"{""e"":""aln.inf"",""aln"":{""aid"":7,""n"":""Iron Ravens"",""t"":""RVN"",""mc"":12,""mm"":50,""sid"":1," + Leader + "}}");
		RunUntil(() => PanelManager.Instance.ActivePanel is EnemyAlliancePanel);
		Assert.IsType<EnemyAlliancePanel>(PanelManager.Instance.ActivePanel);
		Assert.Equal(7, PanelManager.Instance.ActivePanel.Data.Get<int>("allianceId"));
		PanelManager.Back();
		Frames();

		// Ask to join; a second tap sends nothing.
		Assert.True(row.SendRequestIsEnabled);
		row.SendMemberRequestClick();
		Assert.False(row.SendRequestIsEnabled);
		row.SendMemberRequestClick();
		Assert.Equal(7, (int)RunUntilRequest("act.asr")["aid"]);
		Frames();
		Assert.Equal(1, Count("act.asr"));
		// Scrolled out of view as the server lists the request sent, the row comes back with it.
		containers.ForEach(c => c.Disable());
		var listed = false;
		CoreBase.Server.Alliance.Requests += (type, requests) => listed = true;
		Server.Send(@"{""e"":""ral.upd"",""req"":[{""tid"":" + (int)MessageType.ALLIANCE_REQUEST_WAS_SENT + @",""ids"":[7]}]}");
		RunUntil(() => listed, "the requests listed");
		containers.ForEach(c => c.Enable());
		Assert.False(FindAll<AllianceSearchItemControl>(list).Single(r => r.Name == "[RVN] Iron Ravens").SendRequestIsEnabled);

		// The requests tab's outbox lists the request; its cancel asks, and yes withdraws it.
		var outbox = SelectTab<AllianceUserRequestsControl>(SelectTab<RequestsTabControl>(panel, 2), 1);
		Server.Send(@"{""e"":""rqu.add"",""lst"":true,""req"":[{""mkk"":""r7"",""tid"":" + (int)MessageType.Outgoing
			+ @",""dt"":1700000000,""usr"":{""uid"":" + CoreBase.Game.User.Id + @"},""aln"":{""aid"":7,""n"":""Iron Ravens"",""t"":""RVN""," + Leader + "}}]}");
		RunUntil(() => Find<AllianceRequestItemControl>(outbox) != null);
		var sent = Find<AllianceRequestItemControl>(outbox);
		Assert.False(sent.IsIncoming);
		sent.CancelIncomingButtonClick();
		Frames();
		Assert.IsType<AllianceCancelRequestByUserDialog>(PanelManager.Instance.ActivePanel);
		Find<AlertContentElements>(PanelManager.Instance.ActivePanel).YesClick();
		Assert.Equal("r7", (string)RunUntilRequest("act.ran")["mkk"]);
		Assert.Equal(0, Count("act.arn"));
	}

	[Fact]
	public void CreateAnAlliance()
	{
		// The account's 1000 gold covers the clan's cost (commons 6).
		Assert.True(CoreBase.Game.User.Money >= CoreBase.Game.Dictionary.Commons[CommonConstants.AllianceCost].Value);
		var tab = Assert.IsType<CreateAllianceTabControl>(Find<TabControl>(OpenAlliancePanel()).GetTab(0));
		var menu = Find<CreateAllianceMenuControl>(tab);
		var confirm = Find<CreateAllianceConfirmBlock>(tab);
		menu.RandomCrest();

		// A blank name, then a too-short tag, are refused with their alerts and send nothing.
		menu.AllyName = "   ";
		menu.AllyTag = "RVN";
		confirm.CreateButtonClick();
		Assert.Equal(Language.Message.YouHaveToEnterFieldClanName, Find<AlertContentElements>(PanelManager.Instance.ActivePanel).Text);
		Find<AlertContentElements>(PanelManager.Instance.ActivePanel).NoClick();
		menu.AllyName = "Iron Ravens";
		menu.AllyTag = "RV";
		confirm.CreateButtonClick();
		Assert.Equal(Language.Message.YouHaveToEnterAtLeast3Symbols, Find<AlertContentElements>(PanelManager.Instance.ActivePanel).Text);
		Find<AlertContentElements>(PanelManager.Instance.ActivePanel).NoClick();
		Assert.Equal(0, Count("act.acn"));

		// The founding: the name's check, the tag's (the server holds no alliances: both free), then the alliance with the form's values.
		menu.AllyName = "  Iron   Ravens ";
		menu.AllyTag = "RVN";
		menu.AllyDesc = "North";
		confirm.CreateButtonClick();
		Assert.Equal("Iron Ravens", (string)RunUntilRequest("act.acn")["n"]);
		Assert.Equal("RVN", (string)RunUntilRequest("act.act")["t"]);
		var create = RunUntilRequest("act.acr");
		Assert.Equal("Iron Ravens", (string)create["n"]);
		Assert.Equal("RVN", (string)create["t"]);
		Assert.Equal("North", (string)create["d"]);
		// The crest the form drew (the form draws another a second after it opens).
		Assert.Matches(@"^\d+;\d+;\d+;0$", (string)create["g"]);
		Assert.Equal(LanguageInitializer.currentLang, (string)create["l"]);
	}

	[Fact]
	public void MyAllianceAndItsMembers()
	{
		var panel = OpenAlliancePanel();
		JoinAlliance(AllianceMemberRoleType.Member);
		Assert.Equal("Iron Ravens", panel.Caption);

		// The overview shows the alliance, its leader, its power and its members.
		var overview = Assert.IsType<MyAllianceTabControl>(Find<TabControl>(panel).GetTab(0));
		var info = Find<MyAllianceInfoBlockControl>(overview);
		Assert.Equal("[RVN] Iron Ravens", info.AllianceName);
		Assert.Equal("Bjorn", info.LeaderValue);
		Assert.Equal("2", info.MembersValue);

		// The member list: its leader first, and a tap on a member opens the member's menu.
		var members = FindAll<AllianceMemberInfoControl>(SelectTab<AllianceMembersTabControl>(panel, 1));
		Assert.Equal(new[] { "Bjorn", "Astrid" }, members.Select(m => m.Nickname));
		members[0].Click();
		Frames();
		var menu = Assert.IsType<AlliancePlayerMenuDialog>(PanelManager.Instance.ActivePanel);
		Assert.Equal(90, menu.Data.Get<Data.AllianceMemberData>("allianceMemberData").User.Id);
	}

	[Fact]
	public void HandleApplications()
	{
		var panel = OpenAlliancePanel();
		JoinAlliance(AllianceMemberRoleType.Leader);
		var management = SelectTab<AllianceManagementTabControl>(panel, 2);

		// The management tab's applications entry lists the two applications the server holds.
		FindAll<AllianceMenuBlockControl>(management).Single(b => b.Type == AlliancePanel.MenuListType.ENTRY_REQUESTS).Clicked();
		RunUntilRequest("act.rba");
		Server.Send(@"{""e"":""rqa.add"",""lst"":true,""req"":[" + Request("q1", MessageType.FriendshipRequest, 61, "Sigrid")
			+ "," + Request("q2", MessageType.FriendshipRequest, 62, "Ulf") + "]}");
		var applications = Assert.IsType<AllianceIncomingRequestsPanel>(PanelManager.Instance.ActivePanel);
		RunUntil(() => FindAll<AllianceRequestsControl>(applications).Count == 2);
		var rows = FindAll<AllianceRequestsControl>(applications);
		Assert.All(rows, r => Assert.True(r.IsIncoming));

		// Accept one; reject the other after the question.
		rows.Single(r => r.Name.Contains("Sigrid")).AcceptButtonClick();
		Assert.Equal("q1", (string)RunUntilRequest("act.arc")["mkk"]);
		RunUntilAnswered();
		rows.Single(r => r.Name.Contains("Ulf")).RejectRequestButtonClick();
		Frames();
		Find<AlertContentElements>(PanelManager.Instance.ActivePanel).YesClick();
		Assert.Equal("q2", (string)RunUntilRequest("act.ard")["mkk"]);
		RunUntilAnswered();
	}

	[Fact]
	public void AnswerAnInvitation()
	{
		// Outside an alliance, the requests tab's inbox lists the invitations the user received.
		var inbox = SelectTab<AllianceUserRequestsControl>(SelectTab<RequestsTabControl>(OpenAlliancePanel(), 2), 0);
		RunUntilRequest("act.rta");
		Server.Send(@"{""e"":""rqu.add"",""lst"":true,""req"":[" + Invitation("i7", 7, "Iron Ravens") + "," + Invitation("i8", 8, "Raven Shore") + "]}");
		RunUntil(() => FindAll<AllianceRequestItemControl>(inbox).Count == 2);
		var rows = FindAll<AllianceRequestItemControl>(inbox);

		// An invitation shows accept and decline, not the cancel of a request sent.
		Assert.All(rows, r => Assert.True(r.IsIncoming));
		rows[1].CancelBtnClick();
		Assert.Equal("i7", (string)RunUntilRequest("act.rbc")["mkk"]);
		RunUntilAnswered();
		rows[0].AcceptBtnClick();
		Assert.Equal("i8", (string)RunUntilRequest("act.rac")["mkk"]);
	}

	[Fact]
	public void InviteAPlayer()
	{
		var panel = OpenAlliancePanel();
		JoinAlliance(AllianceMemberRoleType.Leader);
		FindAll<AllianceMenuBlockControl>(SelectTab<AllianceManagementTabControl>(panel, 2)).Single(b => b.Type == AlliancePanel.MenuListType.ENTRY_REQUESTS).Clicked();
		Server.Send(@"{""e"":""rqa.add"",""lst"":true,""req"":[" + Request("q1", MessageType.FriendshipRequest, 61, "Sigrid") + "]}");
		var rows = new List<AllianceRequestsControl>();
		RunUntil(() => (rows = FindAll<AllianceRequestsControl>(PanelManager.Instance.ActivePanel)).Count == 1);

		// An applicant's info opens the player's statistics (act.stt, usr.stt, in a kingdom the
		// client knows), whose invite button asks and invites (act.aru).
		rows[0].ShowInfoClick();
		Assert.Equal(61, (int)RunUntilRequest("act.stt")["uid"]);
		Server.Send(@"{""e"":""usr.stt"",""rtn"":[],""stt"":[" + string.Join(",", System.Enum.GetValues<StatisticType>()
			.Select(t => @"{""sid"":" + (int)t + @",""c"":1}")) + @"],""usr"":" + User(61, "Sigrid") + "}");
		RunUntil(() => PanelManager.Instance.ActivePanel is EnemyPlayerPanel);
		var stats = Find<EnemyPlayerStatsControl>(PanelManager.Instance.ActivePanel);
		Server.Send(@"{""e"":""rqa.add"",""lst"":true,""req"":[]}");
		var invite = FindAll<CommonButton>(stats).Single(b => b.Text == Language.Common.InviteToClan);
		RunUntil(() => invite.Visible);
		invite.Click();
		Frames();
		Find<AlertContentElements>(PanelManager.Instance.ActivePanel).YesClick();
		Assert.Equal(61, (int)RunUntilRequest("act.aru")["uid"]);
	}

	[Fact]
	public void ManageMembers()
	{
		var panel = OpenAlliancePanel();
		JoinAlliance(AllianceMemberRoleType.Leader);
		Server.Send(@"{""e"":""mmb.add1"",""mmb"":[" + Member(62, "Sigrid", 5) + "]}");
		RunUntil(() => CoreBase.Game.User.AllianceMembers.List.Count == 3);
		var members = SelectTab<AllianceMembersTabControl>(panel, 1);

		// A member's menu, its rank entry, a rank's tile and the change: for two members.
		ChangeRank(members, "Bjorn", AllianceMemberRoleType.Elder);
		ChangeRank(members, "Sigrid", AllianceMemberRoleType.Member);
		var ranks = Requests("act.ars").Select(r => (int)r["uid"] + ":" + (int)r["rid"]);
		Assert.Equal(new[] { "90:3", "62:4" }, ranks);

		// Expel: the member's menu, its remove entry, yes.
		OpenMemberMenu(members, "Sigrid").RemoveButtonClick();
		Frames();
		Assert.IsType<AllianceExpelUserDialog>(PanelManager.Instance.ActivePanel);
		Find<AlertContentElements>(PanelManager.Instance.ActivePanel).YesClick();
		Assert.Equal(62, (int)RunUntilRequest("act.afa")["uid"]);
		RunUntilAnswered();

		// Leadership: the management tab's transfer entry, the member's row, the appointment.
		PanelManager.CloseAll();
		var management = SelectTab<AllianceManagementTabControl>(OpenAlliancePanel(), 2);
		FindAll<AllianceMenuBlockControl>(management).Single(b => b.Type == AlliancePanel.MenuListType.TRANSFER_LEADERSHIP).Clicked();
		Frames();
		var heirs = FindAll<AllianceGiveLeadershipMemberControl>(Assert.IsType<AllianceGiveLeadershipPanel>(PanelManager.Instance.ActivePanel));
		heirs.Single(h => h.MemberName == "Bjorn").SetAsLeaderButtonClick();
		Frames();
		Find<AllianceSetMemberAsLeaderDialogContent>(Assert.IsType<AllianceSetMemberAsLeaderDialog>(PanelManager.Instance.ActivePanel)).SetAsLeaderButtonClick();
		Assert.Equal(90, (int)RunUntilRequest("act.ald")["uid"]);
	}

	[Fact]
	public void EditTheAlliance()
	{
		var panel = OpenAlliancePanel();
		JoinAlliance(AllianceMemberRoleType.Leader);
		var management = SelectTab<AllianceManagementTabControl>(panel, 2);

		// Name and tag: a blank name is refused; a new name and tag are bought and applied.
		var rename = OpenEntry<AllianceChangeNameDialog, AllianceChangeNameDialogContent>(management, AlliancePanel.MenuListType.CHANGE_NAME);
		Assert.Equal("Iron Ravens", rename.NameInputText);
		rename.NameInputText = " ";
		rename.BuyAndApplyButtonClick();
		AssertRefused(Language.Message.YouHaveToEnterFieldClanName);
		rename.NameInputText = "Sea  Ravens";
		rename.TagInputText = "SEA";
		rename.BuyAndApplyButtonClick();
		var renamed = RunUntilRequest("act.ara");
		Assert.Equal("Sea Ravens", (string)renamed["n"]);
		Assert.Equal("SEA", (string)renamed["t"]);
		Assert.Equal(1, (int)renamed["m"]);
		RunUntilAnswered();

		// Description.
		var description = OpenEntry<AllianceChangeDescriptionDialog, AllianceChangeDescriptionDialogContent>(management, AlliancePanel.MenuListType.CHANGE_DESCRIPTION);
		description.MessageInput = "Raiders of the western sea";
		description.SendButtonClick();
		Assert.Equal("Raiders of the western sea", (string)RunUntilRequest("act.ads")["d"]);
		RunUntilAnswered();

		// Enlistment: saving the status unchanged is refused; the open alliance switched to closed is sent.
		var status = OpenEntry<AllianceStatusChangeDialog, AllianceStatusChangeDialogContent>(management, 11);
		status.SaveButtonClick();
		AssertRefused(Language.Message.YouHaventMadeAnyChanges);
		status.SwitchButtonClick(false);
		status.SaveButtonClick();
		Assert.Equal((int)AllianceStatusType.Closed, (int)RunUntilRequest("act.acs")["sid"]);
		RunUntilAnswered();

		// Crest: the editor's next icon, then save.
		var crest = OpenEntry<AllianceCrestEditDialog, AllianceCrestEditContent>(management, AlliancePanel.MenuListType.CHANGE_EMBLEM);
		crest.NextIconClick();
		var gerb = crest.Gerb;
		crest.SaveClick();
		Assert.Equal(gerb, (string)RunUntilRequest("act.agb")["g"]);
	}

	[Fact]
	public void LeaveTheAlliance()
	{
		var panel = OpenAlliancePanel();
		JoinAlliance(AllianceMemberRoleType.Member);

		// The overview's leave entry asks; yes leaves (act.alv), and the server's removal turns
		// the screen back to the one of a player outside an alliance.
		FindAll<AllianceMenuBlockControl>(Find<TabControl>(panel).GetTab(0)).Single(b => b.Type == AlliancePanel.MenuListType.LEAVE_ALLIANCE).Clicked();
		Frames();
		var question = Find<AlertContentElements>(PanelManager.Instance.ActivePanel);
		Assert.Equal(Language.Message.YouSureYouWantToQuitClan, question.Text);
		question.YesClick();
		RunUntilRequest("act.alv");
		RunUntilAnswered();
		Server.Send(@"{""e"":""aln.rmv""}");
		RunUntil(() => CoreBase.Game.User.Alliance == null);
		Assert.IsType<CreateAllianceTabControl>(Find<TabControl>(OpenAlliancePanel()).GetTab(0));
	}

	[Fact]
	public void DisbandTheAlliance()
	{
		var panel = OpenAlliancePanel();
		JoinAlliance(AllianceMemberRoleType.Leader);
		var leave = FindAll<AllianceMenuBlockControl>(Find<TabControl>(panel).GetTab(0)).Single(b => b.Type == AlliancePanel.MenuListType.LEAVE_ALLIANCE);

		// A leader with a member must hand the leadership over first: no keeps the alliance.
		leave.Clicked();
		Frames();
		var refusal = Find<AlertContentElements>(PanelManager.Instance.ActivePanel);
		Assert.Equal(Language.Message.YouCantQuitClanCauseYouAreItsLeaderToBeAbleToLeaveClanYouMustFirstDelegatePowerAnotherClanParticipantChooseNewClanLeader, refusal.Text);
		refusal.NoClick();
		Frames();

		// Alone, the leader leaves by disbanding, after two questions (act.arm).
		Server.Send(@"{""e"":""mmb.del"",""usr"":{""uid"":90}}");
		RunUntil(() => CoreBase.Game.User.AllianceMembersCount == 1);
		Frames();
		leave.Clicked();
		Frames();
		Find<AlertContentElements>(PanelManager.Instance.ActivePanel).YesClick();
		Frames();
		var last = Find<AlertContentElements>(PanelManager.Instance.ActivePanel);
		Assert.Equal(Language.Message.YouSureYouWantToDisbandClan, last.Text);
		last.YesClick();
		RunUntilRequest("act.arm");
		RunUntilAnswered();
		Assert.Null(PanelManager.Instance.ActivePanel);
	}

	[Fact]
	public void WriteOnTheWallAndToAllMembers()
	{
		var panel = OpenAlliancePanel();
		JoinAlliance(AllianceMemberRoleType.Leader);
		var overview = Find<TabControl>(panel).GetTab(0);

		// The wall asks for its messages; its write button opens the form; an empty message is refused.
		FindAll<AllianceMenuBlockControl>(overview).Single(b => b.Type == AlliancePanel.MenuListType.WALL_WITH_POSTS).Clicked();
		Frames();
		var wall = Assert.IsType<AllianceWallPanel>(PanelManager.Instance.ActivePanel);
		Assert.Equal(7, (int)RunUntilRequest("act.wll")["aid"]);
		RunUntilAnswered();
		var write = WriteOnTheWall(wall, string.Empty);
		AssertRefused(Language.Message.EnterTextOfMessage);
		write.MessageInput = "Shields at dawn";
		write.SendButtonClick();
		WriteOnTheWall(wall, "Bring mead");
		RunUntil(() => Count("act.wad") == 2);
		Assert.Equal(new[] { "Shields at dawn", "Bring mead" }, Requests("act.wad").Select(r => (string)r["m"]));

		// The posts the server adds are listed.
		Server.Send(@"{""e"":""wll.add"",""msg"":[{""mkk"":""w1"",""dt"":1700000000,""m"":""Shields at dawn"",""usr"":" + User(CoreBase.Game.User.Id, "Astrid")
			+ @"},{""mkk"":""w2"",""dt"":1700000100,""m"":""Bring mead"",""usr"":" + User(CoreBase.Game.User.Id, "Astrid") + "}]}");
		RunUntil(() => FindAll<AllianceWallMessageControl>(wall).Count == 2);
		Assert.Equal(new[] { "Bring mead", "Shields at dawn" }.OrderBy(m => m), FindAll<AllianceWallMessageControl>(wall).Select(m => m.Message).OrderBy(m => m));
		PanelManager.Back();
		Frames();

		// A message to all members: subject and text.
		FindAll<AllianceMenuBlockControl>(overview).Single(b => b.Type == AlliancePanel.MenuListType.SMS_TO_ALL).Clicked();
		Frames();
		var message = Find<AllianceMessageToAllControl>(Assert.IsType<AllianceMessageToAllPanel>(PanelManager.Instance.ActivePanel));
		message.ThemeBlockText = "Muster";
		message.MessageBlockText = "All ships to the ford";
		message.SendButtonClick();
		var all = RunUntilRequest("act.alm");
		Assert.Equal("Muster", (string)all["t"]);
		Assert.Equal("All ships to the ford", (string)all["m"]);
	}

	[Fact]
	public void ReadAndEditTheRules()
	{
		var panel = OpenAlliancePanel();
		JoinAlliance(AllianceMemberRoleType.Leader);

		// Read: the overview's charter lists the rules the server sends.
		FindAll<AllianceMenuBlockControl>(Find<TabControl>(panel).GetTab(0)).Single(b => b.Type == AlliancePanel.MenuListType.CHARTER).Clicked();
		Frames();
		var rules = SendRules(Assert.IsType<AllianceRulesPanel>(PanelManager.Instance.ActivePanel));
		Assert.Equal(new[] { "Oaths", "Raids" }, rules.Select(r => r.Title));
		PanelManager.Back();
		Frames();

		// Edit, as leader: the management tab's charter; add a part (an empty one refused)...
		FindAll<AllianceMenuBlockControl>(SelectTab<AllianceManagementTabControl>(panel, 2)).Single(b => b.Type == AlliancePanel.MenuListType.CHARTER).Clicked();
		Frames();
		var editor = Assert.IsType<AllianceRulesPanel>(PanelManager.Instance.ActivePanel);
		rules = SendRules(editor);
		Find<AllianceRulesEditBlock>(editor).AddClick();
		Frames();
		var part = Assert.IsType<AllianceChangeRulePanel>(PanelManager.Instance.ActivePanel);
		Find<AllianceChangeRuleButtons>(part).SaveClick();
		AssertRefused(Language.ClanStatute.EnterNamePartAndContent);
		Find<AllianceChangeRulePanelContent>(part).Title = "Tribute";
		Find<AllianceChangeRulePanelContent>(part).Text = "A tenth of all loot";
		Find<AllianceChangeRuleButtons>(part).SaveClick();
		var added = RunUntilRequest("act.ari");
		Assert.Equal(new object[] { 2, "Tribute", "A tenth of all loot" }, new object[] { (int)added["pos"], (string)added["ttl"], (string)added["txt"] });
		Server.Send(@"{""e"":""aln.ard"",""id"":""r3"",""pos"":2,""ttl"":""Tribute"",""txt"":""A tenth of all loot""}");
		RunUntil(() => PanelManager.Instance.ActivePanel == editor);
		// Back on the rules, the screen asks for them again.
		RunUntil(() => Count("act.arl") == 3);
		rules = SendRules(editor, @",{""id"":""r3"",""pos"":2,""ttl"":""Tribute"",""txt"":""A tenth of all loot""}");
		Assert.Equal(new[] { "Oaths", "Raids", "Tribute" }, rules.Select(r => r.Title));

		// ... and change one: the part opened, its edit, the new text saved.
		rules[1].OnClick();
		Frames();
		Find<AllianceRuleDescriptionBlock>(rules[1]).EditClick();
		Frames();
		part = Assert.IsType<AllianceChangeRulePanel>(PanelManager.Instance.ActivePanel);
		Assert.Equal("Raids", Find<AllianceChangeRulePanelContent>(part).Title);
		Find<AllianceChangeRulePanelContent>(part).Text = "Only at night";
		Find<AllianceChangeRuleButtons>(part).SaveClick();
		var changed = RunUntilRequest("act.arp");
		Assert.Equal(new object[] { "r2", "Raids", "Only at night" }, new object[] { (string)changed["id"], (string)changed["ttl"], (string)changed["txt"] });
		// Refused, the part can be saved again; the answer to that backs out to the rules.
		RunUntilAnswered();
		Server.Send(@"{""e"":""act.err"",""eid"":1050}");
		RunUntil(() => PanelManager.Instance.ActivePanel is AlertDialog, "the warning opened");
		AssertRefused(Language.Message.Warnings[50]);
		Find<AllianceChangeRuleButtons>(part).SaveClick();
		RunUntilRequest("act.arp", 2);
		Server.Send(@"{""e"":""aln.aru"",""id"":""r2"",""pos"":1,""ttl"":""Raids"",""txt"":""Only at night""}");
		RunUntil(() => PanelManager.Instance.ActivePanel == editor);
		Frames();
		Assert.Same(editor, PanelManager.Instance.ActivePanel);
	}

	[Fact]
	public void AskForHelpAndHelpOthers()
	{
		var panel = OpenAlliancePanel();
		JoinAlliance(AllianceMemberRoleType.Member);
		// The farm's upgrade in the city's queue, as the server puts it there.
		Server.Send(@"{""e"":""blq.add"",""cid"":" + CoreBase.Game.User.CurrentCityId + @",""blq"":[{""bid"":2,""bkk"":""farm"",""l"":2,""pid"":2,""ckk"":""c1"",""t"":600,""s"":600}]}");
		RunUntil(() => CoreBase.Game.User.CurrentCity.BuildingsQueue.Count == 1);

		// The overview's help entry; the own requests' tab asks help for the farm (act.hrc).
		FindAll<AllianceMenuBlockControl>(Find<TabControl>(panel).GetTab(0)).Single(b => b.Type == AlliancePanel.MenuListType.HELPS).Clicked();
		Frames();
		var help = Assert.IsType<AllianceHelpPanel>(PanelManager.Instance.ActivePanel);
		var mine = SelectTab<AllianceMyHelpTab>(help, 1);
		// (MyHelpRequestItem is internal to the client: its tap is called by name.)
		var farm = FindAll<DynamicControl>(mine).Single(c => c.GetType().Name == "MyHelpRequestItem");
		farm.GetType().GetMethod("HelpClick").Invoke(farm, null);
		var asked = RunUntilRequest("act.hrc");
		Assert.Equal("c1", (string)asked["ckk"]);
		Assert.Equal(CoreBase.Game.User.CurrentCityId, (int)asked["cid"]);
		RunUntilAnswered();
		// The HUD's progress row of the farm offers help until the server holds the request (hrq.add,
		// a building's); then its help is off, and its tap asks no second time.
		var row = Ngui.gui.ProgressWidget.Items.Items.OfType<BuildingProgressItem>().Single();
		RunUntil(() => row.HelpEnabled);
		Server.Send(@"{""e"":""hrq.add"",""hrq"":[{""k"":""q1"",""ht"":0,""pk"":""c1"",""cid"":" + CoreBase.Game.User.CurrentCityId + @",""bid"":2,""lvl"":2,""hc"":0,""mh"":5,""t"":600,""s"":600}]}");
		RunUntil(() => !row.HelpEnabled);
		row.HelpProcess();
		Frames();
		Assert.Equal(1, Count("act.hrc"));

		// Two members ask; the HUD's help button counts them and the other tab lists them.
		Server.Send(@"{""e"":""hur.add"",""hur"":[" + HelpRequest("h1", 61, "Sigrid") + "," + HelpRequest("h2", 62, "Ulf") + "]}");
		RunUntil(() => Ngui.gui.AllianceHelpButton.Count == 2);
		var others = SelectTab<AllianceHelpForOthersTab>(help, 0);
		var requests = FindAll<AllianceHelpListItem>(others);
		Assert.Equal(2, requests.Count);
		// The help points the login brought, earned today.
		Assert.StartsWith("10/", Find<AllianceHelpAllContent>(others).LPoints);

		// Help one (act.hrh with its id); once the server drops it, the count follows.
		requests[0].HelpClick();
		var helped = RunUntilRequest("act.hrh");
		Assert.Single(helped["k"].AsArray());
		var first = (string)helped["k"][0];
		RunUntilAnswered();
		Server.Send(@"{""e"":""hur.del"",""ids"":[""" + first + @"""]}");
		RunUntil(() => Ngui.gui.AllianceHelpButton.Count == 1);

		// Help all: the other one.
		Find<AllianceHelpAllContent>(others).HelpClick();
		RunUntil(() => Count("act.hrh") == 2);
		Assert.Equal(new[] { first == "h1" ? "h2" : "h1" }, Requests("act.hrh")[1]["k"].AsArray().Select(k => (string)k));
	}

	[Fact]
	public void OrderForTheAllianceStore()
	{
		var panel = OpenAlliancePanel();
		JoinAlliance(AllianceMemberRoleType.Member);
		Server.Send(@"{""e"":""aln.vpn"",""vpn"":30}");
		RunUntil(() => CoreBase.Game.User.ValourPoints == 30);
		var overview = Find<TabControl>(panel).GetTab(0);

		// The store's catalogue lists the clan item; its order opens the order form.
		FindAll<AllianceMenuBlockControl>(overview).Single(b => b.Type == AlliancePanel.MenuListType.ALLIANCE_STORE).Clicked();
		Frames();
		FindAll<AllianceMarketMenuBlockControl>(Assert.IsType<AllianceMarketMainMenuPanel>(PanelManager.Instance.ActivePanel))
			.Single(b => b.Type == AlliancePanel.MenuListType.CATALOGUE).Clicked();
		Frames();
		var item = FindAll<AllianceMarketItem>(Assert.IsType<AllianceCatalogPanel>(PanelManager.Instance.ActivePanel)).Single();
		Assert.Equal(63, item.Item.Id);
		// With 30 valour the item (50) can't be ordered; with 120, two are (act.bic).
		Order(item, 1);
		AssertRefused(Language.Message.NotEnoughPointsOfValorForMakingOrder);
		PanelManager.Back();
		Frames();
		Server.Send(@"{""e"":""aln.vpn"",""vpn"":120}");
		RunUntil(() => CoreBase.Game.User.ValourPoints == 120);
		Order(item, 2);
		var ordered = RunUntilRequest("act.bic");
		Assert.Equal(63, (int)ordered["iid"]);
		Assert.Equal(2, (int)ordered["c"]);
		RunUntilAnswered();

		// The order stocked, the store lists the item.
		Server.Send(@"{""e"":""sit.upd"",""itm"":[{""iid"":63,""c"":2}]}");
		RunUntil(() => CoreBase.Game.User.AllianceMarketItems.ContainsKey(63));
		PanelManager.Back();
		Frames();
		FindAll<AllianceMarketMenuBlockControl>(Assert.IsType<AllianceMarketMainMenuPanel>(PanelManager.Instance.ActivePanel))
			.Single(b => b.Type == AlliancePanel.MenuListType.STORE).Clicked();
		Frames();
		Assert.Equal(63, FindAll<AllianceMarketItem>(Assert.IsType<AllianceMarketPanel>(PanelManager.Instance.ActivePanel)).Single().Item.Id);
	}

	[Fact]
	public void AllianceStatisticsAndBattleMail()
	{
		var panel = OpenAlliancePanel();
		JoinAlliance(AllianceMemberRoleType.Member);
		var overview = Find<TabControl>(panel).GetTab(0);

		// Statistics: asked for the alliance (act.ast), the wins and losses shown as sent.
		FindAll<AllianceMenuBlockControl>(overview).Single(b => b.Type == AlliancePanel.MenuListType.STATISTICS).Clicked();
		Frames();
		var statistics = Assert.IsType<AllianceStatisticsPanel>(PanelManager.Instance.ActivePanel);
		Assert.Equal(7, (int)RunUntilRequest("act.ast")["aid"]);
		Server.Send(@"{""e"":""aln.sts"",""sts"":[{""k"":0,""v"":0},{""k"":1,""v"":30},{""k"":2,""v"":12}]}");
		RunUntil(() => FindAll<AllianceStatisticItem>(statistics).Count == 3);
		Assert.Equal(new[] { "30", "12" }, FindAll<AllianceStatisticItem>(statistics).Skip(1).Select(i => i.CountText));
		PanelManager.Back();
		Frames();

		// Battle mail: its count (act.abc), the battles read (act.aba), one opened.
		FindAll<AllianceMenuBlockControl>(overview).Single(b => b.Type == AlliancePanel.MenuListType.BATTLES).Clicked();
		Frames();
		var mail = Assert.IsType<AllianceBattleMailPanel>(PanelManager.Instance.ActivePanel);
		RunUntilRequest("act.abc");
		Server.Send(@"{""e"":""bat.cnt"",""cnt"":2}");
		var read = RunUntilRequest("act.aba");
		Assert.Equal(new[] { 0, 2 }, new[] { (int)read["f"], (int)read["c"] });
		Server.Send(@"{""e"":""bat.add"",""mls"":[" + BattleMail("b1", 1700000000) + "," + BattleMail("b2", 1700000100) + "]}");
		RunUntil(() => FindAll<AllianceBattleMailListItem>(mail).Count == 2);
		var battles = FindAll<AllianceBattleMailListItem>(mail);
		Assert.Equal(new[] { "b2", "b1" }, battles.Select(b => b.Mail.Key));
		battles[1].Click();
		Frames();
		var opened = Find<AllianceBattleMailDetails>(mail);
		var shown = (Data.MailData)typeof(MailDialog).GetProperty("MailData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(opened);
		Assert.Equal("b1", shown.Key);
	}

	[Fact]
	public void TheWonderItsDefendersAndDignities()
	{
		OpenAlliancePanel();
		JoinAlliance(AllianceMemberRoleType.Leader);
		PanelManager.CloseAll();
		// The world view as the bottom panel's city/world button opens it, at the user's town in
		// kingdom 7, and the kingdom's wonder, which Bjorn holds for the user's alliance.
		Ngui.gui.BottomPanel.CityWorldBtnClicked();
		RunUntil(() => ViewSwitcher.Instance.CurrentView == ViewSwitcher.Instance.WorldView && !ViewSwitcher.Instance.IsSwitching);
		var bjorn = @"{""uid"":90,""fn"":""Bjorn"",""aln"":{""aid"":7,""n"":""Iron Ravens"",""t"":""RVN""},""lcn"":{""x"":120,""y"":300,""kid"":7}}";
		Server.Send(@"{""e"":""loc.upd"",""x"":250,""y"":250,""kid"":7,""lt"":" + (int)LocationType.Wonder
			+ @",""ws"":" + (int)WonderLocationState.Captured + @",""lvl"":1,""usr"":" + bjorn + "}");
		RunUntil(() => CoreBase.Game.User.WorldLocations.Count > 0);

		// The wonder's dialog asks for its state (act.wst); held by the alliance, its leader may
		// give the holder a dignity: the dignities still free (act.dgu), one chosen, yes (act.sdg).
		TapLocation(250, 250);
		Frames();
		var dialog = Assert.IsType<WorldWonderLocationDialog>(PanelManager.Instance.ActivePanel);
		Assert.Contains(Language.Locations_Dialog.UnderProtection, Find<WonderStatusControl>(dialog).Status);
		Assert.Equal(7, (int)RunUntilRequest("act.wst")["kid"]);
		Server.Send(@"{""e"":""wns.upd"",""sid"":" + (int)WonderLocationState.Captured + @",""sts"":600,""aid"":7}");
		var buttons = Find<WorldEnemyUserButtonBlock>(dialog);
		RunUntil(() => buttons.DignityVisible && buttons.DignityButtonEnabled);
		buttons.DignityClick();
		Frames();
		var dignities = Assert.IsType<DignitySelectPanel>(PanelManager.Instance.ActivePanel);
		RunUntilRequest("act.dgu");
		Server.Send(@"{""e"":""dgu.add"",""dgn"":[{""did"":1}]}");
		RunUntil(() => FindAll<DignityListItem>(dignities).Count == 1);
		FindAll<DignityListItem>(dignities).Single().DetailsClick();
		Frames();
		Find<AlertContentElements>(PanelManager.Instance.ActivePanel).YesClick();
		var given = RunUntilRequest("act.sdg");
		Assert.Equal(90, (int)given["uid"]);
		Assert.Equal(1, (int)given["did"]);
		RunUntilAnswered();

		// The wonder's screen, from its dialog's status: its troops tab lists the defenders the
		// server sends (act.wdf, wnd.def).
		PanelManager.CloseAll();
		TapLocation(250, 250);
		Frames();
		Find<WonderStatusControl>(Assert.IsType<WorldWonderLocationDialog>(PanelManager.Instance.ActivePanel)).EnterClick();
		Frames();
		var wonder = Assert.IsType<WorldWonderPanel>(PanelManager.Instance.ActivePanel);
		var troops = SelectTab<EmbassyContent>(wonder, 1);
		RunUntilRequest("act.wdf");
		Server.Send(@"{""e"":""wnd.def"",""def"":[{""dkk"":""d1"",""usr"":" + bjorn + @",""unt"":[{""uid"":1,""c"":40}]},{""dkk"":""d2"",""usr"":" + User(CoreBase.Game.User.Id, "Astrid")
			+ @",""unt"":[{""uid"":1,""c"":25}]}],""dfl"":{""unt"":[{""uid"":1,""c"":65}]}}");
		RunUntil(() => FindAll<EmbassyClassListItem>(troops).Count == 2);
	}

	/// <summary>A player outside an alliance with a town in the user's kingdom, as the server describes one.</summary>
	private static string User(int id, string name)
	{
		return @"{""uid"":" + id + @",""fn"":""" + name + @""",""aln"":{""aid"":0},""lcn"":{""kid"":" + CoreBase.Game.User.CurrentCity.KingdomId + "}}";
	}

	/// <summary>A player's application to the user's alliance, as the server lists it.</summary>
	private static string Request(string key, MessageType type, int id, string name)
	{
		return @"{""mkk"":""" + key + @""",""tid"":" + (int)type + @",""dt"":1700000000,""usr"":" + User(id, name) + "}";
	}

	/// <summary>An alliance's invitation to the user; the newer alliance's is listed first.</summary>
	private static string Invitation(string key, int alliance, string name)
	{
		return @"{""mkk"":""" + key + @""",""tid"":" + (int)MessageType.Incoming + @",""dt"":" + (1700000000 + alliance)
			+ @",""usr"":" + User(CoreBase.Game.User.Id, "Astrid") + @",""aln"":{""aid"":" + alliance + @",""n"":""" + name + @""",""t"":""RVN""," + Leader + "}}";
	}

	/// <summary>The wall's write button, the text typed and sent.</summary>
	private static AllianceWallWriteMessageDialogContent WriteOnTheWall(DynamicPanel wall, string text)
	{
		Find<AllianceWallInteractiveBlockControl>(wall).WriteMessageButtonClick();
		Frames();
		var write = Find<AllianceWallWriteMessageDialogContent>(Assert.IsType<AllianceWallWriteMessageDialog>(PanelManager.Instance.ActivePanel));
		write.MessageInput = text;
		write.SendButtonClick();
		Frames();
		return write;
	}

	/// <summary>The rules screen asks for the rules (act.arl); the server sends two, and more if given.</summary>
	private List<AllianceRuleBlock> SendRules(DynamicPanel screen, string more = "")
	{
		RunUntilRequest("act.arl");
		Server.Send(@"{""e"":""aln.arl"",""rls"":[{""id"":""r1"",""pos"":0,""ttl"":""Oaths"",""txt"":""Keep them""},{""id"":""r2"",""pos"":1,""ttl"":""Raids"",""txt"":""Share the loot""}" + more + "]}");
		RunUntil(() => FindAll<AllianceRuleBlock>(screen).Count(r => r.Rule != null) == (more.Length == 0 ? 2 : 3));
		return FindAll<AllianceRuleBlock>(screen).Where(r => r.Rule != null).ToList();
	}

	/// <summary>A member's request for help with a building, as the server lists it.</summary>
	private static string HelpRequest(string key, int id, string name)
	{
		return @"{""k"":""" + key + @""",""ht"":0,""pk"":""p" + key + @""",""cid"":" + id + @",""bid"":2,""lvl"":3,""hc"":1,""mh"":5,""t"":600,""s"":600,""usr"":" + User(id, name) + "}";
	}

	/// <summary>An attack of the alliance that the user won, as the battle mail lists it.</summary>
	private static string BattleMail(string key, long date)
	{
		var party = @"{""usr"":{0},""her"":{""nm"":""Hero"",""lvl"":3,""skl"":[],""arm"":[],""set"":[]},""unt"":[{""uid"":1,""tot"":50,""lst"":5,""srv"":45}],""bns"":[],""prs"":[]}";
		return @"{""mkk"":""" + key + @""",""tid"":" + (int)MailType.Battle + @",""dt"":" + date
			+ @",""aty"":" + (int)MessageType.AllianceBattleAttack + @",""usr"":" + User(61, "Sigrid")
			+ @",""btl"":{""tid"":0,""res"":" + (int)BattleResultType.Win + @",""atk"":" + party.Replace("{0}", User(CoreBase.Game.User.Id, "Astrid"))
			+ @",""def"":" + party.Replace("{0}", User(61, "Sigrid")) + @",""rss"":{}}}";
	}

	/// <summary>The item's order, the count chosen on the form's slider, the form's order.</summary>
	private static void Order(AllianceMarketItem item, int count)
	{
		item.Order();
		Frames();
		var order = Find<AllianceMarketOrderBlock>(Assert.IsType<AllianceMarketOrderPanel>(PanelManager.Instance.ActivePanel));
		order.Slider.SetSelectedCount(count);
		order.Order();
		Frames();
	}

	/// <summary>Taps a management entry and returns the content of the dialog it opens.</summary>
	private static TContent OpenEntry<TDialog, TContent>(DynamicControl management, int entry) where TDialog : DynamicPanel where TContent : DynamicControl
	{
		FindAll<AllianceMenuBlockControl>(management).Single(b => b.Type == entry).Clicked();
		Frames();
		return Find<TContent>(Assert.IsAssignableFrom<TDialog>(PanelManager.Instance.ActivePanel));
	}

	/// <summary>The alert of a refusal shows the text; its button closes it.</summary>
	private static void AssertRefused(string text)
	{
		var alert = Find<AlertContentElements>(Assert.IsType<AlertDialog>(PanelManager.Instance.ActivePanel));
		Assert.Equal(text, alert.Text);
		alert.NoClick();
		Frames();
	}

	private static AlliancePlayerMenuDialogContent OpenMemberMenu(DynamicControl members, string name)
	{
		FindAll<AllianceMemberInfoControl>(members).Single(m => m.Nickname == name).Click();
		Frames();
		return Find<AlliancePlayerMenuDialogContent>(Assert.IsType<AlliancePlayerMenuDialog>(PanelManager.Instance.ActivePanel));
	}

	private void ChangeRank(DynamicControl members, string name, AllianceMemberRoleType rank)
	{
		OpenMemberMenu(members, name).RangControlClick();
		Frames();
		var dialog = Find<AllianceRoleChangeDialogContent>(Assert.IsType<AllianceRoleChangeDialog>(PanelManager.Instance.ActivePanel));
		FindAll<AllianceRangChangeDialogItemControl>(dialog).Single(i => i.Rang == rank).ClickTile();
		dialog.ChangeRoleButtonClick();
		RunUntilRequest("act.ars");
		RunUntilAnswered();
		PanelManager.Back();
		Frames();
	}

	/// <summary>
	/// What the server sends when the user is in an alliance: the alliance (the user's rank in
	/// it), then its two members, the user and Bjorn, its leader unless the user leads.
	/// </summary>
	private void JoinAlliance(AllianceMemberRoleType role)
	{
		Server.Send(@"{""e"":""aln.add"",""aln"":{""aid"":7,""n"":""Iron Ravens"",""t"":""RVN"",""d"":""North"",""pwr"":1500,""mc"":2,""mm"":50,""rid"":"
			+ (int)role + "," + (role == AllianceMemberRoleType.Leader ? @"""ldr"":" + User(CoreBase.Game.User.Id, "Astrid") : Leader) + "}}");
		RunUntil(() => CoreBase.Game.User.Alliance != null);
		Server.Send(@"{""e"":""mmb.add"",""mmb"":[" + Member(90, "Bjorn", role == AllianceMemberRoleType.Leader ? 4 : 1) + "," + Member(CoreBase.Game.User.Id, "Astrid", (int)role) + "]}");
		RunUntil(() => CoreBase.Game.User.AllianceMembers.List.Count == 2);
		Frames();
	}

	/// <summary>A member as the server describes one: rank, name, power and town in the user's kingdom.</summary>
	private static string Member(int id, string name, int role)
	{
		return @"{""rid"":" + role + @",""usr"":{""uid"":" + id + @",""fn"":""" + name + @""",""pwr"":" + id * 10
			+ @",""lcn"":{""kid"":" + CoreBase.Game.User.CurrentCity.KingdomId + "}}}";
	}

	/// <summary>A leader in the user's kingdom, as the server describes an alliance's leader.</summary>
	private static string Leader
	{
		get { return @"""ldr"":{""uid"":90,""fn"":""Bjorn"",""lcn"":{""kid"":" + CoreBase.Game.User.CurrentCity.KingdomId + "}}"; }
	}

	private static AlliancePanel OpenAlliancePanel()
	{
		Ngui.gui.BottomPanel.AllianceBtnClicked();
		Frames();
		return Assert.IsType<AlliancePanel>(PanelManager.Instance.ActivePanel);
	}

	/// <summary>Taps the tab's button, as the user does, and returns its page.</summary>
	private static T SelectTab<T>(DynamicControl panel, int index) where T : DynamicControl
	{
		var tabs = Find<TabControl>(panel);
		tabs.GetTabButton(index).Click();
		Frames();
		return Assert.IsAssignableFrom<T>(tabs.GetTab(index));
	}

	private static void Frames()
	{
		for (int i = 0; i < 5; i++)
		{
			EngineHost.RunFrame();
			System.Threading.Thread.Sleep(10);
		}
	}

	private static T Find<T>(DynamicControl root) where T : DynamicControl
	{
		return FindAll<T>(root).FirstOrDefault();
	}

	private static List<T> FindAll<T>(DynamicControl root) where T : DynamicControl
	{
		var found = new List<T>();
		for (int i = 0; i < root.ChildCount; i++)
		{
			var child = root.GetChild(i);
			if (child is T)
				found.Add((T)child);
			found.AddRange(FindAll<T>(child));
		}
		return found;
	}
}
