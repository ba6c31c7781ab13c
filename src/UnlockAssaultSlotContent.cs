/*
 * Panel content offering an extra assault slot through an item. UpdateControls finds the
 * assault-slot item in the item dictionary and fills in the price, owned count, image and texts.
 * Use sends the extend request directly. BuyAndUse first compares the user's money with the item
 * price and then either sends the request as a purchase or offers the bank. Both actions read the
 * assault id from Data under assaultData and go back one panel.
 */
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API;
using Data;

public class UnlockAssaultSlotContent : DynamicControl
{
    /// <summary>
    /// Set by UpdateControls. BuyAndUse and FormatItemDescription dereference it, so UpdateControls
    /// must have found an item before they run.
    /// </summary>
    protected DictionaryInfo.Item item;

    #region Properties

    public EZData.Property<string> CountProperty { get { return _privateCountProperty; } }
    public string Count { get { return CountProperty.GetValue(); } set { CountProperty.SetValue(value); } }
    private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();

    public EZData.Property<string> ItemCountTitileProperty { get { return _privateItemCountTitileProperty; } }
    public string ItemCountTitile { get { return ItemCountTitileProperty.GetValue(); } set { ItemCountTitileProperty.SetValue(value); } }
    private readonly EZData.Property<string> _privateItemCountTitileProperty = new EZData.Property<string>();

    public EZData.Property<int> PriceProperty { get { return _privatePriceProperty; } }
    public int Price { get { return PriceProperty.GetValue(); } set { PriceProperty.SetValue(value); } }
    private readonly EZData.Property<int> _privatePriceProperty = new EZData.Property<int>();

    public EZData.Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }
    public Texture2D Image { get { return ImageProperty.GetValue(); } set { ImageProperty.SetValue(value); } }
    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

    public EZData.Property<string> ItemDescriptionProperty { get { return _privateItemDescriptionProperty; } }
    public string ItemDescription { get { return ItemDescriptionProperty.GetValue(); } set { ItemDescriptionProperty.SetValue(value); } }
    private readonly EZData.Property<string> _privateItemDescriptionProperty = new EZData.Property<string>();

    public EZData.Property<bool> BuyButtonVisibleProperty { get { return _privateBuyButtonVisibleProperty; } }
    public bool BuyButtonVisible { get { return BuyButtonVisibleProperty.GetValue(); } set { BuyButtonVisibleProperty.SetValue(value); } }
    private readonly EZData.Property<bool> _privateBuyButtonVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<string> CaptionProperty { get { return _privateCaptionProperty; } }
    public string Caption { get { return CaptionProperty.GetValue(); } set { CaptionProperty.SetValue(value); } }
    private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();
    #endregion

    private CityData city;
    private int _count;

    #region Constructors

    public UnlockAssaultSlotContent()
        : base("Assault/UnlockAssaultSlotControl")
    {
    }
    #endregion

    #region Instance Methods

    public virtual void Use()
    {
        // Passes false to AssaultExtend, where BuyAndUse passes true after its money check.
        CoreBase.Server.Assault.AssaultExtend(Data.Get<AssaultData>("assaultData").Id, false);
        SoundManager.Instance.PlaySoundByName("window_close");
        PanelManager.Back();
    }

    public virtual void BuyAndUse()
    {
        // When money is short, records a hard-currency billing trigger for the item id, then asks
        // about the bank. Yes goes through OpenBankClick; No just goes back.
        if (CoreBase.Game.User.Money < item.RealMoney)
        {
            BillingStatistics.SetTriggerType(TriggerType.HardCurrency, item.Id.ToString());
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold,
                OpenBankClick,
                Language.Common.Yes,
                PanelManager.Back,
                Language.Common.Noo);
            return;
        }

        SoundManager.Instance.PlaySoundByName("purchase", string.Empty);
        CoreBase.Server.Assault.AssaultExtend(Data.Get<AssaultData>("assaultData").Id, true);
        SoundManager.Instance.PlaySoundByName("window_close");
        PanelManager.Back();
    }

    /// <summary>
    /// The item's localized name, bold and in its own color tag, fills the sentence's first
    /// placeholder. The whole sentence is then wrapped in an outer color tag.
    /// </summary>
    protected virtual string FormatItemDescription()
    {
        return string.Format(
            "[dca563]{0}[-]",
            string.Format(
                Language.OnslaughtMoreDetailed_Dialog.WithHelpOfItemNYouCanOpenAdditionalSlotForOneMoreParticipantOfOnslaught,
                "[ffe49c][b]" + (string)Language.Items.Name[item.Id] + "[/b][-]"));
    }
    #endregion

    #region Handlers

    protected override void UpdateControls()
    {
        base.UpdateControls();

        // If several items match both the Speedups group and the AssaultSlots type, the last one
        // enumerated is kept.
        foreach (var pair in CoreBase.Game.Dictionary.Items)
        {
            if (pair.Value.ItemGroup != ItemGroup.Speedups)
            {
                continue;
            }

            if (pair.Value.Type != ItemType.AssaultSlots)
            {
                continue;
            }

            item = pair.Value;
        }

        if (item != null)
        {
            var userItem = DataHelper.GetUserItem(item.Id);
            
            Price = item.RealMoney;

            _count = userItem != null ? userItem.Count : 0;

            SetImage(ImageProperty, item.IconURL);
        }
        else
        {
            // With no such item, every label and the buy button keep their previous values.
            return;
        }

        ItemCountTitile = Language.PalaceWarrior_ChangeHeroAppearance_Screen.PlayerHas;
        Count = Helper.FormatNumberWithSeparator(_count, ",", false);
        // The buy button shows only when the user owns none of the item: a count of 0 shows it, a
        // count of 1 hides it.
        BuyButtonVisible = _count < 1;
        
        Caption = Language.OnslaughtMoreDetailed_Dialog.YouCanDeblockThisSlotAndLetOneMoreJarlTakePartInOnslaught;

        ItemDescription = FormatItemDescription();
    }

    public void OpenBankClick()
    {
        // Goes back once before opening the bank.
        PanelManager.Back();
        PanelManager.OpenBank();
    }

    #endregion

}
