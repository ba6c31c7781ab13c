/// <summary>The dialog that holds RateUsContent.</summary>
public class RateUsDialog : CompactDialog
{
	public RateUsDialog()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The caption and the content are both registered with AddCompactControl. The content,
		// resolved through IoCSetup, sits inside the alert background together with a bottom
		// spacer.
		AddCompactControl(AddChild(new DialogCaptionControl(Language.Menu_Dialog.RateTheGame)));
		var layout = AddChild(new AlertBackgroundControl(19));
		AddCompactControl(layout.AddChild(IoCSetup.Resolve<RateUsContent>()));
		AddCompactControl(layout.AddChild(new VBottomBorderSpacingControl(12)));
	}
}
