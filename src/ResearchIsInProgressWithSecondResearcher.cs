/*
 * Fixed-size dialog frame, 566 by 615 by default. When its controls are created, it resolves the
 * research-in-progress content from IoCSetup and adds it as a child.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class ResearchIsInProgressWithSecondResearcher : FixedSizeDynamicContent
{
    protected ResearchIsInProgressWithSecondResearcherContent _content;

    public ResearchIsInProgressWithSecondResearcher() : this(new Point(566, 615))
    {
    }

    public ResearchIsInProgressWithSecondResearcher(Point size) : base("EnemyPlayerPanel/Modal/DialogBack", size)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _content = IoCSetup.Resolve<ResearchIsInProgressWithSecondResearcherContent>();
        AddChild<ResearchIsInProgressWithSecondResearcherContent>(_content);
    }
}
