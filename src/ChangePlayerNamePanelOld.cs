
/// <summary>
/// Builds the older rename dialog from a fixed English caption and a world background holding a
/// directly constructed ChangePlayerNameBlockOld.
/// </summary>
public class ChangePlayerNamePanelOld : CompactDialog
{
	public ChangePlayerNamePanelOld() : base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		this.AddCompactControl(AddChild(new DialogCaptionControl("Change name?")));

		WorldBackgroundControl worldBackgroundControl = AddChild(new WorldBackgroundControl());
		this.AddCompactControl(worldBackgroundControl.AddChild(new ChangePlayerNameBlockOld()));
	}
}
