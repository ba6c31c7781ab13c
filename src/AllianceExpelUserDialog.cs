/*
 * Fills the alert data for a confirm prompt that names the clan member and asks the server to
 * remove them on Yes, before the base builds the controls.
 */
using Data;

/// <summary>Asks whether to expel the clan member (Data "allianceMemberData") and does it on Yes.</summary>
public class AllianceExpelUserDialog : AlertDialog
{
	protected override void CreateControls()
	{
		var member = Data.Get<AllianceMemberData>("allianceMemberData");
		// A missing member or user gives an empty name in the message instead of throwing.
		var name = member != null && member.User != null ? DataHelper.GetUserName(member.User) : string.Empty;
		Data.Set(PanelManager.AlertDialogData.Key, new PanelManager.AlertDialogData
		{
			Caption = Language.Common.ExpelFromClan,
			Text = string.Format(Language.Message.YouSureYouWantToExpelPlayerNFromClan, name),
			YesText = Language.Common.Yes,
			YesAction = () =>
			{
				PanelManager.Back();
				if (member != null && member.User != null)
				{
					CoreBase.Server.Alliance.RemoveUserFromAlliance(string.Empty, member.User.Id);
				}
			},
			NoText = Language.Common.Noo,
			NoAction = PanelManager.Back,
			ShowCloseXButton = true
		});
		base.CreateControls();
	}
}
