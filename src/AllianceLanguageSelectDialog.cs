/*
 * Shaded 570×638 dialog with a closable caption, taken from the panel data's caption entry, and a
 * language list whose choice goes to the action callback. Any alliance change while the user
 * belongs to an alliance navigates back, and Clean drops that subscription.
 */
using System;

public class AllianceLanguageSelectDialog : DynamicDialog
{
	public AllianceLanguageSelectDialog()
		: base("EmptyDialogWithShading", new Point(570, 638, 0))
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(new DialogCaptionControl
		{
			Text = base.Data.Get<string>("caption"),
			CloseButtonVisible = true
		});
		Action<string> selectLanguage = base.Data.Get<Action<string>>("action");
		AddChild(new AllianceLanguageSelectContent(selectLanguage));
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChanged;
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChanged;
	}

	private void AllianceChanged(UpdateTypes type)
	{
		if (CoreBase.Game.User.Alliance != null)
		{
			PanelManager.Back();
		}
	}
}
