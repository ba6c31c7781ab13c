/// <summary>
/// Builds a dialog around a DeactivateDefenceElements body resolved through IoCSetup. The caption
/// text comes from Data "caption" and its close button is hidden, and a WarningControl is added
/// only when "warning" is non-empty. If Data holds a "parentControl", the dialog goes back when
/// that control raises Cleaned, and Clean unsubscribes before the base cleanup. The protected
/// constructor lets subclasses pick their own prefab and size.
/// </summary>
public class DeactivateDefenceDialog : DynamicDialog
{
	public DeactivateDefenceDialog() : this("EmptyDialogWithShading", new Point(566, 660, 0))
	{
	}

	protected DeactivateDefenceDialog(string prefab, Point p) : base(prefab, p)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DialogCaptionControl dialogCaptionControl = new DialogCaptionControl(null, null, 0);
		dialogCaptionControl.Text = base.Data.Get<string>("caption");
		dialogCaptionControl.CloseButtonVisible = false;
		// The close button is hidden, but any CloseClick still reaches the content's DefaultClick,
		// which goes back.
		dialogCaptionControl.CloseClicked += new EmptyHandler(this.CaptionCloseClickedHandler);
		base.AddChild<DialogCaptionControl>(dialogCaptionControl, -1);
		AlertBackgroundControl alertBackgroundControl = base.AddChild<AlertBackgroundControl>(new AlertBackgroundControl(), -1);
		alertBackgroundControl.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11), -1);
		string text = base.Data.Get<string>("warning");
		if (!string.IsNullOrEmpty(text))
		{
			alertBackgroundControl.AddChild<WarningControl>(new WarningControl
			{
				WarningCaption = text
			}, -1);
		}
		this._content = alertBackgroundControl.AddChild<DeactivateDefenceElements>(IoCSetup.Resolve<DeactivateDefenceElements>(new object[0]), -1);
		alertBackgroundControl.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12), -1);
		DynamicControl dynamicControl = base.Data.Get<DynamicControl>("parentControl");
		if (dynamicControl != null)
		{
			dynamicControl.Cleaned += new EmptyHandler(this.ParentControlCleanedHandler);
		}
	}

	public override void Clean()
	{
		// Reads the same Data entry as CreateControls, so it removes the handler that was added;
		// delegates made from the same method and target compare equal.
		DynamicControl dynamicControl = base.Data.Get<DynamicControl>("parentControl");
		if (dynamicControl != null)
		{
			dynamicControl.Cleaned -= new EmptyHandler(this.ParentControlCleanedHandler);
		}
		base.Clean();
	}

	private void CaptionCloseClickedHandler()
	{
		// _content is null if CloseClick fires before CreateControls has run.
		if (this._content != null)
		{
			this._content.DefaultClick();
		}
	}

	private void ParentControlCleanedHandler()
	{
		PanelManager.Back();
	}

	private DeactivateDefenceElements _content;
}
