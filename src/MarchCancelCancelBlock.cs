/*
 * Offers to cancel an outbound march with the march-return item, either one the player owns or one
 * bought for gold in the same request. CreateControls fills in the item icon, description, owned
 * count, price and button texts. The block is visible only while the march is outbound, and this
 * is rechecked on each march change. Use and BuyAndUse send the cancel request and subscribe to
 * BasePlugin.Waiting. The _waitingForUse flag blocks repeat clicks until a waiting notification
 * other than None clears it and unsubscribes.
 */
using UnityEngine;
using EZData;
using DictionaryInfo;
using Data;
using Server;
using Braredex.Vikings.Server.API;
using Veltelix.Framework;

public class MarchCancelCancelBlock : MarchControl
{
    /// <summary>
    /// True between sending a cancel request and the next waiting notification other than None.
    /// While it is set both buttons do nothing, which also keeps the handler from being subscribed
    /// twice.
    /// </summary>
    protected bool _waitingForUse;
	public MarchCancelCancelBlock(MarchBaseData march) : base(march, "MarchCancel/CancelBlock")
	{
	}

    readonly Property<string> _privateItemDescriptionProperty = new Property<string>();
    public Property<string> ItemDescriptionProperty
    {
        get { return _privateItemDescriptionProperty; }
    }
    public string ItemDescription
    {
        get { return ItemDescriptionProperty.GetValue(); }
        set { ItemDescriptionProperty.SetValue(value); }
    }

    readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    public Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }
    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    readonly Property<int> _privateCountProperty = new Property<int>();
    public Property<int> CountProperty
    {
        get { return _privateCountProperty; }
    }
    public int Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    readonly Property<string> _privateBuyAndUseButtonTextProperty = new Property<string>();
    public Property<string> BuyAndUseButtonTextProperty
    {
        get { return _privateBuyAndUseButtonTextProperty; }
    }
    public string BuyAndUseButtonText
    {
        get { return BuyAndUseButtonTextProperty.GetValue(); }
        set { BuyAndUseButtonTextProperty.SetValue(value); }
    }

    readonly Property<string> _privateUseButtonTextProperty = new Property<string>();
    public Property<string> UseButtonTextProperty
    {
        get { return _privateUseButtonTextProperty; }
    }
    public string UseButtonText
    {
        get { return UseButtonTextProperty.GetValue(); }
        set { UseButtonTextProperty.SetValue(value); }
    }

    readonly Property<int> _privatePriceProperty = new Property<int>();
    public Property<int> PriceProperty
    {
        get { return _privatePriceProperty; }
    }
    public int Price
    {
        get { return PriceProperty.GetValue(); }
        set { PriceProperty.SetValue(value); }
    }

    readonly Property<bool> _privateHasItemProperty = new Property<bool>();
    public Property<bool> HasItemProperty
    {
        get { return _privateHasItemProperty; }
    }
    public bool HasItem
    {
        get { return HasItemProperty.GetValue(); }
        set { HasItemProperty.SetValue(value); }
    }

    public void BuyAndUse()
    {
        // With too little gold no request is sent. Instead the billing trigger is recorded with
        // the item id, and a yes/no alert offers the bank: Yes runs OpenBankClick and No goes
        // back.
        if (_waitingForUse) return;
        
        var item = DataHelper.GetItemInfo(Constants.MarchReturnItemId);
        if (CoreBase.Game.User.Money < item.RealMoney)
        {
            BillingStatistics.SetTriggerType(TriggerType.Item, item.Id.ToString());
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                                         Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold,
                                         OpenBankClick, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
            return;
        }
        // The flag is set before the request here. The last argument is true, against false in
        // Use.
        _waitingForUse = true;

        CoreBase.Server.March.Cancel(this.Data.CityId, MarchBase.TimerKey, true);
        BasePlugin.Waiting += WaitUseCommandHandler;
    }

    /// <summary>
    /// Sends the same cancel request as BuyAndUse, but with the last argument false and no gold
    /// check.
    /// </summary>
    public void Use()
    {
        if (_waitingForUse) return;
        
        CoreBase.Server.March.Cancel(this.Data.CityId, MarchBase.TimerKey, false);
        
        _waitingForUse = true;
        BasePlugin.Waiting += WaitUseCommandHandler;
    }

    protected override void CreateControls()
	{
		base.CreateControls();
		var item = DataHelper.GetItemInfo(Constants.MarchReturnItemId);

        SetImage(ImageProperty, item.IconURL, false);
        ItemDescription = FormatDescription(item);

        var resource = DataHelper.GetUserItem(Constants.MarchReturnItemId);
        // A missing user-item record counts as zero owned, which makes HasItem false.
        Count = resource != null ? resource.Count : 0;

        HasItem = Count > 0;
        Price = item.RealMoney;
        BuyAndUseButtonText = Language.Common.BuyAndApply;
        UseButtonText = Language.Common.Apply;

        // Visibility is applied once here and again on every march change.
        UpdateData();
    }

    /// <summary>
    /// Wraps the localized description in the main color tag. The item's localized name, bold and
    /// in the lighter color, is passed as its format argument.
    /// </summary>
    protected virtual string FormatDescription(Item item)
    {
        return string.Format("[DCA563]" + Language.CommandCenter_Dialog.WithHelpOfItemNYouAtAnyMomentCanCancelMarch + "[-]", "[FFE49C][b]" + ((string) Language.Items.Name[item.Id]) + "[/b][-]");
    }

    protected override void MarchChanged(UpdateTypes type, int cityId, string key)
    {
        UpdateData();
    }
    /// <summary>
    /// Goes back one panel before opening the bank with arguments -1 and false.
    /// </summary>
    public void OpenBankClick()
    {
        PanelManager.Back();
        PanelManager.OpenBank(-1, false);
    }
    
    void UpdateData()
    {
        // Without march data the visibility is left as it was.
        if (this.Data == null) return;
       
        Visible = MarchBase.Direction == MarchDirection.Outbound;
    }

    void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
       // None notifications are ignored, so the block keeps waiting. Any other type ends the wait,
       // whether or not error is nonzero.
       if(command == CommandWaitingType.None) return;
        _waitingForUse = false;
        BasePlugin.Waiting -= WaitUseCommandHandler;
    }
}
