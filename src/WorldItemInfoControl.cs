/*
 * Builds the colored help text for one relocation item, chosen by the "itemType" entry in Data.
 * This is the same key that WorldKingdomsBattleBlock.ImageClick puts into the panel data for
 * WorldItemInfoDialog. The text is an NGUI markup string: a localized template wrapped in the text
 * color tag and "[-]", with item names in the item color tag filled into its format slots.
 * PreferableSize measures the rendered text so the layout can grow with it.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Data;
using DictionaryInfo;

public class WorldItemInfoControl : DynamicControl {
    /// <summary>
    /// NGUI color tags; each one is closed by the "[-]" appended after the wrapped text.
    /// </summary>
    private const string TextColor = "[553615]";
    private const string ItemColor = "[8E0802]";

    public WorldItemInfoControl() : base("World/WorldItemInfoControl") {
    }

    public EZData.Property<string> TextProperty {
        get { return _privateTextProperty; }
    }

    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

    public string Text {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }


    public void CloseBtnClick() {
        PanelManager.Back();
    }

    /// <summary>
    /// Measures the "Text" child's widget bounds and truncates the height to an int, so 47.8
    /// becomes 47. It hands that to the size controller as "messageHeight" before the base size is
    /// computed.
    /// </summary>
    public override Point PreferableSize {
        get {
            var textTransform = this.Instance.transform.Find("Text");
            var textBounds = NGUIMath.CalculateRelativeWidgetBounds(textTransform);
            var messageHeight = (int)textBounds.size.y;
            _preferableSizeController.SetParameter("messageHeight", messageHeight);
            return base.PreferableSize;
        }
    }

    protected override void CreateControls() {
        base.CreateControls();
        SetText();
    }

    protected virtual void SetText() {
        var itemType = Data.Get<ItemType>("itemType");
        var itemInfo = DataHelper.GetItemInfo(itemType);
        // Item types other than these three leave Text unchanged.
        switch (itemType) {
            case ItemType.ReturnBackItem:
                Text = string.Format(
                    TextColor + Language.KingdomsWar.ItemUsedRelocateYourTownToAnEnemyKingdom_Text + "[-]",
                    ItemColor + (string)Language.Items.Name[itemInfo.Id] + "[-]");
                break;

            case ItemType.KingdomCityReturnItem:
                // This template takes two slots: {0} gets this item's name and {1} the name of
                // ReturnBackItem.
                var itemInfoReturnBackItem = DataHelper.GetItemInfo(ItemType.ReturnBackItem);
                Text = string.Format(
                    TextColor + Language.KingdomsWar.ItemAllowsReturnYourTownInYourKingdom + "[-]",
                    ItemColor + (string)Language.Items.Name[itemInfo.Id] + "[-]",
                    ItemColor + (string)Language.Items.Name[itemInfoReturnBackItem.Id] + "[-]");
                break;

            case ItemType.MoveYourTownInBeginner:
                Text = string.Format(
                    TextColor + Language.KingdomsWar.ItemMovingBeginner_Text + "[-]",
                    ItemColor + (string)Language.Items.Name[itemInfo.Id] + "[-]");
                break;
        }
    }
}
