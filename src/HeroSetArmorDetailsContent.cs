/*
 * Builds the scrolling body of the armor details view: spacing above and below a Scroll, and
 * inside the Scroll an optional warning block, the description, the jewel slots and the armor
 * bonus block. The warning block is added only when the panel data holds true for "isYellow" or
 * "isRed", flags the details panel writes before it creates this content. The three spacing
 * methods are virtual so subclasses can change the gaps.
 */
using Data;

public class HeroSetArmorDetailsContent : DynamicControl
{
    protected Scroll Scroll;

	public HeroSetArmorDetailsContent() : base(null) { }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

        Scroll = new Scroll();

        AddTopSpacing();
        AddChild(Scroll);
        AddBottomSpacing();
        AddSpacing();

		bool isYellow = Data.Get<bool>("isYellow");
		bool isRed = Data.Get<bool>("isRed");
		if (isYellow || isRed)
		{
			Scroll.AddChild(IoCSetup.Resolve<HeroSetArmorWarningBlock>());
			AddSpacing();
		}
        Scroll.AddChild(IoCSetup.Resolve<HeroSetArmorDescriptionBlock>());

		Scroll.AddChild(new HeroSetArmorJewelBlock());

        AddSpacing();
        Scroll.AddChild(IoCSetup.Resolve<ArmorBonusBlock>());

        Update();
    }

	protected virtual void AddSpacing()
	{
		Scroll.AddChild(new VBorderSpacingControl(7));
	}

    protected virtual void AddTopSpacing()
    {
        AddChild(new VBorderSpacingControl(11));
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild(new VBottomBorderSpacingControl(12));
    }
}
