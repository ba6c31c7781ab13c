/// <summary>
/// Builds the hero-set screen: a captioned, flexible-size panel with DontCleanPanel set, whose
/// background stacks the name block and the info block between spacing controls of 16 and 7, added
/// through virtual hooks that subclasses can override.
/// </summary>
public class HeroSetInfoPanel : CaptionPanel
{
	protected DynamicControl Background;

	#region Methods

	protected override void CreateControls ()
	{
		base.CreateControls ();

		IsFlexibleHeight = IsFlexibleWidth = true;
		DontCleanPanel = true;

		PanelCaption = Language.SetHero.SetHeroCaption;
		
		AddTopBorder ();
		Background = AddChild<BackgroundControl> ();
		
		AddBigSpacing ();
		
		Background.AddChild<HeroSetChangeNameBlock> ();
		
		AddSmallSpacing ();
		
		Background.AddChild<HeroSetInfoBlock> (IoCSetup.Resolve<HeroSetInfoBlock> ());
		
		AddBigSpacing ();
	}

	protected virtual void AddBigSpacing ()
	{
		Background.AddChild<VBorderSpacingControl> (new VBorderSpacingControl (16));
	}

	protected virtual void AddSmallSpacing ()
	{
		Background.AddChild<VBorderSpacingControl> (new VBorderSpacingControl (7));
	}

	protected virtual void AddTopBorder ()
	{
	}

	#endregion

}
