using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Xunit;

/// <summary>
/// The jobs of the mail, chat, alliance, bank, kingdom map and competitions screens. Where the
/// screen's controls come from prefabs, which the engine's stand-in doesn't load, the test calls
/// the entry the control's tap calls with the values the screen would hold.
/// </summary>
public class SocialJobTests : JobTest
{
	[Fact]
	public void SendAPrivateMessageAndReadTheDialog()
	{
		// PrivateMailDialog's send: MailManager's entry to the mail plugin.
		CoreBase.Game.MailManager.SendMessage(42, string.Empty, "Meet at the ford");

		var sent = RunUntilRequest("act.mls");
		Assert.Equal(42, (int)sent["uid"]);
		Assert.Equal("Meet at the ford", (string)sent["msg"]);
		RunUntilAnswered();

		// Opening the conversation with that user loads its last page of messages.
		CoreBase.Server.Mail.LoadUserDialog(42, MailManager.MESSAGE_PAGE);

		var read = RunUntilRequest("act.mlu");
		Assert.Equal(42, (int)read["uid"]);
		Assert.Equal(MailManager.MESSAGE_PAGE, (int)read["c"]);
		RunUntilAnswered();
	}

	[Fact]
	public void SendAChatMessage()
	{
		// The kingdom room's input field as the chat tab makes it; the binding sets its text and
		// the send button calls SendClicked.
		var input = new ChatInputFieldControl(ChatRoomType.Kingdom);
		input.CurrentText = "  Skål!  ";

		input.SendClicked();

		var request = RunUntilRequest("usr.cht");
		Assert.Equal((int)ChatRoomType.Kingdom, (int)request["rid"]);
		Assert.Equal("Skål!", (string)request["m"]);
		Assert.Equal(string.Empty, input.CurrentText);
	}

	[Fact]
	public void ABankPurchaseNeverCompletes()
	{
		PanelManager.OpenBank();
		UnityEngine.EngineHost.RunFrame();
		Assert.IsType<BankPanelSwiped.BankPanel>(PanelManager.Instance.ActivePanel);
		var billing = InAppBilling.instance;
		Assert.NotNull(billing);
		var gold = CoreBase.Game.User.Money;
		var requests = Server.Requests.Count;

		// BankOfferPriceBlock's buy of an offer (the offers' blocks come from prefabs).
		billing.Buy("gold_pack_1", 1, "0.99", "USD");
		for (int i = 0; i < 10; i++)
			UnityEngine.EngineHost.RunFrame();

		Assert.False(billing.IsProcessing);
		Assert.False(Ngui.gui.Waiting.Visible);
		Assert.Equal(gold, CoreBase.Game.User.Money);
		Assert.Equal(requests, Server.Requests.Count);
	}

	[Fact]
	public void SwitchToTheKingdomMapAndRequestALocation()
	{
		// BottomPanel's city/world button.
		CoreBase.GuiManager.ChangeLocation(GUILocationType.World);
		for (int i = 0; i < 10; i++)
			UnityEngine.EngineHost.RunFrame();
		Assert.Equal(GUILocationType.World, ViewSwitcher.Instance.CurrentViewType);
		Assert.Same(ViewSwitcher.Instance.WorldView, ViewSwitcher.Instance.CurrentView);

		CoreBase.Game.KingdomManager.GetLocationData(120, 340);

		var request = RunUntilRequest("act.knl");
		Assert.Equal(CoreBase.Game.User.CurrentCity.Point.Z, (int)request["kid"]);
		Assert.Equal(120, (int)request["x1"]);
		Assert.Equal(121, (int)request["x2"]);
		Assert.Equal(341, (int)request["y2"]);
		RunUntilAnswered();
	}

	[Fact]
	public void OpenTheCompetitionsAndAskForOnesInformation()
	{
		PanelManager.OpenEventsListPanel();
		UnityEngine.EngineHost.RunFrame();
		Assert.IsType<CompetitionsListPanel>(PanelManager.Instance.ActivePanel);

		// The competition's info tab asks for its open information by its timer id.
		CoreBase.Server.Competitions.GetOpenInfo(5);

		Assert.Equal(5, (int)RunUntilRequest("act.evo2")["eid"]);
		RunUntilAnswered();
	}
}
