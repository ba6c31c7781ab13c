/*
 * Builds one tappable entry of the alliance menu. The int menu type given to the constructor picks
 * the entry's caption and icon when the controls are created, and picks its tap sound when the
 * entry is clicked. A click sends that same int to the owner through the Selected event. Count is
 * a number the owner can refresh later through UpdateCount. Pressing and releasing the entry
 * switches a bound click effect on and off.
 */
using System;
using EZData;
using UnityEngine;
using Data;

public class AllianceMenuBlockControl : DynamicControl
{
    #region Fields

    /// <summary>
    /// Each value sits in a Property&lt;T&gt;, which the prefab binds to through the [DataProperty]
    /// getters below. The plain properties only read and write the wrapped value, so setting one of
    /// them updates the bound view.
    /// </summary>
    private readonly Property<string> _captionProperty = new Property<string>();
    private readonly Property<string> _iconNameProperty = new Property<string>();
    private readonly Property<int> _countProperty = new Property<int>();
    private readonly Property<bool> _disableTopLineProperty = new Property<bool>();
    /// <summary>
    /// True only between PressStart and PressEnd. This gives the block its pressed look while a
    /// finger is held on it.
    /// </summary>
    private readonly Property<bool> _clickEffectEnableProperty = new Property<bool>();

    #endregion

    #region Properties

    [DataProperty]
    public Property<string> CaptionProperty
    {
        get { return _captionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    [DataProperty]
    public Property<string> IconNameProperty
    {
        get { return _iconNameProperty; }
    }

    public string IconName
    {
        get { return IconNameProperty.GetValue(); }
        set { IconNameProperty.SetValue(value); }
    }

    [DataProperty]
    public Property<int> CountProperty
    {
        get { return _countProperty; }
    }

    public int Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    [DataProperty]
    public Property<bool> DisableTopLineProperty
    {
        get { return _disableTopLineProperty; }
    }

    public bool DisableTopLine
    {
        get { return DisableTopLineProperty.GetValue(); }
        set { DisableTopLineProperty.SetValue(value); }
    }

    [DataProperty]
    public Property<bool> ClickEffectEnableProperty
    {
        get { return _clickEffectEnableProperty; }
    }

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

    #endregion

    /// <summary>
    /// Clicked raises this event with the block's Type. One handler can therefore serve every block
    /// in the menu and tell the blocks apart by that int.
    /// </summary>
    public event ParameterHandler<int> Selected;

    /// <summary>
    /// menuListType should be one of the AlliancePanel.MenuListType constants. count starts at 0
    /// unless given. Passing a different prefab path reuses this logic with another layout.
    /// </summary>
    public AllianceMenuBlockControl(int menuListType, int count = 0, string prefab = "AlliancePanel/AllianceMenuBlockControl")
        : base(prefab)
    {
        Type = menuListType;

        Count = count;
    }

    [DataFunc]
    public void Clicked()
    {
        // STORE and CATALOGUE entries play the "items" sound. Every other type, including values
        // this class does not know, plays the category tap sound.
        switch(Type)
        {
            case AlliancePanel.MenuListType.STORE:
            case AlliancePanel.MenuListType.CATALOGUE:
                SoundManager.Instance.PlaySoundByName("items");
                break;
                
            default:
                SoundManager.Instance.PlaySoundByName("clan_category_tap");
                break;
        }
                
        // The sound has already played at this point, so a block with no subscriber still gives
        // audio feedback but does nothing else.
        if (Selected != null)
        {
            Selected(Type);
        }
    }

    [DataFunc]
    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    [DataFunc]
    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    /// <summary>
    /// Set once in the constructor and never changed afterwards. CreateControls and Clicked both
    /// branch on it.
    /// </summary>
    public int Type
    {
        get; private set;
    }

    /// <summary>
    /// Lets the owner change the number after the block is built. Because the value goes through
    /// Count, the bound view follows the change.
    /// </summary>
    public void UpdateCount(int count)
    {
        Count = count;
    }

    public override void Clean()
    {
        base.Clean();
        // Clearing Selected drops every subscriber, so a cleaned block no longer calls back into
        // its owner.
        Selected = null;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        // Maps each known type to a localized caption and an icon sprite name. A type not listed
        // here falls into the empty default case and leaves Caption and IconName unassigned.
        switch (Type)
        {
            case AlliancePanel.MenuListType.CHARTER:
                Caption = Language.Common.ClanUstav;
                IconName = "icon_89_charter_clan";
                break;
            case AlliancePanel.MenuListType.STORE:
                Caption = Language.ClanStore_Dialog.Store;
                IconName = "icon_77_magazin"; 
                break;
            case AlliancePanel.MenuListType.CATALOGUE:
                Caption = Language.ClanStore_Dialog.ItemCatalogue;
                IconName = "icon_78_catalog"; 
                break;
            case AlliancePanel.MenuListType.HISTORY:
                Caption = Language.ClanStore_Dialog.ClanPurchaseHistory;
                IconName = "icon_79_history"; 
                break;
            case AlliancePanel.MenuListType.WALL_WITH_POSTS:
                Caption = Language.Alliance_PlayerIn_Dialog.WallWithPosts;
                IconName = "icon_32_stena_klana";
                break;
            case AlliancePanel.MenuListType.STATISTICS:
                Caption = Language.Alliance_PlayerIn_Dialog.Statistics;
                IconName = "icon_33_statistiks";
                break;
            case AlliancePanel.MenuListType.BATTLES:
                Caption = Language.Alliance_PlayerIn_Dialog.BattlesOfClanParticipants;
                IconName = "icon_34_bitva_klanov";
                break;
            case AlliancePanel.MenuListType.HELPS:
                Caption = Language.Alliance_PlayerIn_Dialog.HelpOfClanParticipants;
                IconName = "icon_61_help_resources";
                break;
            case AlliancePanel.MenuListType.ARMY_TRAINING:
                Caption = Language.WarBloc_Dialog.Tab_Onslaughts;
                IconName = "icon_16_number_of_units_in_training";
                break;
            case AlliancePanel.MenuListType.ALLIANCE_STORE:
                Caption = Language.ClanStore_Dialog.ClanStore;
                IconName = "icon_77_magazin";
                break;
            case AlliancePanel.MenuListType.SMS_TO_ALL:
                Caption = Language.Alliance_PlayerIn_Dialog.MessageToAllClanParticipants;
                IconName = "icon_35_sms_all";
                break;
            case AlliancePanel.MenuListType.LEAVE_ALLIANCE:
                Caption = Language.Alliance_PlayerIn_Dialog.QuitClan;
                IconName = "icon_36_getout_klan";
                break;
            case AlliancePanel.MenuListType.ABOUT_DRAFTS:
                Caption = Language.Alliance_PlayerIn_Dialog.EnlistmentToClan;
                IconName = "icon_42_priziv_v_alliance";
                break;
            case AlliancePanel.MenuListType.ENTRY_REQUESTS:
                Caption = Language.Alliance_PlayerIn_Dialog.ApplicationsForMembership;
                IconName = "icon_37_zajavki_na_vstuplenie";
                break;
            case AlliancePanel.MenuListType.INVITES_SENT:
                Caption = Language.Alliance_PlayerIn_Dialog.SentInvitations;
                IconName = "icon_38_otpravlennie_priglashenia";
                break;
            case AlliancePanel.MenuListType.CHANGE_NAME:
                Caption = Language.Alliance_PlayerIn_Dialog.ChangeName;
                IconName = "icon_39_izmenit_nazvanie";
                break;
            case AlliancePanel.MenuListType.CHANGE_EMBLEM:
                Caption = Language.Alliance_PlayerIn_Dialog.ChangeEmblem;
                IconName = "icon_40_izmenit_gerb";
                break;
            case AlliancePanel.MenuListType.CHANGE_DESCRIPTION:
                Caption = Language.Alliance_PlayerIn_Dialog.ChangeDescription;
                IconName = "icon_41_izmenit_opisanie";
                break;
            case AlliancePanel.MenuListType.TRANSFER_LEADERSHIP:
                Caption = Language.Alliance_PlayerIn_Dialog.TransferPower;
                IconName = "icon_43_peredacha_liderstva";
                break;
            case AlliancePanel.MenuListType.DISBAND_ALLIANCE:
                Caption = Language.Alliance_PlayerIn_Dialog.DisbandClan;
                IconName = "icon_44_rasformirovat_alliance";
                break;
            case AlliancePanel.MenuListType.ALLIANCE_GIFTS:
                Caption = "@Подарки клану@";
                IconName = "icon_44_rasformirovat_alliance";
                break;
            default:
            {
                break;
            }
        }
    }
}
