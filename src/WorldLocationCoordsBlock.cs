/*
 * Shows the location's coordinates as text. They are formatted once, when controls are created,
 * through the virtual SetLocationPosition, which subclasses can override.
 */
using EZData;

public class WorldLocationCoordsBlock : DialogControl
{
    public WorldLocationCoordsBlock()
        : base("World/LocationCoordsBlock")
    {
    }

    #region Controls

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();
        SetLocationPosition();
    }

    protected virtual void SetLocationPosition()
    {
        Text = Helper.CoordToUIString(Data.WorldLocationPoint, false);
    }
}
