/// <summary>The dialog of MassiveApplyContent: several of one item at once.</summary>
public class MassiveApplyDialog : CompactDialog
{
	public MassiveApplyDialog()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddCompactControl(AddChild(new DialogCaptionControl(Language.Message.Attention)));
		var bg = AddChild(new AlertBackgroundControl(19));
		AddCompactControl(bg.AddChild(new MassiveApplyContent()));
		AddCompactControl(bg.AddChild(new VBottomBorderSpacingControl(12)));
	}
}
