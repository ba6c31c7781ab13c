/// <summary>
/// Captioned panel that sets DontCleanPanel and hosts a single TasksContent child.
/// </summary>
public class TasksPanel : CaptionPanel
{
	public TasksPanel()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		DontCleanPanel = true;
		Caption = Language.Tasks_Dialog.Win_Name;

		AddChild(new TasksContent());
	}
}
