/*
 * Shows a fixed localized notice, taken from Language.KingdomsWar and set in the constructor.
 * PreferableSize measures the "Text" child and passes its truncated height as "messageHeight" to
 * the size controller. The block's size therefore follows the wrapped notice.
 */
using DictionaryInfo;
using UnityEngine;
using EZData;

public class WorldKingdomsBattleCantUserAttackBlock : DynamicControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();
    public WorldKingdomsBattleCantUserAttackBlock()
        : base("World/KingdomsBattle/WorldKingdomsBattleCantUserAttackBlock")
    {
        Text = Language.KingdomsWar.YouCannotAttackJarlsInEnemyKingdomIfHeNoClan;
    }

    public Property<string> TextProperty
    {
        get { return this._privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get
        {
            var textTransform = Instance.transform.Find("Text");
            var textBounds = NGUIMath.CalculateRelativeWidgetBounds(textTransform);
            var messageHeight = (int)textBounds.size.y;
            _preferableSizeController.SetParameter("messageHeight", messageHeight);
            return base.PreferableSize;
        }
    }
}
