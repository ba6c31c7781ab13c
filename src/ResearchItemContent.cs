/*
 * Base page for one research, built for either a regular or an alliance research type.
 * CreateControls writes the type into Data, then stacks the description, improve, progress,
 * requirement and bonus blocks in a scroll, and those blocks read their research from Data.
 * Subclasses supply the borders around the scroll and may change the spacing.
 */
using Braredex.Vikings.Server.API.Dictionary;

public abstract class ResearchItemContent : DynamicControl
{
    protected ResearchItemContent(ResearchType researchType)
        : base("EmptyControl")
    {
        ResearchType = researchType;
    }

    /// <summary>
    /// Only this constructor sets AllianceResearchType; the other one sets only ResearchType.
    /// </summary>
    protected ResearchItemContent(AllianceResearchType researchType)
        : base("EmptyControl")
    {
        AllianceResearchType = researchType;
    }

    public ResearchType ResearchType { get; private set; }
    public AllianceResearchType AllianceResearchType { get; private set; }
    public bool IsAllianceResearch
    {
        get { return AllianceResearchType != AllianceResearchType.NoAllianceResearch; }
    }

    protected virtual void AddSpacingBetweenBlocks(Scroll scroll)
    {
        scroll.AddChild(new VBorderSpacingControl());
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;
        PreScrollBorder();
        var scroll = AddChild<Scroll>();
        PostScrollBorder();

        // The type goes into Data before any block is added, since each block reads
        // Data.ResearchType.
        Data.ResearchType = ResearchType;
        if (AllianceResearchType != AllianceResearchType.NoAllianceResearch)
        {
            Data.AllianceResearchType = AllianceResearchType;
        }
        // Description and bonus blocks come from the IoC container, so their concrete types are
        // chosen there.
        scroll.AddChild(IoCSetup.Resolve<ResearchDescriptionBlock>(true));
        AddSpacingBetweenBlocks(scroll);
        scroll.AddChild(new ResearchImproveBlock());
        scroll.AddChild(new ResearchProgressBlock());
        scroll.AddChild(new ResearchRequirementBlock());
        AddSpacingBetweenBlocks(scroll);
        scroll.AddChild(IoCSetup.Resolve<ResearchBonusBlock>());

    }

    protected abstract void PreScrollBorder();
    protected abstract void PostScrollBorder();
}
