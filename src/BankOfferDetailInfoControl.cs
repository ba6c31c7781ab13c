using System;
using System.Collections.Generic;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Control for offer info presentation
/// </summary>
public class BankOfferDetailInfoControl : DynamicControl
{
    #region Fields

    /// <summary>
    /// Currently presented proposal
    /// </summary>
    protected readonly ProposalData _proposalData;

    #endregion

    #region Properties

    /// <summary>
    /// Backing field for BannerImageProperty
    /// </summary>
    private readonly EZData.Property<Texture2D> _privateBannerImageProperty = new EZData.Property<Texture2D>();

    /// <summary>
    /// Backing field for BannerImageVisibleProperty
    /// </summary>
    private readonly EZData.Property<bool> _privateBannerImageVisibleProperty = new EZData.Property<bool>();

    /// <summary>
    /// Backing field for MoneyValueProperty
    /// </summary>
    private readonly EZData.Property<string> _privateMoneyValueProperty = new EZData.Property<string>();

    /// <summary>
    /// Backing field for AdditionalMoneyProperty
    /// </summary>
    private readonly EZData.Property<string> _privateAdditionalMoneyProperty = new EZData.Property<string>();

    /// <summary>
    /// Backing field for AdditionalPercentageProperty
    /// </summary>
    private readonly EZData.Property<string> _privateAdditionalPercentageProperty = new EZData.Property<string>();

    /// <summary>
    /// Backing field for AdditionalPercentageTextProperty
    /// </summary>
    private readonly EZData.Property<string> _privateAdditionalPercentageTextProperty = new EZData.Property<string>();

    /// <summary>
    /// Backing field for CoinsQuantityIconProperty
    /// </summary>
    private readonly EZData.Property<string> _privateCoinsQuantityIconProperty = new EZData.Property<string>();

    /// <summary>
    /// Backing field for OfferTypeProperty
    /// </summary>
    private readonly EZData.Property<int> _privateOfferTypeProperty = new EZData.Property<int>();

    #endregion

    #region ViewProperties

    /// <summary>
    /// Gets the BannerImageProperty property: Banner image associated to offer.
    /// </summary>
    public EZData.Property<Texture2D> BannerImageProperty
    {
        get { return _privateBannerImageProperty; }
    }

    /// <summary>
    /// Gets or sets the BannerImage property: Banner image associated to offer.
    /// </summary>
    public Texture2D BannerImage
    {
        get { return BannerImageProperty.GetValue(); }
        set { BannerImageProperty.SetValue(value); }
    }

    /// <summary>
    /// Gets the BannerImageVisibleProperty property: Visibility of banner image.
    /// </summary>
    public EZData.Property<bool> BannerImageVisibleProperty
    {
        get { return _privateBannerImageVisibleProperty; }
    }

    /// <summary>
    /// Gets or sets the BannerImageVisible property: Visibility of banner image.
    /// </summary>
    public bool BannerImageVisible
    {
        get { return BannerImageVisibleProperty.GetValue(); }
        set { BannerImageVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// Gets the MoneyValueProperty property: Money to be obtained.
    /// </summary>
    public EZData.Property<string> MoneyValueProperty
    {
        get { return _privateMoneyValueProperty; }
    }

    /// <summary>
    /// Gets or sets the MoneyValue property: Money to be obtained.
    /// </summary>
    public string MoneyValue
    {
        get { return MoneyValueProperty.GetValue(); }
        set { MoneyValueProperty.SetValue(value); }
    }

    /// <summary>
    /// Gets the AdditionalMoneyProperty property: Additional money to be obtained.
    /// </summary>
    public EZData.Property<string> AdditionalMoneyProperty
    {
        get { return _privateAdditionalMoneyProperty; }
    }

    /// <summary>
    /// Gets or sets the AdditionalMoney property: Additional money to be obtained.
    /// </summary>
    public string AdditionalMoney
    {
        get { return AdditionalMoneyProperty.GetValue(); }
        set { AdditionalMoneyProperty.SetValue(value); }
    }

    /// <summary>
    /// Gets the AdditionalPercentageProperty property: Additional percents given in the offer.
    /// </summary>
    public EZData.Property<string> AdditionalPercentageProperty
    {
        get { return _privateAdditionalPercentageProperty; }
    }

    /// <summary>
    /// Gets or sets the AdditionalPercentage property: Additional percents given in the offer.
    /// </summary>
    public string AdditionalPercentage
    {
        get { return AdditionalPercentageProperty.GetValue(); }
        set { AdditionalPercentageProperty.SetValue(value); }
    }

    /// <summary>
    /// Gets the AdditionalPercentageTextProperty property: Additional percents text.
    /// </summary>
    public EZData.Property<string> AdditionalPercentageTextProperty
    {
        get { return _privateAdditionalPercentageTextProperty; }
    }

    /// <summary>
    /// Gets or sets the AdditionalPercentageText property: Additional percents text.
    /// </summary>
    public string AdditionalPercentageText
    {
        get { return AdditionalPercentageTextProperty.GetValue(); }
        set { AdditionalPercentageTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Gets the CoinsQuantityIconProperty property: Money icon used in offer.
    /// </summary>
    public EZData.Property<string> CoinsQuantityIconProperty
    {
        get { return _privateCoinsQuantityIconProperty; }
    }

    /// <summary>
    /// Gets or sets the CoinsQuantityIcon property: Money icon used in offer.
    /// </summary>
    public string CoinsQuantityIcon
    {
        get { return CoinsQuantityIconProperty.GetValue(); }
        set { CoinsQuantityIconProperty.SetValue(value); }
    }

    /// <summary>
    /// Gets the OfferTypeProperty property: Type of offer.
    /// </summary>
    public EZData.Property<int> OfferTypeProperty
    {
        get { return _privateOfferTypeProperty; }
    }

    /// <summary>
    /// Gets or sets the OfferType property: Type of offer.
    /// </summary>
    public int OfferType
    {
        get { return OfferTypeProperty.GetValue(); }
        set { OfferTypeProperty.SetValue(value); }
    }

    /// <summary>
    /// Gets container transform, which contains all control childs.
    /// </summary>
    public override Transform ContentTransform
    {
        get { return Instance.transform.Find("childs"); }
    }

    /// <summary>
    /// Gets preferable control size.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);

            // Width is fixed at 768; height is the measured content height plus 554 for the fixed
            // header area, so 400 pixels of children give a height of 954.
            return new Point(768, Mathf.RoundToInt(bounds.size.y) + 554);
        }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="proposalData"> Currently presented proposal </param>
    /// <param name="prefabName">Prefab name of binding sprite.</param>
    public BankOfferDetailInfoControl(ProposalData proposalData, string prefabName = "BankPanel/SpecialOffer/BankOfferDetailInfoControl")
        : base(prefabName)
    {
        _proposalData = proposalData;
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Method is called when control is initialized.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        // The type is exposed as an int because the bound view reads OfferType as an int property.
        OfferType = (int) _proposalData.Type;
        UpdateBannerImage();
        // Money is shown with comma thousands separators, so 12500 is displayed as "12,500".
        MoneyValue = Helper.FormatNumberWithSeparator(_proposalData.Money, ",");
        AdditionalPercentageText = Language.Bank_Dialog.SpecialBonus;
        SetAdditionalPercentageValue();

        // An offer without an icon id falls back to icon 1, so CoinsQuantityIcon is never built
        // from ProposalIconId.None.
        int icon = _proposalData.IconId != ProposalIconId.None ? (int)_proposalData.IconId : 1;
        CoinsQuantityIcon = "icon_" + icon;

        AddAdditionalGoldBlock();

        // The first present whose dictionary item is a BankOfferImage is pulled out and shown
        // above the other presents, framed by 6-pixel spacers.
        List<Data.PresentData> presentDatas = _proposalData.Presents.List;
        Data.PresentData specialItemData = null;
        for (int i = 0; i < presentDatas.Count; i++)
        {
            Data.PresentData pd = presentDatas[i];
            DictionaryInfo.Item item;

            // Presents whose ItemId is not in the item dictionary are never chosen as the special
            // item; they fall through to the plain bonus item list below.
            if (CoreBase.Game.Dictionary.Items.TryGetValue(pd.ItemId, out item) &&
                item.Type == ItemType.BankOfferImage)
            {
                specialItemData = pd;
                break;
            }
        }

        if (specialItemData != null)
        {
            AddChild(new VBorderSpacingControl(6));
            AddChild(new BankSpecialItemControl(specialItemData));
            AddChild(new VBorderSpacingControl(6));
        }

        for (int i = 0; i < presentDatas.Count; i++)
        {
            var pd = presentDatas[i];

            // The skip is by ItemId, so every present that shares the special item's ItemId is
            // left out, not only the first one.
            if (specialItemData != null && specialItemData.ItemId == pd.ItemId)
            {
                continue;
            }

            DictionaryInfo.Item item;

            // Any further BankOfferImage present is inserted at index 2 when there is additional
            // money and at index 0 otherwise, so it ends up ahead of the plain bonus items.
            if (CoreBase.Game.Dictionary.Items.TryGetValue(pd.ItemId, out item) &&
                item.Type == ItemType.BankOfferImage)
            {
                if (_proposalData.AdditionalMoney > 0f)
                {
                    AddChild(new VBorderSpacingControl(6));
                }
                AddChild(new BankSpecialItemControl(pd), _proposalData.AdditionalMoney > 0f ? 2 : 0);
                continue;
            }

            var bonusItem = AddChild<BankBonusItem>(IoCSetup.Resolve<BankBonusItem>(pd, true));
            bonusItem.UpdateImage();
        }
    }

    /// <summary>
    /// Sets the value of text for the additional money.
    /// </summary>
    protected virtual void SetAdditionalPercentageValue()
    {
        // The bonus amount is drawn in an NGUI colour tag, and the percentage follows it in
        // brackets.
        AdditionalPercentage = string.Format("[FFBD30]{0}[-] ({1})",
            Helper.FormatNumberWithSeparator(_proposalData.AdditionalPercentageMoney, ","),
            Helper.FormatPercent(Helper.FormatNumberWithSeparator(_proposalData.AdditionalPercentage, ",")));
    }

    /// <summary>
    /// Adds the control of additional gold for bank offers
    /// </summary>
    protected virtual void AddAdditionalGoldBlock()
    {
        // The gold block is added only when AdditionalMoney is positive; zero or negative values
        // add nothing.
        if (_proposalData.AdditionalMoney > 0)
        {
            AddChild(IoCSetup.Resolve<BankAdditionalGoldBlock>(_proposalData.AdditionalMoney));
        }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Update banner image
    /// </summary>
    private void UpdateBannerImage()
    {
        // The banner is hidden when there is no proposal or no URL, and also when a texture is
        // already set, in which case no new load starts.
        if (_proposalData == null || BannerImage != null || string.IsNullOrEmpty(_proposalData.ImgUrl))
        {
            BannerImageVisible = false;
            return;
        }

        // The banner is marked visible before the download finishes; the callback hides it again
        // if the texture comes back null.
        BannerImageVisible = true;

        Helper.LoadWebTexture(_proposalData.ImgUrl, BannerImageProperty, texture =>
        {
            BannerImageVisible = (texture != null);
        }, this);
    }

    #endregion
}
