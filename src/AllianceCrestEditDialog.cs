/// <summary>The dialog of the crest editor (Data "caption", "gerb", "saveGerb").</summary>
public class AllianceCrestEditDialog : CompactDialog
{
	public AllianceCrestEditDialog()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The caption comes from Data "caption"; each part is registered with AddCompactControl as
		// well as being added as a child.
		AddCompactControl(AddChild(new DialogCaptionControl(Data.Get<string>("caption"))));
		var bg = AddChild(new ModalBackground());
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(3)));
		// The editor content comes from the IoC container, so its concrete type is chosen there.
		AddCompactControl(bg.AddChild(IoCSetup.Resolve<AllianceCrestEditContent>()));
		AddCompactControl(bg.AddChild(new VBottomBorderSpacingControl(12)));
	}
}
