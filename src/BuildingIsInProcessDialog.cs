/// <summary>
/// Notice that the builders are busy: the dialog that hosts the in-process container, whose
/// content closes it.
/// </summary>
public class BuildingIsInProcessDialog : DynamicDialog
{
	public BuildingIsInProcessDialog() : base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(IoCSetup.Resolve<BuildingIsInProcessContainer>());
	}
}
