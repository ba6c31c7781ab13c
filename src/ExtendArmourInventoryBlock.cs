/*
 * Dialog for the ArmorInventoryDoubleSlot item. It shows how many the player owns and the gold
 * price, and offers to use an owned one or to buy and use one in a single step. CreateControls
 * fills every bound text and the image from the item info and the user's items, then asks the
 * parent to update. Use and BuyAndUse both set _waitingForUse and attach WaitUseCommandHandler to
 * BasePlugin.Waiting before sending their server command, so further clicks are ignored until the
 * handler sees a state other than None. The handler then detaches and clears the flag, and on End
 * it closes the dialog.
 */
using System;
using System.Linq;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Server;

public class ExtendArmourInventoryBlock : DialogControl
{
    /// <summary>
    /// Color markup strings for labels; "[-]" in the texts below ends the most recent color.
    /// </summary>
    private const string TextColor = "[dca563]";
    private const string ItemMisColor = "[FFFAAD]";
    private const string ItemColor = "[ffe49c]";
    
    /// <summary>
    /// True from sending a use or buy command until WaitUseCommandHandler sees its outcome; both
    /// buttons do nothing meanwhile.
    /// </summary>
    private bool _waitingForUse;
    private Point _targetWorldPoint;
    private bool waitLeaveAlliance;
    private ItemType _selectedItemType;
    private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateBuyAndUseButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateUseButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privatePriceProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateRenameTownItemDescriptionProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privatehasItemProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateInfoBtnEnabledProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();
    private readonly EZData.Property<UnityEngine.Texture2D> _privateImageProperty = new EZData.Property<UnityEngine.Texture2D>();
    private readonly EZData.Property<string> _privateAlertTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCloseButtonTextProperty = new EZData.Property<string>();

    public ExtendArmourInventoryBlock()
        : base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/ExtendArmorInventoryDialog")
    {
    }

    public EZData.Property<string> CountProperty { get { return this._privateCountProperty; } }
    public string Count
    {
        get
        {
            return CountProperty.GetValue();
        }
        set
        {
            CountProperty.SetValue(value);
        }
    }
    public EZData.Property<string> BuyAndUseButtonTextProperty { get { return this._privateBuyAndUseButtonTextProperty; } }
    public string BuyAndUseButtonText
    {
        get
        {
            return BuyAndUseButtonTextProperty.GetValue();
        }
        set
        {
            BuyAndUseButtonTextProperty.SetValue(value);
        }
    }
    public EZData.Property<string> UseButtonTextProperty { get { return this._privateUseButtonTextProperty; } }
    public string UseButtonText
    {
        get
        {
            return UseButtonTextProperty.GetValue();
        }
        set
        {
            UseButtonTextProperty.SetValue(value);
        }
    }
    public EZData.Property<string> PriceProperty { get { return this._privatePriceProperty; } }
    public string Price
    {
        get
        {
            return PriceProperty.GetValue();
        }
        set
        {
            PriceProperty.SetValue(value);
        }
    }
    public EZData.Property<string> RenameTownItemDescriptionProperty { get { return this._privateRenameTownItemDescriptionProperty; } }
    public string RenameTownItemDescription
    {
        get
        {
            return RenameTownItemDescriptionProperty.GetValue();
        }
        set
        {
            RenameTownItemDescriptionProperty.SetValue(value);
        }
    }
    public EZData.Property<bool> hasItemProperty { get { return this._privatehasItemProperty; } }
    public bool hasItem
    {
        get
        {
            return hasItemProperty.GetValue();
        }
        set
        {
            hasItemProperty.SetValue(value);
        }
    }
    public EZData.Property<bool> InfoBtnEnabledProperty { get { return this._privateInfoBtnEnabledProperty; } }
    public bool InfoBtnEnabled
    {
        get
        {
            return InfoBtnEnabledProperty.GetValue();
        }
        set
        {
            InfoBtnEnabledProperty.SetValue(value);
        }
    }
    public EZData.Property<bool> ClickEffectEnableProperty { get { return this._privateClickEffectEnableProperty; } }
    public bool ClickEffectEnable
    {
        get
        {
            return ClickEffectEnableProperty.GetValue();
        }
        set
        {
            ClickEffectEnableProperty.SetValue(value);
        }
    }
    public EZData.Property<UnityEngine.Texture2D> ImageProperty { get { return this._privateImageProperty; } }
    public UnityEngine.Texture2D Image
    {
        get
        {
            return ImageProperty.GetValue();
        }
        set
        {
            ImageProperty.SetValue(value);
        }
    }
    public EZData.Property<string> AlertTextProperty { get { return this._privateAlertTextProperty; } }
    public string AlertText
    {
        get
        {
            return AlertTextProperty.GetValue();
        }
        set
        {
            AlertTextProperty.SetValue(value);
        }
    }
    public EZData.Property<string> CloseButtonTextProperty { get { return this._privateCloseButtonTextProperty; } }
    public string CloseButtonText
    {
        get
        {
            return CloseButtonTextProperty.GetValue();
        }
        set
        {
            CloseButtonTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Height of the content: 425 plus the Alert widget's height, e.g. 485 for a 60-pixel alert. A
    /// missing content transform, Alert child or widget falls back to 425.
    /// </summary>
    public int ContentHeight
    {
        get
        {
            // размер, когда нет сообщения
            int result = 425;
            
            var content = ContentTransform;
            if (content == null)
            {
                return result;
            }

            var alert = content.FindChild("Alert");
            if (alert == null)
            {
                return result;
            }

            var widget = alert.GetComponent<UIWidget>();
            if (widget == null)
            {
                return result;
            }

            return result + widget.height;
        }
    }

    public void BuyAndUse()
    {
        // Ignored while a panel is opening or an earlier command is pending, so a double tap sends
        // one purchase.
        if (PanelManager.Instance.IsPanelOpening || this._waitingForUse)
        {
            return;
        }

        // Uses the same info lookup as CreateControls, so the price checked is the one the dialog
        // shows.
        var info = DataHelper.GetItemInfo(ItemType.ArmorInventoryDoubleSlot, true);
        // With too little gold, an alert offers the bank instead: Yes runs OpenBankClick, No only
        // goes back.
        if (CoreBase.Game.User.Money < info.RealMoney)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, this.OpenBankClick, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
            return;
        }

        this._waitingForUse = true;
        SoundManager.Instance.PlaySoundByName("purchase", string.Empty);
        // The handler is attached before the server call, so a state report raised during or after
        // the call reaches it.
        BasePlugin.Waiting += WaitUseCommandHandler;
        CoreBase.Server.Item.BuyAndUseItem(info.Id, CoreBase.Game.User.CurrentCityId);
    }

    public void Use()
    {
        if (PanelManager.Instance.IsPanelOpening)
        {
            return;
        }

        if (this._waitingForUse)
        {
            return;
        }

        var item = DataHelper.GetUserItem(ItemType.ArmorInventoryDoubleSlot);
        // Returns without feedback when the user owns none of the item.
        if (item == null || item.Count < 1)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("apply_subject", string.Empty);
        BasePlugin.Waiting += WaitUseCommandHandler;
        this._waitingForUse = true;
        // Argument order differs from BuyAndUseItem: here the city id comes first, then the owned
        // item's id.
        CoreBase.Server.Item.UseItem(CoreBase.Game.User.CurrentCityId, item.Id);
    }

    public void OpenBankClick()
    {
        // Runs as the Yes action of the not-enough-gold alert; it goes back one panel, then opens
        // the bank.
        PanelManager.Back();
        PanelManager.OpenBank();
    }

    public void Close()
    {
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var info = DataHelper.GetItemInfo(ItemType.ArmorInventoryDoubleSlot, true);
        var item = DataHelper.GetUserItem(ItemType.ArmorInventoryDoubleSlot);
        this._selectedItemType = info.Type;

        this.InfoBtnEnabled = false;

        SetImage(this.ImageProperty, info.IconURL);

        // The localized format string is wrapped in the text color, and the item's name is
        // inserted bold in the item color; the appended "[-]" ends the outer color.
        this.RenameTownItemDescription = TextColor + string.Format(
            Language.Forge_Dialog.AdditionalFreeSlotsInventory + "[-]",
            ItemColor + "[b]" + Language.Items.Name[info.Id] + "[/b][-]");
        
        // A missing item counts as zero, which gives a count like "x0" and sets hasItem to false.
        var itemCount = item == null ? 0 : item.Count;
        this.Count = string.Format("{0} x{1}", Language.ItemsOfResourseReplenishment_Dialog.PlayerHas, itemCount);
        this.hasItem = itemCount > 0;
        // Price string built with "," passed as the separator.
        this.Price = string.Format("{0}", Helper.FormatNumberWithSeparator(info.RealMoney, ","));
        this.BuyAndUseButtonText = Language.Common.BuyAndApply;
        this.UseButtonText = Language.Common.Apply;
        this.CloseButtonText = Language.Common.Close;
        // The alert message is wrapped in a color tag built from the hex code given as the second
        // format argument.
        this.AlertText = string.Format(
            "[{1}]{0}[-]",
            Language.Forge_Dialog.InventoryFullMessage,
            "838181");

        // Asks the parent to update only after all bound values are set.
        Parent.Update();
    }

    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        // None keeps the handler attached and the flag set. Any other state ends the wait, but
        // only End closes the dialog, so otherwise the buttons work again.
        if (command == CommandWaitingType.None)
        {
            return;
        }

        this._waitingForUse = false;
        BasePlugin.Waiting -= WaitUseCommandHandler;

        if (command == CommandWaitingType.End)
        {
            this.Close();
        }
    }
}
