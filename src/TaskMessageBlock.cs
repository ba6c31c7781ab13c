using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

#if NGUI
using reIU2D.NGUI;
#else
#endif

public abstract class TaskMessageBlock : DynamicControl
{
    public Property<string> TextProperty { get { return _privateTextProperty; } }
    public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }
    private readonly Property<string> _privateTextProperty = new Property<string>();
    
    public Property<bool> ButtonIsVisibleProperty { get { return _privateButtonIsVisibleProperty; } }
    public bool ButtonIsVisible { get { return ButtonIsVisibleProperty.GetValue(); } set { ButtonIsVisibleProperty.SetValue(value); } }
    private readonly Property<bool> _privateButtonIsVisibleProperty = new Property<bool>();
    
    public Property<string> ButtonTextProperty { get { return _privateButtonTextProperty; } }
    public string ButtonText { get { return ButtonTextProperty.GetValue(); } set { ButtonTextProperty.SetValue(value); } }
    private readonly Property<string> _privateButtonTextProperty = new Property<string>();
    
    public Property<string> TimeLeftProperty { get { return _privateTimeLeftProperty; } }
    public string TimeLeft { get { return TimeLeftProperty.GetValue(); } set { TimeLeftProperty.SetValue(value); } }
    private readonly Property<string> _privateTimeLeftProperty = new Property<string>();
    
    public Property<int> ItemCountProperty { get { return _privateItemCountProperty; } }
    public int ItemCount { get { return ItemCountProperty.GetValue(); } set { ItemCountProperty.SetValue(value); } }
    private readonly Property<int> _privateItemCountProperty = new Property<int>();
    
    public Property<string> InfoBlockTitleProperty { get { return _privateInfoBlockTitleProperty; } }
    public string InfoBlockTitle { get { return InfoBlockTitleProperty.GetValue(); } set { InfoBlockTitleProperty.SetValue(value); } }
    private readonly Property<string> _privateInfoBlockTitleProperty = new Property<string>();
    
    public Property<string> UserHasTitleProperty { get { return _privateUserHasTitleProperty; } }
    public string UserHasTitle { get { return UserHasTitleProperty.GetValue(); } set { UserHasTitleProperty.SetValue(value); } }
    private readonly Property<string> _privateUserHasTitleProperty = new Property<string>();
    
    public Property<string> ItemCountTextProperty { get { return _privateItemCountTextProperty; } }
    public string ItemCountText { get { return ItemCountTextProperty.GetValue(); } set { ItemCountTextProperty.SetValue(value); } }
    private readonly Property<string> _privateItemCountTextProperty = new Property<string>();
    
    public Property<string> ItemBlockTextProperty { get { return _privateItemBlockTextProperty; } }
    public string ItemBlockText { get { return ItemBlockTextProperty.GetValue(); } set { ItemBlockTextProperty.SetValue(value); } }
    private readonly Property<string> _privateItemBlockTextProperty = new Property<string>();
    
    public Property<string> ItemPriceTextProperty { get { return _privateItemPriceTextProperty; } }
    public string ItemPriceText { get { return ItemPriceTextProperty.GetValue(); } set { ItemPriceTextProperty.SetValue(value); } }
    private readonly Property<string> _privateItemPriceTextProperty = new Property<string>();
    
    public Property<string> ApplytButtonTextProperty { get { return _privateApplytButtonTextProperty; } }
    public string ApplytButtonText { get { return ApplytButtonTextProperty.GetValue(); } set { ApplytButtonTextProperty.SetValue(value); } }
    private readonly Property<string> _privateApplytButtonTextProperty = new Property<string>();
    
    public Property<string> BuyAndApplyButtonTextProperty { get { return _privateBuyAndApplyButtonTextProperty; } }
    public string BuyAndApplyButtonText { get { return BuyAndApplyButtonTextProperty.GetValue(); } set { BuyAndApplyButtonTextProperty.SetValue(value); } }
    private readonly Property<string> _privateBuyAndApplyButtonTextProperty = new Property<string>();

    public Property<Texture2D> ItemIconProperty { get { return _privateItemIconProperty; } }
    public Texture2D ItemIcon { get { return ItemIconProperty.GetValue(); } set { ItemIconProperty.SetValue(value); } }
    private readonly Property<Texture2D> _privateItemIconProperty = new Property<Texture2D>();
    
    private readonly TaskClass _taskClass;
    private readonly bool _isVip;
    protected DictionaryInfo.Item _dictionaryItem;
    private ItemData _item;
    private bool _waitingForUse;

    public TaskMessageBlock(TaskClass taskClass,  string text, string prefabName, bool simple, string buttonText, bool isVip = false)
        : base(prefabName ?? "TaskWarningMessage")
    {
        _taskClass = taskClass;
        Text = text;
        ButtonIsVisible = !simple;
        ButtonText = buttonText;
        _isVip = isVip;
    }

    public void ButtonClick()
    {
		PanelManager.Instance.OpenPanel(_isVip ? IoCSetup.ResolveType<VipAccountPanel>() : IoCSetup.ResolveType<AlliancePanel>());
    }

    public void UseButtonClick()
    {
        if(IsPanelCleaning || Server.BasePlugin.IsWaitCommand)
        {
            return;
        }

        if(_dictionaryItem == null)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("new_task", string.Empty);

        CoreBase.Server.Item.UseItem(CoreBase.Game.User.CurrentCityId, _dictionaryItem.Id, 1);
    }

    public void BuyAndUseButtonClick()
    {
        if(IsPanelCleaning || Server.BasePlugin.IsWaitCommand || _waitingForUse)
        {
            return;
        }
        
        if(_dictionaryItem == null)
        {
            return;
        }

        if(CoreBase.Game.User.Money < _dictionaryItem.RealMoney)
        {
            PanelManager.OpenNotEnoughtMoneyDialog();
            return;
        }

        _waitingForUse = true;

        CoreBase.Server.Item.BuyItem(_dictionaryItem.Id, true, 1);

        Server.BasePlugin.Waiting += WaitBuyCommandHandler;
    }
    
    public override void Clean()
    {
        base.Clean();
        Server.BasePlugin.Waiting -= WaitBuyCommandHandler;
        Server.BasePlugin.Waiting -= WaitUseCommandHandler;
    }
    
    public void UpdateView(string secondsToString)
    {
        TimeLeft = secondsToString;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        IsFlexibleHeight = IsFlexibleWidth = true;

        if (!ButtonIsVisible)
        {
            foreach (var item in CoreBase.Game.Dictionary.Items)
            {
                if (item.Value.Type == ItemType.TaskC1 && _taskClass == TaskClass.C1)
                {
                    _dictionaryItem = item.Value;
                    break;
                }
                if (item.Value.Type == ItemType.TaskC2 && _taskClass == TaskClass.C2)
                {
                    _dictionaryItem = item.Value;
                    break;
                }
                if (item.Value.Type == ItemType.TaskC3 && _taskClass == TaskClass.C3)
                {
                    _dictionaryItem = item.Value;
                    break;
                }
            }

            if (_dictionaryItem == null)
            {
                return;
            }

            FillInfo();

            ItemBlockText = (string)Language.Items.Description_tech[_dictionaryItem.Id];
            ItemPriceText = Helper.FormatNumberWithSeparator(_dictionaryItem.RealMoney, ",", false);
            ApplytButtonText = Language.Common.Apply;
            BuyAndApplyButtonText = Language.Common.BuyAndApply;
            UserHasTitle = Language.Items_Store_Dialog.PlayerHas;

            SetImage(ItemIconProperty, _dictionaryItem.IconURL);

            _item = DataHelper.GetUserItem(_dictionaryItem.Id);
            ItemCount = _item == null || _item.Count == 0 ? 0 : _item.Count;
            ItemCountText = "x" + ItemCount;
        }
    }

    protected abstract void FillInfo();
    
    private void WaitBuyCommandHandler(string message, CommandWaitingType command, int error)
    {
        Server.BasePlugin.Waiting -= WaitBuyCommandHandler;
        
        if(command != CommandWaitingType.End)
        {
            _waitingForUse = false;
            return;
        }

        this.UseButtonClick();

        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }
    
    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        if(command == CommandWaitingType.Start)
        {
            return;
        }

        _waitingForUse = false;

        Server.BasePlugin.Waiting -= WaitUseCommandHandler;
    }
}
