/*
 * Turns the generic alert dialog into a confirm prompt for withdrawing the player's own clan
 * request, by filling AlertDialogData before the base builds its controls.
 */
using Data;

/// <summary>Asks whether to withdraw the request (Data "request") and withdraws it on Yes.</summary>
public class AllianceCancelRequestByUserDialog : AlertDialog
{
	protected override void CreateControls()
	{
		var request = Data.Get<AllianceRequestData>("request");
		Data.Set(PanelManager.AlertDialogData.Key, new PanelManager.AlertDialogData
		{
			Caption = Data.Get<string>("caption"),
			Text = Language.Message.YouSureYouWantToWithdrawRequestForEntryIntoClan,
			YesText = Language.Common.Yes,
			YesAction = () =>
			{
				PanelManager.Back();
				// The dialog closes on Yes even without a request; only the server call is skipped
				// then.
				if (request != null)
				{
					CoreBase.Server.Alliance.CancelRequestToAlliance(request.Key);
				}
			},
			NoText = Language.Common.Noo,
			NoAction = PanelManager.Back,
			ShowCloseXButton = true
		});
		base.CreateControls();
	}
}
