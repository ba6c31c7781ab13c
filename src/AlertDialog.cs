using System;

/// <summary>
/// The common yes/no alert. Everything it shows and does comes from the
/// PanelManager.AlertDialogData in its PanelData (PanelManager.OpenAlertDialog puts it there).
/// </summary>
public class AlertDialog : CompactDialog
{
	private DialogCaptionControl _caption;

	public AlertDialog()
		: base("EmptyDialogWithShading")
	{
	}

	public PanelManager.AlertDialogData Alert
	{
		get { return Data.Get<PanelManager.AlertDialogData>(PanelManager.AlertDialogData.Key) ?? new PanelManager.AlertDialogData(); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		var alert = Alert;
		_caption = new DialogCaptionControl(alert.Caption);
		_caption.CloseButtonVisible = alert.ShowCloseXButton;
		_caption.CloseClicked += CaptionCloseClickedHandler;
		AddCompactControl(AddChild(_caption));

		var layout = AddChild(new AlertBackgroundControl(19));
		AddCompactControl(layout.AddChild(new AlertContentElements()));
		AddCompactControl(layout.AddChild(new VBorderSpacingControl(13)));
		AddCompactControl(layout.AddChild(new VBottomBorderSpacingControl(12)));
	}

	public override void Clean()
	{
		if (_caption != null)
		{
			_caption.CloseClicked -= CaptionCloseClickedHandler;
			_caption = null;
		}
		base.Clean();
	}

	/// <summary>The cross runs the close action, else the no action, else just closes.</summary>
	private void CaptionCloseClickedHandler()
	{
		SoundManager.Instance.PlaySoundByName("window_close");
		var alert = Alert;
		Action action = alert.CloseAction ?? alert.NoAction;
		if (action != null)
		{
			action();
		}
		else
		{
			PanelManager.Close(this);
		}
	}
}
