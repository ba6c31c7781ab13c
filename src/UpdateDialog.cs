/// <summary>
/// Shows the update prompt as a topmost shaded dialog, built like the maintenance dialog but with
/// an update caption and UpdateContent. Its static IsOpened becomes true when the controls are
/// created, and UpdateContent's buttons clear it. IsNotUpdateClicked records a declined update.
/// </summary>
public class UpdateDialog : CompactDialog
{
    public static bool IsOpened = false;
    
    public static bool IsNotUpdateClicked;

    public UpdateDialog()
        : base("EmptyDialogWithShading")
	{
		Topmost = true;
	}

	protected override void CreateControls()
	{
        base.CreateControls();
        IsOpened = true;
        var caption = new DialogCaptionControl(LanguageDefaults.Update.Caption, null);
        AddCompactControl(this.AddChild(caption));
        caption.CloseButtonVisible = false;

        var layout = this.AddChild(new AlertBackgroundControl(19));

        AddCompactControl(
            layout.AddChild(
                IoCSetup.Resolve<UpdateContent>()));

        AddCompactControl(
			layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(13)));
		AddCompactControl(
            layout.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12)));
	}
}
