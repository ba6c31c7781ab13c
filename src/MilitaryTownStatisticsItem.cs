/*
 * Statistic value item with an extra bindable sprite name for its icon. Its constructor passes the
 * caption, value, detail and military item layout path to the base, then sets the sprite.
 */
using EZData;

public class MilitaryTownStatisticsItem : DetailTownStatisticValue
{
    /// <summary>
    /// Detail is optional here, and in the base call it comes before the layout path.
    /// </summary>
    public MilitaryTownStatisticsItem(int index, string caption, string value, string spriteName, string detail = null) : base(index, caption, value, detail, "Military/MilitaryTownStatisticsItem")
    {
        SpriteName = spriteName;
    }

    private readonly Property<string> _privateSpriteNameProperty = new Property<string>();
    public Property<string> SpriteNameProperty { get { return _privateSpriteNameProperty; } }
    public string SpriteName { get { return SpriteNameProperty.GetValue(); } set { SpriteNameProperty.SetValue(value); } }
}
