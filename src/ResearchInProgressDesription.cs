/// <summary>
/// Text block for the research-in-progress dialog. CreateControls sets its bound Description to one
/// fixed localized message after the base class has built its controls, so the text is set again
/// every time controls are created.
/// </summary>
public class ResearchInProgressDesription : DynamicControl
{
    public ResearchInProgressDesription() : base("BuildingsStorePanel/Description")
    {
    }

    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
    public EZData.Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Description = Language.Message.AtThisMomentAlreadyInProgressUpgradeOfResearchYouCanSpeedUpProcessUsingGoldOrHireProphet;
    }
}
