/*
 * Before unblocking a player, opens a confirmation alert with a warning message and a close
 * button. Yes calls UnblockUser. No calls PanelManager.Back.
 */
namespace Veltelix
{
	public class UserInfoControl : global::UserInfoControl
	{
		public UserInfoControl(int userId, string userName) : base(userId, userName)
		{
		}

		protected override void ShowDeblockDialog()
		{
			// The unblock happens only through YesAction. Closing the dialog or answering No does
			// not call UnblockUser.
			PanelManager.OpenAlertDialog(new PanelManager.AlertDialogData
			{
				Caption = Language.Message.Attention,
				Text = Language.Information_AboutOtherPlayers_Dialog.YouSureYouWantToDeblockThisPlayer,
				YesAction = UnblockUser,
				YesText = Language.Common.Yes,
				NoAction = PanelManager.Back,
				NoText = Language.Common.Noo,
				WarningMessage = Language.Information_AboutOtherPlayers_Dialog.IfYouDeblockPlayerYouWillSeeHisMessagesAgainInChatAndReceiveLettersFromHim,
				ShowCloseXButton = true,
		});
		}
	}
}
