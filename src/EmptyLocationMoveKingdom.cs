/*
 * Shows a panel explaining why the kingdom move cannot happen, with a button that returns to the
 * previous panel. The message depends on the item type passed to the constructor. Any type other
 * than Empty selects the cannot-use-item message naming that item. Empty selects the town-level
 * message.
 */
using EZData;

public class EmptyLocationMoveKingdom : DynamicControl
{
    private readonly Braredex.Vikings.Server.API.Dictionary.ItemType _itemType;

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public EmptyLocationMoveKingdom(Braredex.Vikings.Server.API.Dictionary.ItemType itemType)
            : base("World/EmptyLocationMoveKingdom")
    {
        _itemType = itemType;
    }

    public Property<string> TextProperty { get { return _privateTextProperty; } }

    public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

    public void ButtonClick()
    {
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The choice is made once, when the controls are created, and the item type cannot change
        // after construction.
        if (_itemType != Braredex.Vikings.Server.API.Dictionary.ItemType.Empty)
        {
            var itemInfo = DataHelper.GetItemInfo(_itemType, false);
            SetCannotUseItemText(itemInfo);
        }
        else
        {
            SetLevelAboveText();
        }
    }

    protected virtual void SetLevelAboveText()
    {
        Text = "[DCA563]" + Language.Locations_Dialog.NotCapturedCantMoveTownTownLevelIsAbove5 + "[-]";
    }

    protected virtual void SetCannotUseItemText(DictionaryInfo.Item item)
    {
        // The item name is wrapped in bold and color tags and substituted into the placeholder of
        // the localized format.
        Text = string.Format("[dca563]" + Language.KingdomsWar.YouCannotUseItemWhileAnotherKingdom + "[-]",
                             "[ffe49c][b]" + (string)Language.Items.Name[item.Id] + "[/b][-]");
    }
}
