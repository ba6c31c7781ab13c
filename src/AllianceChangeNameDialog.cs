/*
 * Builds the dialog for changing the alliance's name and tag, through either Apply or Buy and
 * Apply. On creation the content leaves if the user has no alliance, then looks up the first
 * dictionary item of type ChangeClanName. Only when that item exists does it fill the bound texts,
 * price, icon and held count, and enable both buttons. Each button cleans the inputs, runs the
 * shared checks in CheckIsCorrectTagAndName and rejects any whitespace left in the tag. It then
 * sends ChangeNameAndTag, with the flag false for Apply and true for Buy and Apply, and leaves the
 * dialog. The held count follows ItemManager.ItemsChanged, subscribed in CreateControls and
 * removed in Clean.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Braredex.Vikings.Server.API;
using EZData;

public class AllianceChangeNameDialog : DynamicDialog
{
    /// <summary>
    /// Default dialog size is 568 by 584; the second constructor takes any size.
    /// </summary>
    public AllianceChangeNameDialog()
        : base("EmptyDialogWithShading", new Point(568, 584))
    {
    }

    public AllianceChangeNameDialog(int width, int height)
        : base("EmptyDialogWithShading", new Point(width, height))
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Add caption.
        DialogCaptionControl caption = new DialogCaptionControl();
        caption.Text = this.Data.Get<string>("caption");
        caption.CloseButtonVisible = true;
        AddChild(caption);

        // Add content.
        AddChild(IoCSetup.Resolve<AllianceChangeNameDialogContent>());
    }
}

public class AllianceChangeNameDialogContent : AllianceChangeInfoControl
{
    /// <summary>
    /// _item is the user's own holding of the change item and is null when none is held;
    /// _dictionaryItem is its dictionary entry, found in CreateControls.
    /// </summary>
    protected Data.ItemData _item;
    protected DictionaryInfo.Item _dictionaryItem;

    /// <summary>
    /// Set only after the change item's dictionary entry is found; until then both button handlers
    /// return at once.
    /// </summary>
    private bool _enabled;

    readonly EZData.Property<string> _privateAllianceTagTitleProperty = new EZData.Property<string>();
    readonly EZData.Property<string> _privateAllianceTagHelpTextProperty = new EZData.Property<string>();
    readonly EZData.Property<string> _privateTagInputTextProperty = new EZData.Property<string>();
    readonly EZData.Property<string> _privateAllianceNameTitleProperty = new EZData.Property<string>();
    readonly EZData.Property<string> _privateNameInputTextProperty = new EZData.Property<string>();
    readonly EZData.Property<string> _privateItemCountProperty = new EZData.Property<string>();
    readonly EZData.Property<string> _privateItemBlockTextProperty = new EZData.Property<string>();
    /// <summary>
    /// The price is bound as an int, filled from the entry's RealMoney.
    /// </summary>
    readonly EZData.Property<int> _privateItemPriceTextProperty = new EZData.Property<int>();
    readonly EZData.Property<string> _privateApplytButtonTextProperty = new EZData.Property<string>();
    readonly EZData.Property<string> _privateBuyAndApplyButtonTextProperty = new EZData.Property<string>();
    readonly EZData.Property<Texture2D> _privateItemIconProperty = new EZData.Property<Texture2D>();
    /// <summary>
    /// True only when the user holds at least one change item; it is recomputed on every item
    /// change.
    /// </summary>
    readonly EZData.Property<bool> _hasItem = new EZData.Property<bool>();

    public AllianceChangeNameDialogContent()
        : base("AlliancePanel/AllianceChangeNameDialogContent")
    {
    }

    public EZData.Property<string> AllianceTagTitleProperty { get { return _privateAllianceTagTitleProperty; } }
    public string AllianceTagTitle
    {
        get { return AllianceTagTitleProperty.GetValue(); }
        set { AllianceTagTitleProperty.SetValue(value); }
    }

    public EZData.Property<string> AllianceTagHelpTextProperty { get { return _privateAllianceTagHelpTextProperty; } }
    public string AllianceTagHelpText
    {
        get { return AllianceTagHelpTextProperty.GetValue(); }
        set { AllianceTagHelpTextProperty.SetValue(value); }
    }

    public EZData.Property<string> TagInputTextProperty { get { return _privateTagInputTextProperty; } }
    public string TagInputText
    {
        get { return TagInputTextProperty.GetValue(); }
        set { TagInputTextProperty.SetValue(value); }
    }

    public EZData.Property<string> AllianceNameTitleProperty { get { return _privateAllianceNameTitleProperty; } }
    public string AllianceNameTitle
    {
        get { return AllianceNameTitleProperty.GetValue(); }
        set { AllianceNameTitleProperty.SetValue(value); }
    }

    public EZData.Property<string> NameInputTextProperty { get { return _privateNameInputTextProperty; } }
    public string NameInputText
    {
        get { return NameInputTextProperty.GetValue(); }
        set { NameInputTextProperty.SetValue(value); }
    }

    public EZData.Property<string> ItemCountProperty { get { return _privateItemCountProperty; } }
    public string ItemCount
    {
        get { return ItemCountProperty.GetValue(); }
        set { ItemCountProperty.SetValue(value); }
    }

    public EZData.Property<string> ItemBlockTextProperty { get { return _privateItemBlockTextProperty; } }
    public string ItemBlockText
    {
        get { return ItemBlockTextProperty.GetValue(); }
        set { ItemBlockTextProperty.SetValue(value); }
    }

    public EZData.Property<int> ItemPriceTextProperty { get { return _privateItemPriceTextProperty; } }
    public int ItemPriceText
    {
        get { return ItemPriceTextProperty.GetValue(); }
        set { ItemPriceTextProperty.SetValue(value); }
    }

    public EZData.Property<string> ApplytButtonTextProperty { get { return _privateApplytButtonTextProperty; } }
    public string ApplytButtonText
    {
        get { return ApplytButtonTextProperty.GetValue(); }
        set { ApplytButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<string> BuyAndApplyButtonTextProperty { get { return _privateBuyAndApplyButtonTextProperty; } }
    public string BuyAndApplyButtonText
    {
        get { return BuyAndApplyButtonTextProperty.GetValue(); }
        set { BuyAndApplyButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<Texture2D> ItemIconProperty { get { return _privateItemIconProperty; } }
    public Texture2D ItemIcon
    {
        get { return ItemIconProperty.GetValue(); }
        set { ItemIconProperty.SetValue(value); }
    }

    public EZData.Property<bool> HasItemProperty { get { return _hasItem; } }
    public bool HasItem
    {
        get { return HasItemProperty.GetValue(); }
        set { HasItemProperty.SetValue(value); }
    }

    public void ApplytButtonClick()
    {
        if (!_enabled)
            return;

        // Both inputs are trimmed and passed through Helper.stripMultipleSpaces before validation.
        // The cleaned values, not the raw input, are what get sent.
        String tag = Helper.stripMultipleSpaces(TagInputText.Trim());
        String name = Helper.stripMultipleSpaces(NameInputText.Trim());

        if (!CheckIsCorrectTagAndName(name, tag))
        {
            return;
        }

        // Any whitespace still left in the tag, e.g. "AB C", is refused with an invalid symbol
        // alert, and nothing is sent.
        for (int i = 0; i < tag.Length; i++)
        {
            char c = tag[i];
            if (Char.IsWhiteSpace(c))
            {
                PanelManager.OpenAlertDialog(
                            Language.Message.Attention,
                            Language.Message.YouEnteredInvalidSymbol,
                            PanelManager.Back,
                            Language.Common.Close
                        );

                return;
            }
        }

        // The flag is false here and true in BuyAndApplyButtonClick. The dialog is left without
        // waiting for a reply.
        CoreBase.Server.Alliance.ChangeNameAndTag(name, tag, false);
        PanelManager.Back();
    }

    public void BuyAndApplyButtonClick()
    {
        if (!_enabled)
            return;

        if (_dictionaryItem == null)
            return;

        // Money is checked before the inputs. With 80 money and a price of 100, the
        // not-enough-money dialog opens with count 100 even if the inputs are also invalid.
        if (CoreBase.Game.User.Money < _dictionaryItem.RealMoney)
        {
            int price = _dictionaryItem.RealMoney;
            PanelManager.OpenNotEnoughtMoneyDialog(count: price);
            return;
        }


        // From here the steps repeat ApplytButtonClick and differ only in the final flag.
        String tag = Helper.stripMultipleSpaces(TagInputText.Trim());
        String name = Helper.stripMultipleSpaces(NameInputText.Trim());

        if (!CheckIsCorrectTagAndName(name, tag))
            return;

        for (int i = 0; i < tag.Length; i++)
        {
            char c = tag[i];
            if (Char.IsWhiteSpace(c))
            {
                PanelManager.OpenAlertDialog(
                            Language.Message.Attention,
                            Language.Message.YouEnteredInvalidSymbol,
                            PanelManager.Back,
                            Language.Common.Close
                        );

                return;
            }
        }

        CoreBase.Server.Alliance.ChangeNameAndTag(name, tag, true);
        PanelManager.Back();
    }

    public override void Clean()
    {
        base.Clean();
        // Removes the handler added in CreateControls, so item changes stop refreshing this
        // control after cleanup.
        CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
        
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Without an alliance the dialog is left at once, before anything reads the alliance's tag
        // or name.
        if (CoreBase.Game.User.Alliance == null)
        {
            PanelManager.Back();
            return;
        }
        IsFlexibleHeight = IsFlexibleWidth = true;
        
        // The first entry of type ChangeClanName met while enumerating the dictionary is used.
        foreach (var it in CoreBase.Game.Dictionary.Items)
        {
            if (it.Value.Type == Braredex.Vikings.Server.API.Dictionary.ItemType.ChangeClanName)
            {
                _dictionaryItem = it.Value;
                break;
            }
        }

        // With no such entry the texts stay unset, _enabled stays false and no item handler is
        // added.
        if (_dictionaryItem == null)
            return;

        _enabled = true;

        AllianceTagTitle = Language.Alliance_PlayerIn_ChangeName_Screen.TagOfClan;
        AllianceTagHelpText = Language.Alliance_PlayerIn_ChangeName_Screen.From3To5Symbols;
        // The inputs start with the current tag and name, and CheckIsCorrectTagAndName compares
        // against those to detect an unchanged submission.
        TagInputText = CoreBase.Game.User.Alliance.Tag;

        AllianceNameTitle = Language.Alliance_PlayerIn_ChangeName_Screen.NameOfClanUpTo20Symbols;
        NameInputText = CoreBase.Game.User.Alliance.Name;


        ItemPriceText = _dictionaryItem.RealMoney;

        ApplytButtonText = Language.Common.Apply;
        BuyAndApplyButtonText = Language.Common.BuyAndApply;

        SetItemBlockText();

        // Looks up the user's holding of the item; SetItemCount and HasItem both handle a null
        // result.
        _item = DataHelper.GetUserItem(_dictionaryItem.Id);
        SetImage(ItemIconProperty, _dictionaryItem.IconURL);
        SetItemCount();
        HasItem = _item != null && _item.Count > 0;
        Debug.Log(HasItem);
        CoreBase.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
    }

    /// <summary>
    /// The localized sentence is wrapped in one colour tag pair. string.Format then inserts the
    /// item's localized name, in its own colour pair, as argument 0.
    /// </summary>
    protected virtual void SetItemBlockText()
    {
        ItemBlockText = string.Format("[dca563]" + Language.Alliance_PlayerIn_ChangeName_Screen.WithHelpOfItemChangeClanNameYouCanChangeTagAndClanName + "[-]", "[fff5bb]" + Language.Items.Name[_dictionaryItem.Id] + "[-]");
    }

    /// <summary>
    /// Produces the "has" text followed by a count; e.g. a count of 3 gives "... x3", while both no
    /// item and a zero count give "x0".
    /// </summary>
    protected virtual void SetItemCount()
    {
        ItemCount = _item == null || _item.Count == 0 ? Language.Items_Store_Dialog.PlayerHas + " " + "x0" : Language.Items_Store_Dialog.PlayerHas + " " + "x" + _item.Count.ToString();
    }

    /// <summary>
    /// Checks run in a fixed order and stop at the first failure, each with its own alert:
    /// unchanged tag and name, both empty, name empty, tag empty, then lengths. Returns true only
    /// when every check passes.
    /// </summary>
    private bool CheckIsCorrectTagAndName(String name, String tag)
    {
        // String.Equals is ordinal and case-sensitive, so changing only letter case, e.g. "ABC" to
        // "abc", counts as a change.
        if (tag.Equals(CoreBase.Game.User.Alliance.Tag) && name.Equals(CoreBase.Game.User.Alliance.Name))
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.YouHaventMadeAnyChangesToTagOrClanName,
                PanelManager.Back,
                Language.Common.Close
            );
            return false;
        }
        // Both-empty is tested before the single-field cases so that it gets its own message.
        if (name.Length == 0 && tag.Length == 0)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.YouHaveToEnterFieldClanNameAndTag,
                PanelManager.Back,
                Language.Common.Close
            );
            return false;
        }

        if (name.Length == 0)
        {

            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.YouHaveToEnterFieldClanName,
                PanelManager.Back,
                Language.Common.Close
            );


            return false;
        }

        if (tag.Length == 0)
        {

            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.FieldTagIsntFilled,
                PanelManager.Back,
                Language.Common.Close
            );


            return false;
        }

        // Names must be 3 to 20 characters and tags 3 to 5; e.g. tag "ABCDEF" (6) and name "Xy"
        // (2) both fail. One shared message is shown for every length failure, too-long values
        // included.
        if (name.Length < 3 || name.Length > 20 || tag.Length < 3 || tag.Length > 5)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.YouHaveToEnterAtLeast3Symbols,
                PanelManager.Back,
                Language.Common.Close
            );
            return false;
        }

        return true;
    }

    /// <summary>
    /// Ignores which items changed and always re-reads the change item's holding, refreshing the
    /// count text and HasItem.
    /// </summary>
    private void ItemsChangedHandler(UpdateTypes updateType, List<int> itemIds)
    {
        _item = DataHelper.GetUserItem(_dictionaryItem.Id);
        SetItemCount();
        HasItem = _item != null && _item.Count > 0;
        Debug.Log(HasItem); 
        
    }
}
