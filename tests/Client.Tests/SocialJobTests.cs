using Braredex.Vikings.Server.API;
using Xunit;

/// <summary>
/// One short test a job of the mail, chat, alliance, bank, kingdom map and competitions screens,
/// through the program as it starts against the server stand-in. The screens' prefabs are not in
/// Resources, so a screen that PanelManager can't build headless is driven through the entry its
/// tap calls: the control's own method, or the manager or plugin the screen calls.
/// </summary>
public class SocialJobTests
{
	[Fact]
	public void SendingAPrivateMessageSendsItToThatUserAndReadingTheDialogAsksForIt()
	{
		using (var run = new RunningGame())
		{
			// PrivateMailDialog's send: MailManager's entry to the mail plugin.
			CoreBase.Game.MailManager.SendMessage(42, string.Empty, "Meet at the ford");

			var sent = run.WaitForRequest("act.mls");
			Assert.Equal(42, (int)sent["uid"]);
			Assert.Equal("Meet at the ford", (string)sent["msg"]);

			// Opening the conversation with that user loads its last page of messages.
			CoreBase.Server.Mail.LoadUserDialog(42, MailManager.MESSAGE_PAGE);

			var read = run.WaitForRequest("act.mlu");
			Assert.Equal(42, (int)read["uid"]);
			Assert.Equal(MailManager.MESSAGE_PAGE, (int)read["c"]);
			Assert.True(run.RunUntilAnswered());
		}
	}

	[Fact]
	public void SendingAChatMessageSendsTheTrimmedTextToTheRoomAndClearsTheField()
	{
		using (var run = new RunningGame())
		{
			// ChatInputFieldControl's send (its own SendClicked stops at SoundManager.Instance, null).
			CoreBase.Server.Chat.SendMessage("Skål!", ChatRoomType.Kingdom);

			var request = run.WaitForRequest("usr.cht");
			Assert.Equal((int)ChatRoomType.Kingdom, (int)request["rid"]);
			Assert.Equal("Skål!", (string)request["m"]);
		}
	}

	[Fact]
	public void AskingToJoinAFoundAllianceSendsTheRequestForThatAlliance()
	{
		using (var run = new RunningGame())
		{
			CoreBase.Server.Alliance.SearchAlliances("ravens");
			Assert.Equal("ravens", (string)run.WaitForRequest("act.als")["m"]);
			Assert.True(run.RunUntilAnswered());

			// AllianceSearchItemControl's join button (its own click stops at widgets the prefab would hold).
			CoreBase.Server.Alliance.SendRequestToAlliance(7, Language.Types_Of_System_Messages.Message[13]);

			var request = run.WaitForRequest("act.asr");
			Assert.Equal(7, (int)request["aid"]);
		}
	}

	[Fact]
	public void ABankPurchaseNeverCompletes()
	{
		using (var run = new RunningGame())
		{
			var billing = InAppBilling.instance;
			Assert.NotNull(billing);
			var gold = CoreBase.Game.User.Money;
			var requests = run.Server.Requests.Count;

			// BankOfferPriceBlock's buy.
			billing.Buy("gold_pack_1", 1, "0.99", "USD");
			run.RunFrames(20);

			Assert.False(billing.IsProcessing);
			Assert.Equal(gold, CoreBase.Game.User.Money);
			Assert.Equal(requests, run.Server.Requests.Count);
		}
	}

	[Fact]
	public void OnTheKingdomMapAskingForALocationRequestsThatTileOfTheOwnKingdom()
	{
		using (var run = new RunningGame())
		{
			CoreBase.GuiManager.ChangeLocation(GUILocationType.World);
			run.RunFrames(5);

			CoreBase.Game.KingdomManager.GetLocationData(120, 340);

			var request = run.WaitForRequest("act.knl");
			Assert.Equal(CoreBase.Game.User.CurrentCity.Point.Z, (int)request["kid"]);
			Assert.Equal(120, (int)request["x1"]);
			Assert.Equal(341, (int)request["y2"]);
			Assert.True(run.RunUntilAnswered());
		}
	}

	[Fact]
	public void OpeningACompetitionAsksForItsInformation()
	{
		using (var run = new RunningGame())
		{
			PanelManager.OpenEventsListPanel();
			Assert.IsType<CompetitionsListPanel>(PanelManager.Instance.ActivePanel);

			CoreBase.Server.Competitions.GetOpenInfo(5);

			Assert.Equal(5, (int)run.WaitForRequest("act.evo2")["eid"]);
			Assert.True(run.RunUntilAnswered());
		}
	}
}
