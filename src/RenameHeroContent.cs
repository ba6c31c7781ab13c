/*
 * Drives the hero rename dialog. It shows the rename item's icon, price, owned count and
 * description, and prefills an input with the hero's current name. UpdateControls finds the rename
 * item, reads the user's count and sets the bound properties; it must run before Use or BuyAndUse,
 * which rely on inputLabel, city and item. Both actions trim the typed name, pass it through
 * Helper.stripMultipleSpaces and run IsCorrectName. On a rejected name they stop; otherwise they
 * send RenameHero, set Data.DialogSuccessResult and go back.
 */
using Server;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API;
using System;
using System.Collections.Generic;
using Data;

public class RenameHeroContent : DynamicControl
{
    /// <summary>
    /// Holds the rename item found in UpdateControls; its Id, RealMoney, IconURL and name feed the
    /// price, image, description and purchase check.
    /// </summary>
    protected DictionaryInfo.Item item;
    private CityData city;
    private Transform inputLabel;
    /// <summary>
    /// Holds the owned count of the rename item; it is 0 when the user has none, which makes the
    /// buy button visible.
    /// </summary>
    protected int Count;
    private readonly EZData.Property<string> _privateCountTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<int> _privatePriceProperty = new EZData.Property<int>();
    private readonly EZData.Property<UnityEngine.Texture2D> _privateImageProperty = new EZData.Property<UnityEngine.Texture2D>();
    private readonly EZData.Property<string> _privateItemDescriptionProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateBuyButtonVisibleProperty = new EZData.Property<bool>();
    public RenameHeroContent()
        : base("RenameHeroControl")
    {
    }

    public EZData.Property<string> CountTextProperty
    {
        get { return _privateCountTextProperty; }
    }


    public string CountText
    {
        get { return CountTextProperty.GetValue(); }
        set { CountTextProperty.SetValue(value); }
    }

    public EZData.Property<int> PriceProperty
    {
        get { return _privatePriceProperty; }
    }


    public int Price
    {
        get { return PriceProperty.GetValue(); }
        set { PriceProperty.SetValue(value); }
    }

    public EZData.Property<UnityEngine.Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }


    public UnityEngine.Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    public EZData.Property<string> ItemDescriptionProperty
    {
        get { return _privateItemDescriptionProperty; }
    }


    public string ItemDescription
    {
        get { return ItemDescriptionProperty.GetValue(); }
        set { ItemDescriptionProperty.SetValue(value); }
    }

    public EZData.Property<bool> BuyButtonVisibleProperty
    {
        get { return _privateBuyButtonVisibleProperty; }
    }


    public bool BuyButtonVisible
    {
        get { return BuyButtonVisibleProperty.GetValue(); }
        set { BuyButtonVisibleProperty.SetValue(value); }
    }

    public virtual void Use()
    {
        var heroName = inputLabel.GetComponent<UIInputEx>().value;
        heroName = Helper.stripMultipleSpaces(heroName.Trim());
        if (!IsCorrectName(heroName))
        {
            return;
        }
        // Sent with false here; BuyAndUse sends the same call with true after its money check.
        CoreBase.Server.Hero.RenameHero(Data.CityId, heroName, false);
        SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);
        Data.DialogSuccessResult = true;
        PanelManager.Back();
    }

    public virtual void BuyAndUse()
    {
        var heroName = inputLabel.GetComponent<UIInputEx>().value;
        heroName = Helper.stripMultipleSpaces(heroName.Trim());
        if (!IsCorrectName(heroName))
        {
            return;
        }
        // Compares the user's money with the item's RealMoney: 40 against a price of 50 opens the
        // alert and sends nothing.
        if (CoreBase.Game.User.Money < item.RealMoney)
        {
            // Records the shortfall with the item Id before the alert offers the bank (Yes) or
            // going back (No).
            BillingStatistics.SetTriggerType(TriggerType.MoneyInsufficient, item.Id.ToString());
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, OpenBankClick, Language.Common.Yes, () =>
            {
                SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);
                PanelManager.Back();
            }, Language.Common.Noo, false);
            return;
        }
        else
        {
            SoundManager.Instance.PlaySoundByName("purchase", string.Empty);
            CoreBase.Server.Hero.RenameHero(Data.CityId, heroName, true);
            Data.DialogSuccessResult = true;
            PanelManager.Back();
        }
    }

    public void OpenBankClick()
    {
        // Goes back one panel before opening the bank with -1 and false.
        PanelManager.Back();
        PanelManager.OpenBank(-1, false);

    }

    private bool IsCorrectName(string input)
    {
        // The checks run in order: unchanged name, then empty, then length. The first failure
        // shows its alert and returns false. The input is already trimmed, so "  Alpha " against a
        // current name of "Alpha" counts as unchanged.
        if (input.Equals(city.Hero.Name))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaventMadeAnyChangesToHeroName, () =>
            {

                SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);
                PanelManager.Back();
            }, Language.Common.Back, null);
            return false;
        }

        // Input made only of whitespace arrives here empty after trimming.
        if (string.IsNullOrEmpty(input))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.SuchHeroNameIsUnacceptable, () =>
            {

                SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);
                PanelManager.Back();
            }, Language.Common.Back, null);
            return false;
        }

        // Accepts 3 to 12 characters inclusive; "Al" (2 characters) and any 13-character name get
        // the same message.
        if (input.Length < 3 || input.Length > 12)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterAtLeast3Symbols, () =>
            {

                SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);
                PanelManager.Back();
            }, Language.Common.Close, null);
            return false;
        }
        return true;
    }

	protected override void UpdateControls()
    {
        base.UpdateControls();

        city = CoreBase.Game.User.CurrentCity;

        var _panelDescriptionTransform = UIWidget.transform.FindChild("TopContent");
        inputLabel = (_panelDescriptionTransform.FindChild("HeroNameInput"));
        // Both the label and the input start with the current name, so submitting without an edit
        // fails the unchanged-name check.
        inputLabel.GetComponent<UILabel>().text = city.Hero.Name;
        inputLabel.GetComponent<UIInputEx>().value = city.Hero.Name;


        // Each matching Property-group RenameHero item overwrites the previous one, so the last
        // match in dictionary order is used.
        foreach (var itemP in CoreBase.Game.Dictionary.Items)
        {
            if (itemP.Value.ItemGroup != ItemGroup.Property)
            {
                continue;
            }

            if (itemP.Value.Type != ItemType.RenameHero)
            {
                continue;
            }
            this.item = itemP.Value;

        }

        var myitemp = DataHelper.GetUserItem(item.Id);
        Price = item.RealMoney;

        if (myitemp == null)
        {
            Count = 0;
        }
        else
        {
            Count = myitemp.Count;
        }

        SetImage(ImageProperty, item.IconURL);
        SetCountText();
        // Buying is offered only when the user owns none.
        BuyButtonVisible = Count < 1;
        
        SetItemDescription();
    }

    protected virtual void SetItemDescription()
    {
        // Inserts the item's localized name, wrapped in colour and bold tags, into the
        // description, which is itself wrapped in a colour tag.
        ItemDescription = "[dca563]" + string.Format(Language.PalaceWarrior_Dialog.WithHelpOfItemRenamingHeroYouCanAtAnyMomentChangeNameOfYourHero, "[ffe49c][b]" + (string)Language.Items.Name[item.Id] + "[/b][-]") + "[-]";
    }

    protected virtual void SetCountText()
    {
        // Builds the localized prefix followed by " x" and the formatted count, e.g. a count of 2
        // ends in "x2".
        CountText = Language.PalaceWarrior_ChangeHeroAppearance_Screen.PlayerHas + " x" + Helper.FormatNumberWithSeparator(Count);
    }

}
