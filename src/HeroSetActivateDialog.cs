/// <summary>Puts a saved set on the hero (Data "setId"): the dialog of HeroSetActivateDialogContent.</summary>
public class HeroSetActivateDialog : CompactDialog
{
	public HeroSetActivateDialog()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddCompactControl(AddChild(new DialogCaptionControl(Language.SetHero.SetHeroCaption)));
		var bg = AddChild(new ModalBackground());
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(3)));
		AddCompactControl(bg.AddChild(IoCSetup.Resolve<HeroSetActivateDialogContent>()));
		AddCompactControl(bg.AddChild(new VBottomBorderSpacingControl(12)));
	}
}
