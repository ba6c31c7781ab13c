/*
 * Builds the tree view for one research class. CreateContent picks the prefab for the class,
 * subscribes to the tree's Clicked event and adds the tree as a child. ClickedHandler then
 * re-raises each click as this control's own Clicked event. Clean removes the subscription, and
 * VisibleChanged copies visibility onto the tree's game object.
 */
using Braredex.Vikings.Server.API.Dictionary;

public abstract class ResearchTreeContent : DynamicControl
{
    protected ResearchTreeContent(ResearchClass researchClass, string prefab)
        : base(prefab)
    {
        ResearchClass = researchClass;
    }

    public ResearchClass ResearchClass { get; private set; }

    public event ParameterHandler<ResearchType> Clicked;

    public override void Clean()
    {
        if (_researchContent != null)
        {
            _researchContent.Clicked -= ClickedHandler;
        }

        base.Clean();
    }

    protected virtual void CreateContent()
    {
        // Each of the five known classes has its own prefab. Any other class logs an error and
        // leaves _researchContent null, so nothing is added and the later handlers skip it.
        switch (ResearchClass)
        {
            case ResearchClass.ResourcesResearch:
                _researchContent = new ResearchTreeItem<ResearchType>("Research/ResearchEconomy");
                break;
            case ResearchClass.ForcesResearch:
                _researchContent = new ResearchTreeItem<ResearchType>("Research/ResearchForces");
                break;
            case ResearchClass.SpyResearch:
                _researchContent = new ResearchTreeItem<ResearchType>("Research/ResearchSpy");
                break;
            case ResearchClass.LearningResearch:
                _researchContent = new ResearchTreeItem<ResearchType>("Research/ResearchLearning");
                break;
            case ResearchClass.HeroResearch:
                _researchContent = new ResearchTreeItem<ResearchType>("Research/ResearchHero");
                break;
            default:
                CoreBase.LogError("UNKNOWN RESEARCH CLASS: " + ResearchClass);
                break;
        }

        if (_researchContent != null)
        {
            _researchContent.Clicked += ClickedHandler;
            AddChild(_researchContent);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;
        // Spacing is added before the content so it sits above the tree.
        TopSpacing();
        CreateContent();
    }

    protected abstract void TopSpacing();

    protected void ClickedHandler(ResearchType researchType)
    {
        // With no subscribers the click is dropped.
        if (Clicked != null) Clicked.Invoke(researchType);
    }

    protected override void VisibleChanged()
    {
        base.VisibleChanged();
        // The tree's game object may not exist yet, in which case visibility is not forwarded.
        if (_researchContent == null || _researchContent.Instance == null) return;
        _researchContent.Instance.SetActive(Visible);
    }
    private ResearchTreeItem<ResearchType> _researchContent;
}
