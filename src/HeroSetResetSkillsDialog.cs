/// <summary>
/// Compact dialog for resetting hero skills: a caption, then a modal background holding the
/// reset-skills content between two spacers of 20. Every added control is registered through
/// AddCompactControl, and AddSpacing is virtual so a subclass can change the gap.
/// </summary>
public class HeroSetResetSkillsDialog : CompactDialog
{
	protected DynamicControl Background;

	#region Methods

	public HeroSetResetSkillsDialog () : base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls ()
	{
		base.CreateControls ();

		AddCompactControl (AddChild<DialogCaptionControl> (new DialogCaptionControl (Language.SetHero.ResetSkillsCaption)));
		Background = AddChild<ModalBackground> (new ModalBackground ());

		AddSpacing ();

		AddCompactControl (Background.AddChild<HeroSetResetSkillsDialogContent> (IoCSetup.Resolve<HeroSetResetSkillsDialogContent> ()));
		
		AddSpacing ();
	}

	protected virtual void AddSpacing ()
	{
		AddCompactControl (Background.AddChild<VBorderSpacingControl> (new VBorderSpacingControl (20)));
	}

	#endregion

}
