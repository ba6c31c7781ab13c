/// <summary>
/// Builds the avatar dialog: a caption, then a modal background that holds the IoC-resolved
/// ChangePlayerAvatarBlock between the top and bottom borders supplied by derived classes.
/// </summary>
internal abstract class ChangePlayerAvatarPanel : CompactDialog
{
	public ChangePlayerAvatarPanel() : base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		this.AddCompactControl(this.AddChild(new DialogCaptionControl(Language.Stronghold_Dialog.Connected_Win_Name_ChangeIcon)));

		ModalBackground modalBackground = this.AddChild(new ModalBackground());
		AddBgTopBorder(modalBackground);
		this.AddCompactControl(modalBackground.AddChild(IoCSetup.Resolve<ChangePlayerAvatarBlock>()));
		AddBgBottomBorder(modalBackground);
	}

	protected abstract void AddBgTopBorder(DynamicControl layout);
	protected abstract void AddBgBottomBorder(DynamicControl layout);
}
