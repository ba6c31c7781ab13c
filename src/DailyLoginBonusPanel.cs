/// <summary>
/// Shaded empty dialog that adds an overridable caption, then a DailyLoginBonusBlock resolved
/// through IoCSetup.
/// </summary>
public class DailyLoginBonusPanel : DynamicDialog
{
	public DailyLoginBonusPanel()
		: base("EmptyDialogWithShading")
	{
	}

	protected virtual void AddCaption()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		AddCaption();
		AddChild(IoCSetup.Resolve<DailyLoginBonusBlock>());
	}
}
