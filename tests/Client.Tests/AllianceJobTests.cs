using System.Collections.Generic;
using System.Linq;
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
		Assert.Equal(new[] { 8, 7 }, rows.Select(r => AllianceOf(r).Id));

		// A row's info asks for the alliance and opens it.
		var row = rows.Single(r => AllianceOf(r).Id == 7);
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

		// The requests tab's outbox lists the request; its cancel asks, and yes withdraws it.
		var outbox = SelectTab<AllianceUserRequestsControl>(SelectTab<RequestsTabControl>(panel, 2), 1);
		Server.Send(@"{""e"":""rqu.add"",""lst"":true,""req"":[{""mkk"":""r7"",""tid"":" + (int)Braredex.Vikings.Server.API.MessageType.Outgoing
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
		Assert.True(CoreBase.Game.User.Money >= CoreBase.Game.Dictionary.Commons[Braredex.Vikings.Server.API.Dictionary.CommonConstants.AllianceCost].Value);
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

		// The founding: the name's check, the tag's, then the alliance with the form's values.
		menu.AllyName = "  Iron   Ravens ";
		menu.AllyTag = "RVN";
		menu.AllyDesc = "North";
		confirm.CreateButtonClick();
		Assert.Equal("Iron Ravens", (string)RunUntilRequest("act.acn")["n"]);
		Server.Send(@"{""e"":""act.acn"",""c"":true}");
		Assert.Equal("RVN", (string)RunUntilRequest("act.act")["t"]);
		Server.Send(@"{""e"":""act.act"",""c"":true}");
		var create = RunUntilRequest("act.acr");
		Assert.Equal("Iron Ravens", (string)create["n"]);
		Assert.Equal("RVN", (string)create["t"]);
		Assert.Equal("North", (string)create["d"]);
		Assert.Equal(menu.Gerb, (string)create["g"]);
		Assert.False(string.IsNullOrEmpty((string)create["g"]));
		Assert.Equal(LanguageInitializer.currentLang, (string)create["l"]);
	}

	[Fact]
	public void MyAllianceAndItsMembers()
	{
		var panel = OpenAlliancePanel();
		JoinAlliance(Braredex.Vikings.Server.API.AllianceMemberRoleType.Member);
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
		JoinAlliance(Braredex.Vikings.Server.API.AllianceMemberRoleType.Leader);
		var management = SelectTab<AllianceManagementTabControl>(panel, 2);

		// The management tab's applications entry lists the two applications the server holds.
		FindAll<AllianceMenuBlockControl>(management).Single(b => b.Type == AlliancePanel.MenuListType.ENTRY_REQUESTS).Clicked();
		RunUntilRequest("act.rba");
		Server.Send(@"{""e"":""rqa.add"",""lst"":true,""req"":[" + Request("q1", Braredex.Vikings.Server.API.MessageType.FriendshipRequest, 61, "Sigrid")
			+ "," + Request("q2", Braredex.Vikings.Server.API.MessageType.FriendshipRequest, 62, "Ulf") + "]}");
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

	private static string User(int id, string name)
	{
		return @"{""uid"":" + id + @",""fn"":""" + name + @""",""aln"":{""aid"":0},""lcn"":{""kid"":" + CoreBase.Game.User.CurrentCity.KingdomId + "}}";
	}

	/// <summary>A player's application to the user's alliance, as the server lists it.</summary>
	private static string Request(string key, Braredex.Vikings.Server.API.MessageType type, int id, string name)
	{
		return @"{""mkk"":""" + key + @""",""tid"":" + (int)type + @",""dt"":1700000000,""usr"":" + User(id, name) + "}";
	}

	/// <summary>An alliance's invitation to the user; the newer alliance's is listed first.</summary>
	private static string Invitation(string key, int alliance, string name)
	{
		return @"{""mkk"":""" + key + @""",""tid"":" + (int)Braredex.Vikings.Server.API.MessageType.Incoming + @",""dt"":" + (1700000000 + alliance)
			+ @",""usr"":" + User(CoreBase.Game.User.Id, "Astrid") + @",""aln"":{""aid"":" + alliance + @",""n"":""" + name + @""",""t"":""RVN""," + Leader + "}}";
	}

	/// <summary>
	/// What the server sends when the user is in an alliance: the alliance (the user's rank in
	/// it), then its two members, the leader Bjorn and the user.
	/// </summary>
	private void JoinAlliance(Braredex.Vikings.Server.API.AllianceMemberRoleType role)
	{
		Server.Send(@"{""e"":""aln.add"",""aln"":{""aid"":7,""n"":""Iron Ravens"",""t"":""RVN"",""d"":""North"",""pwr"":1500,""mc"":2,""mm"":50,""rid"":"
			+ (int)role + "," + Leader + "}}");
		RunUntil(() => CoreBase.Game.User.Alliance != null);
		Server.Send(@"{""e"":""mmb.add"",""mmb"":[" + Member(90, "Bjorn", 1) + "," + Member(CoreBase.Game.User.Id, "Astrid", (int)role) + "]}");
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

	private static Data.AllianceData AllianceOf(AllianceSearchItemControl row)
	{
		return (Data.AllianceData)typeof(AllianceSearchItemControl).GetField("_allianceData",
			System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(row);
	}

	private int Count(string e)
	{
		lock (Server.Requests)
			return Server.Requests.Count(r => (string)r["e"] == e);
	}

	private static void RunUntil(System.Func<bool> done)
	{
		var end = System.DateTime.UtcNow.AddSeconds(5);
		while (!done() && System.DateTime.UtcNow < end)
		{
			EngineHost.RunFrame();
			System.Threading.Thread.Sleep(2);
		}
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
