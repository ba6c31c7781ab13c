/// <summary>
/// Dialog of 560 by 575 with a building-removal caption and a DeleteBuidingContainer resolved
/// through IoCSetup.
/// </summary>
public class DeleteBuildingDialog : DynamicDialog
{
	public DeleteBuildingDialog() : base("EmptyDialogWithShading", new Point(560, 575, 0))
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DialogCaptionControl dialogCaptionControl = new DialogCaptionControl(Language.BuildingInfo.BuildingRemoval, null, 0);
		base.AddChild<DialogCaptionControl>(dialogCaptionControl, -1);
		base.AddChild<DeleteBuidingContainer>(IoCSetup.Resolve<DeleteBuidingContainer>(new object[0]), -1);
	}
}
