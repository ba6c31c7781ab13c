/*
 * Shows two localized mine info texts, closes by returning to the previous panel, and reports a
 * preferred size that grows with the description text.
 */
using EZData;
using UnityEngine;

public class WorldGoldMineKvKInfoBlock : DynamicControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    public WorldGoldMineKvKInfoBlock() : base("World/KingdomsBattle/WorldGoldMineKvKInfoBlock")
    {
    }

    public Property<string> TextProperty { get { return _privateTextProperty; } }

    public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

    public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }

    public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

    protected override void CreateControls()
    {
        base.CreateControls();
        Text = Language.Locations_Dialog.InfoGoldOfGodsMine_SpeedText;
        Description = Language.Locations_Dialog.InfoGoldOfGodsMine_Text;
    }

    public void CloseClick()
    {
        PanelManager.Back();
    }

    public override Point PreferableSize
    {
        get
        {
            // Each read measures the description widget's current bounds, rounds the height to
            // whole units and passes it to the size controller before the base computes the size,
            // so text changes are picked up.
            var info = ContentTransform.Find("description");
            var size = Mathf.RoundToInt(NGUIMath.CalculateRelativeWidgetBounds(info).size.y);
            _preferableSizeController.SetParameter("description", size);
            return base.PreferableSize;
        }
    }
}
