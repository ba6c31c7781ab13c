/*
 * Shows a block titled with the localized opponent text, set once in the constructor.
 * PreferableSize measures the "Title" child's bounds and passes its truncated height as
 * "messageHeight" to the size controller. The block's size therefore follows the title's wrapped
 * height.
 */
using EZData;
using UnityEngine;

public class WorldKingdomInfoBlock : DynamicControl
{
    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    public WorldKingdomInfoBlock()
        : base("World/KingdomsBattle/WorldKingdomInfoBlock")
    {
        Title = Language.KingdomsWar.YourOpponentInCompetition;
    }

    public Property<string> TitleProperty
    {
        get { return this._privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get
        {
            var textTransform = Instance.transform.Find("Title");
            var textBounds = NGUIMath.CalculateRelativeWidgetBounds(textTransform);
            var messageHeight = (int)textBounds.size.y;
            _preferableSizeController.SetParameter("messageHeight", messageHeight);
            return base.PreferableSize;
        }
    }
}
