/// <summary>
/// Notice that the builders are busy, closed through its caption button: the dialog that hosts the
/// busy-builder content with its offer of a second builder, as ResearchIsInProcessDialog hosts the
/// researcher's.
/// </summary>
public class BuildingIsInProcessDialog : DynamicDialog
{
	public BuildingIsInProcessDialog() : base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DialogCaptionControl caption = new DialogCaptionControl();
		caption.Text = Language.Message.Attention;
		caption.CloseButtonVisible = true;
		caption.CloseClicked += PanelManager.Back;
		AddChild(caption);
		DontCleanPanel = true;

		AddChild(IoCSetup.Resolve<BuildingIsInProgressWithSecondBuilder>());
	}
}
