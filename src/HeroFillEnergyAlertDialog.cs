/// <summary>
/// Tells the player the hero cannot take more (PalaceWarrior's plus buttons). Its size comes
/// from the subclass; the text from HeroFillEnergyAlertContent.
/// </summary>
public class HeroFillEnergyAlertDialog : DynamicDialog
{
	public HeroFillEnergyAlertDialog()
		: this(566, 440)
	{
	}

	protected HeroFillEnergyAlertDialog(int width, int height)
		: base("EmptyDialogWithShading", new Point(width, height))
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(new DialogCaptionControl(Language.Message.Attention));
		var bg = AddChild(new AlertBackgroundControl(19));
		bg.AddChild(IoCSetup.Resolve<HeroFillEnergyAlertContent>());
	}
}
