/*
 * Builds a topmost connection-error dialog: a caption with no close button, an alert background
 * holding ConnectionErrorContent, and bottom spacing. The restart button runs the "buttonAction"
 * from Data, or CoreBase.Instance.BeginGame when there is none; the support button opens the
 * question window. The static IsExist is set when controls are created and cleared in Clean.
 */
using System;

public class ConnectionErrorDialog : DynamicDialog
{
	public ConnectionErrorDialog() : base("EmptyDialogWithShading", new Point(566, UIConsts.Instance.ConnectionErrorDialogHeight, 0))
	{
		this.Topmost = true;
	}

	public static bool IsExist { get; private set; }

	protected override void CreateControls()
	{
		base.CreateControls();
		this.Topmost = true;
		this._caption = new DialogCaptionControl(base.Data.Get<string>("caption"), null, 0);
		// An empty handler stops DialogCaptionControl.CloseClick from falling back to its
		// sound-and-Back default, so the caption cannot dismiss this dialog.
		this._caption.CloseClicked += delegate
		{
		};
		base.AddChild<DialogCaptionControl>(this._caption, -1);
		this._caption.CloseButtonVisible = false;
		this._background = base.AddChild<AlertBackgroundControl>(new AlertBackgroundControl(), -1);
		ConnectionErrorContent connectionErrorContent = this._background.AddChild<ConnectionErrorContent>();
		this.AddBgBottomSpacing(this._background);
		connectionErrorContent.RestartClicked += delegate
		{
			Action action = base.Data.Get<Action>("buttonAction");
			if (action != null)
			{
				action();
			}
			else
			{
				CoreBase.Instance.BeginGame();
			}
		};
		connectionErrorContent.SupportClicked += delegate
		{
			HelpBlock.OpenQuestionWindow(true);
		};
		ConnectionErrorDialog.IsExist = true;
	}

	/// <summary>
	/// Virtual hook so subclasses can change the 12-unit bottom spacing.
	/// </summary>
	protected virtual void AddBgBottomSpacing(DynamicControl control)
	{
		control.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12), -1);
	}

	public override void Clean()
	{
		base.Clean();
		ConnectionErrorDialog.IsExist = false;
	}

	protected DialogCaptionControl _caption;

	protected DynamicControl _background;
}
