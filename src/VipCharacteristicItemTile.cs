/*
 * Shows one VIP boost as a row: a localized description picked by boost type, plus either a
 * formatted value or an icon flag. CreateControls fills the bound properties once from
 * VipLevelBoostData. UpdateTile can later switch the icon on or off, but only for the icon-style
 * boost types. Each bindable property wraps a Property<T> object that the prefab binds to, and the
 * plain property reads and writes through it.
 */
using EZData;

using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

public class VipCharacteristicItemTile : DynamicControl
{
    /// <summary>
    /// When data is null, CreateControls cleans the tile and shows nothing.
    /// </summary>
    public VipCharacteristicItemTile(string prefab = "BuyVipAccount/CharacteristicItemTile", VipLevelBoostData data = null)
        :base(prefab)
    {
        VipLevelBoostData = data;
    }
    
    #region Bindable Properties

    public Property<string> DescriptionTextProperty
    {
        get { return _privateDescriptionTextProperty; }
    }

    private readonly Property<string> _privateDescriptionTextProperty = new Property<string>();

    public string DescriptionText
    {
        get { return DescriptionTextProperty.GetValue(); }
        set { DescriptionTextProperty.SetValue(value); }
    }
    
    public Property<string> ValueTextProperty
    {
        get { return _privateValueTextProperty; }
    }

    private readonly Property<string> _privateValueTextProperty = new Property<string>();

    public string ValueText
    {
        get { return ValueTextProperty.GetValue(); }
        set { ValueTextProperty.SetValue(value); }
    }
    
    public Property<bool> IsIconProperty
    {
        get { return _privateIsIconProperty; }
    }

    private readonly Property<bool> _privateIsIconProperty = new Property<bool>();

    public bool IsIcon
    {
        get { return IsIconProperty.GetValue(); }
        set { IsIconProperty.SetValue(value); }
    }
    
    public Property<bool> IsLastProperty
    {
        get { return _privateIsLastProperty; }
    }

    private readonly Property<bool> _privateIsLastProperty = new Property<bool>();

    public bool IsLast
    {
        get { return IsLastProperty.GetValue(); }
        set { IsLastProperty.SetValue(value); }
    }
    #endregion

    /// <summary>
    /// Protected so a subclass constructor can assign it after calling this constructor without
    /// data.
    /// </summary>
    protected VipLevelBoostData VipLevelBoostData
    {
        get;
        set;
    }

    #region Controls
        
    protected override void CreateControls()
    {
        base.CreateControls();
        // Without boost data there is nothing to display, so the tile cleans itself and stops.
        if (VipLevelBoostData == null)
        {
            Clean();
            return;
        }

        // BonusList is indexed by the numeric BoostType value, so the list order has to follow the
        // enum order.
        DescriptionText = (string)Language.Vip_Bonuses_Screen.BonusList[(int)VipLevelBoostData.BoostType];
        // Cleared first so the icon-style types end up with no value text.
        ValueText = string.Empty;
        switch (VipLevelBoostData.BoostType)
        {
            case BoostType.BonusChatIndex:
            case BoostType.BonusAttackArmyIndex:
            case BoostType.ReduceReducedLimitationFinishBuildIndex:          
            case BoostType.BonusMissionXp:
                // These four types show an icon instead of a number.
                IsIcon = true;
                break;
            case BoostType.ResourceStorage:
            case BoostType.TroopHousing:
            case BoostType.ScoutingCapability:
                // Plain count shown with a plus sign. For example, BoostValue 5 gives "+5".
                ValueText = string.Format("+{0}", VipLevelBoostData.BoostValue);
                break;
            case BoostType.BonusProductionSpeedTimeIndex:
                // BoostValue is divided by 60f before the minute word is added. For example, 90
                // becomes "1.5" followed by the localized minute word.
                ValueText = string.Format("{0} {1}", VipLevelBoostData.BoostValue/60f, Language.Common.Timer_Minute);
                break;
             case BoostType.ReduceUpgradeSpell:
                // This reduction is shown with a minus sign, and the value string is formatted by
                // Helper.FormatPercent.
                string format = "-{0}";
                float val = VipLevelBoostData.BoostValue;
                ValueText = string.Format(format, Helper.FormatPercent(val.ToString()));
                break;
            default:
                // Any other type is shown as a positive percentage.
                ValueText = string.Format("+{0}", Helper.FormatPercent(VipLevelBoostData.BoostValue.ToString()));
                break;

        }
    }
    #endregion

    /// <summary>
    /// Requires VipLevelBoostData to be set. The value applies only to the four icon-style types,
    /// and every other type always gets IsIcon false.
    /// </summary>
    public void UpdateTile(bool value)
    {
        switch(VipLevelBoostData.BoostType)
        {
            case BoostType.BonusChatIndex:
            case BoostType.BonusAttackArmyIndex:
            case BoostType.BonusMissionXp:
            case BoostType.ReduceReducedLimitationFinishBuildIndex:
                IsIcon = value;
                break;
            default:
                IsIcon = false;
                break;
        
        }
    }
}
