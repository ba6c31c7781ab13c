/// <summary>
/// Panel whose Open only makes it visible; Showed adds nothing to the base behavior.
/// </summary>
public class TrainPanel : PanelControl
{
	protected override void Showed()
	{
		base.Showed();
	}

	public void Open()
	{
		Visible = true;
	}
}
