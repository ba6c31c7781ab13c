/*
 * Binds one description string to the store panel's divider block and sets it to a localized
 * message in the constructor; this class does not change the value afterwards.
 */
using EZData;
using static Language;

public class BuildingInProgressOrBlock : DynamicControl
{
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    public BuildingInProgressOrBlock()
        : base("BuildingsStorePanel/OrBlock")
    {
        Description = Message.YouCan;
    }

    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }


    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }
}
