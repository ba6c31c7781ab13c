/*
 * Shows the sender or receiver of a resource transfer report, chosen by the receiver flag, with
 * avatar, action text, name, position and formatted total power.
 */
using Braredex.Vikings.Server.API;

public class ReportUserResourcesDetails : ReportMailBattlePartyBlock
{
	private readonly bool _receiver;
	
	public ReportUserResourcesDetails(bool receiver) : base(false, "UserResourcesDetails")
	{
		_receiver = receiver;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_user = _receiver ? Resources.Receiver : Resources.Sender;
		// Without that user, nothing beyond the base controls is filled.
		if(_user == null)
		{
			return;
		}
		AddAvatar();
		ActionText = _receiver ? Language.ReportsMoreDetailed_Dialogs.ReceivedResources : Language.ReportsMoreDetailed_Dialogs.SentResources;
		Nickname = _user.Name;
		Position = _user.Location.Point;
		PowerLabel = Language.Stronghold_Dialog.Power;
		Power = Helper.FormatNumberWithSeparator(_user.PowerTotal, ",");
	}
}
