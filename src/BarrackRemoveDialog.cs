using System;

/// <summary>Asks whether to dismiss the chosen warriors; Yes runs the caller's action (Data "yesClick").</summary>
public class BarrackRemoveDialog : AlertDialog
{
	protected override void CreateControls()
	{
		var yesClick = Data.Get<Action>("yesClick");
		Data.Set(PanelManager.AlertDialogData.Key, new PanelManager.AlertDialogData
		{
			Caption = Language.Common.Dismiss,
			Text = Language.Message.YouSureYouWantToDismissTroopOfWarriors,
			YesText = Language.Common.Yes,
			YesAction = () =>
			{
				PanelManager.Back();
				if (yesClick != null)
				{
					yesClick();
				}
			},
			NoText = Language.Common.Noo,
			NoAction = PanelManager.Back,
			ShowCloseXButton = true
		});
		base.CreateControls();
	}
}
