/*
 * Shows one present as a special row with icon, localized item name, an 'x' count and a more-info
 * text, and opens a detail dialog when its info button is clicked. All values are read from the
 * PresentData given to the constructor and set once in CreateControls; the press handlers only
 * toggle a bindable flag while the info button is held.
 */
using Data;
using UnityEngine;
using EZData;
using Assets.Scripts.Dialogs;
public class BankSpecialItemControl : DynamicControl
{
    /// <summary>
    /// Read in CreateControls and passed on to the dialog; never changed.
    /// </summary>
    private readonly Data.PresentData _presentData;
    private readonly EZData.Property<Texture2D> _privateIconTextureProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<string> _privateItemNameProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateDetailInfoTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateCountTextProperty = new EZData.Property<string>();

    /// <summary>
    /// True between InfoBtnOnPressStart and InfoBtnOnPressEnd, giving the prefab a pressed state to
    /// bind.
    /// </summary>
    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

    public BankSpecialItemControl(PresentData present) : base("BankPanel/BankSpecialItemControl")
    {
        _presentData = present;
    }

    public EZData.Property<Texture2D> IconTextureProperty
    {
        get
        {
            return _privateIconTextureProperty;
        }
    }

    public Texture2D IconTexture
    {
        get
        {
            return IconTextureProperty.GetValue();
        }
        set
        {
            IconTextureProperty.SetValue(value);
        }
    }

    public EZData.Property<string> ItemNameProperty
    {
        get
        {
            return _privateItemNameProperty;
        }
    }

    public string ItemName
    {
        get
        {
            return ItemNameProperty.GetValue();
        }
        set
        {
            ItemNameProperty.SetValue(value);
        }
    }

    public EZData.Property<string> DetailInfoTextProperty
    {
        get
        {
            return _privateDetailInfoTextProperty;
        }
    }

    public string DetailInfoText
    {
        get
        {
            return DetailInfoTextProperty.GetValue();
        }
        set
        {
            DetailInfoTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> CountTextProperty
    {
        get
        {
            return _privateCountTextProperty;
        }
    }

    public string CountText
    {
        get
        {
            return CountTextProperty.GetValue();
        }
        set
        {
            CountTextProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> ClickEffectEnableProperty
    {
        get
        {
            return _privateClickEffectEnableProperty;
        }
    }

    public bool ClickEffectEnable
    {
        get
        {
			return ClickEffectEnableProperty.GetValue();
        }
        set
        {
			ClickEffectEnableProperty.SetValue (value);
        }
    }

    public void InfoBtnClick()
    {
        // Plays the click sound, then opens ActiveCitySkinBoostDialog, resolved through IoC, with
        // the present under the 'presentData' key and -1 as last argument.
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
        PanelData data = new PanelData();
        data.Set("presentData", _presentData);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ActiveCitySkinBoostDialog>(), data, -1);
    }
    public void InfoBtnOnPressStart()
    {
        ClickEffectEnable = true;
    }

    public void InfoBtnOnPressEnd()
    {
        ClickEffectEnable = false;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The name lookup uses ItemId even when the item is missing from the dictionary; only the
        // icon is guarded by the ContainsKey check below.
        ItemName = (string)Language.Items.Name[_presentData.ItemId];
        DetailInfoText = Language.Bank_Dialog.MoreInfoOnItemBonuses;
        // Unlike BankBonusItem, the count always takes the 'x' prefix whatever the present type.
        CountText = "x" + Helper.FormatNumberWithSeparator(_presentData.Value, ",");
        if (CoreBase.Game.Dictionary.Items.ContainsKey(_presentData.ItemId))
        {
            // Writes through the private field, the same property IconTexture reads.
            SetImage(_privateIconTextureProperty, CoreBase.Game.Dictionary.Items[_presentData.ItemId].IconURL);
        }
    }
}
