
/// <summary>
/// Builds the rename dialog: a caption, then a modal background stacking the derived class's top
/// spacing, the IoC-resolved ChangePlayerNameBlock and the bottom spacing, each registered as a
/// compact control.
/// </summary>
public abstract class ChangePlayerNamePanel : CompactDialog
{
	protected abstract DynamicControl BackgroundTopSpacing();
	protected abstract DynamicControl BackgroundBottomSpacing();
	
	protected ChangePlayerNamePanel() : base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		
		this.AddCompactControl(this.AddChild(new DialogCaptionControl(Language.Stronghold_Dialog.Connected_Win_Name_ChangeName)));

		ModalBackground modalBackground = this.AddChild(new ModalBackground());

		this.AddCompactControl(modalBackground.AddChild(BackgroundTopSpacing()));
		this.AddCompactControl(modalBackground.AddChild(IoCSetup.Resolve<ChangePlayerNameBlock>()));
		this.AddCompactControl(modalBackground.AddChild(BackgroundBottomSpacing()));
	}
}
