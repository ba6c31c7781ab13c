/*
 * Shows a localized message whose {0} slot is filled with the ReturnBackItem name in bold, colored
 * with NGUI tags. It also has buttons that open the alliance panel or go back. The template is
 * given to the constructor and is only formatted in CreateControls. PreferableSize sizes the block
 * from the rendered "Text" height.
 */
using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class WorldKingdomsBattleAllianceBlock : DynamicControl {
    protected const string TextColor = "[dca563]";
    protected const string ItemColor = "[ffe49c]";
    /// <summary>
    /// Format template supplied by the caller; it needs a {0} slot for the item name.
    /// </summary>
    private string _localizationText;


    public WorldKingdomsBattleAllianceBlock(string localizationText) : base("World/KingdomsBattle/WorldKingdomsBattleAllianceBlock") {
        _localizationText = localizationText;
    }


    public EZData.Property<string> TextProperty {
        get { return this._privateTextProperty; }
    }

    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

    public string Text {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    
    public void AlliancesBtnClick() {
        var data = new PanelData();
        // Opens AlliancePanel on the tab at index 1.
        data.Set("tabIndex", 1);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AlliancePanel>(), data);
    }

    public void CloseBtnClick() {
        PanelManager.Back();
    }


    public override Point PreferableSize {
        get {
            var textTransform = this.Instance.transform.Find("Text");
            var textBounds = NGUIMath.CalculateRelativeWidgetBounds(textTransform);
            var messageHeight = (int)textBounds.size.y;
            _preferableSizeController.SetParameter("messageHeight", messageHeight);
            return base.PreferableSize;
        }
    }

    /// <summary>
    /// Virtual so subclasses can swap the tag colors used in CreateControls.
    /// </summary>
    protected virtual string GetTextColor() {
        return TextColor;
    }
    protected virtual string GetItemColor() {
        return ItemColor;
    }

    protected override void CreateControls() {
        base.CreateControls();

        var itemInfo = DataHelper.GetItemInfo(ItemType.ReturnBackItem);
        Text = string.Format(GetTextColor() + _localizationText + "[-]",
                                GetItemColor() + "[b]" + 	(string)Language.Items.Name[itemInfo.Id] + "[/b][-]");
    }
}
