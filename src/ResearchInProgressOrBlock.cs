/// <summary>
/// Separator block placed between a single running research and the hire offer. Its bound
/// Description is set once, in the constructor, to a fixed localized text.
/// </summary>
public class ResearchInProgressOrBlock : DynamicControl
{
    public ResearchInProgressOrBlock() : base("BuildingsStorePanel/OrBlock")
    {
        Description = Language.Message.YouCan;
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

}
