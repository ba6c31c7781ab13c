/*
 * Renders one reinforcement row with player name, avatar, surviving unit count and power, using a
 * troops-headcount label in wonder mode. Values are filled in CreateControls and refreshed when
 * the march manager reports an update for this row's key in its city; a removal report cleans the
 * row. Click raises Clicked with the row's ReinforceData, and PressStart and PressEnd toggle the
 * click effect flag for the bound view.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class EmbassyClassListItem : DynamicControl
{
    /// <summary>
    /// The reinforcement shown by this row; its Key is matched against change reports and its User
    /// supplies name, avatar and power.
    /// </summary>
    private readonly ReinforceData _data;
    private bool _isWonder;

    private readonly Property<string> _privateNameTextProperty = new Property<string>();

    private readonly Property<string> _privateNameValueProperty = new Property<string>();

    private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();

    private readonly Property<string> _privateUnitsTextProperty = new Property<string>();

    private readonly Property<string> _privateUnitsValueProperty = new Property<string>();

    private readonly Property<string> _privateMightTextProperty = new Property<string>();

    private readonly Property<string> _privateMightValueProperty = new Property<string>();

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    
    /// <summary>
    /// View flag set from the wonder mode in CreateControls.
    /// </summary>
    private readonly Property<bool> _privateIsWonderDefenderListProperty = new Property<bool>();
    public event ParameterHandler<ReinforceData> Clicked;

    public EmbassyClassListItem(ReinforceData defence, bool isWonder = false) : base("BuildingsPanel/Embassy/EmbassyListItem")
    {
        _data = defence;
        _isWonder = isWonder;
    }

    public Property<string> NameTextProperty
    {
        get { return _privateNameTextProperty; }
    }

    public string NameText
    {
        get { return NameTextProperty.GetValue(); }
        set { NameTextProperty.SetValue(value); }
    }

    public Property<string> NameValueProperty
    {
        get { return _privateNameValueProperty; }
    }

    public string NameValue
    {
        get { return NameValueProperty.GetValue(); }
        set { NameValueProperty.SetValue(value); }
    }

    public Property<Texture2D> AvatarProperty
    {
        get { return _privateAvatarProperty; }
    }

    public Texture2D Avatar
    {
        get { return AvatarProperty.GetValue(); }
        set { AvatarProperty.SetValue(value); }
    }

    public Property<string> UnitsTextProperty
    {
        get { return _privateUnitsTextProperty; }
    }

    public string UnitsText
    {
        get { return UnitsTextProperty.GetValue(); }
        set { UnitsTextProperty.SetValue(value); }
    }

    public Property<string> UnitsValueProperty
    {
        get { return _privateUnitsValueProperty; }
    }

    public string UnitsValue
    {
        get { return UnitsValueProperty.GetValue(); }
        set { UnitsValueProperty.SetValue(value); }
    }

    public Property<string> MightTextProperty
    {
        get { return _privateMightTextProperty; }
    }

    public string MightText
    {
        get { return MightTextProperty.GetValue(); }
        set { MightTextProperty.SetValue(value); }
    }

    public Property<string> MightValueProperty
    {
        get { return _privateMightValueProperty; }
    }

    public string MightValue
    {
        get { return MightValueProperty.GetValue(); }
        set { MightValueProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }
    
    public Property<bool> IsWonderDefenderListProperty
    {
        get { return _privateIsWonderDefenderListProperty; }
    }

    public bool IsWonderDefenderList
    {
        get { return IsWonderDefenderListProperty.GetValue(); }
        set { IsWonderDefenderListProperty.SetValue(value); }
    }

    /// <summary>
    /// Raises Clicked with the row's own ReinforceData so the listener knows which entry was
    /// chosen.
    /// </summary>
    public void Click()
    {
        if (Clicked != null)
            Clicked(_data);
    }

    public bool IsWonder
    {
        get { return _isWonder; }
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
        IsWonderDefenderList = _isWonder;
        NameText = Language.Embassy_Dialog.Player;
        // Wonder rows label the count as total troops, city rows as warriors.
        UnitsText = _isWonder ? Language.PlaceOfPower_Title_Dialog.TotalTroopsHeadcount : Language.Embassy_Dialog.Warriors;
        MightText = Language.Embassy_Dialog.Power;
        // The avatar is loaded only here, so later updates refresh the text values but keep the
        // first avatar.
        Helper.LoadUserAvatar(_data.User, AvatarProperty);
        UpdateValues();

        // The row listens for defence changes itself; Clean detaches the handler.
        CoreBase.Game.MarchManager.DefenceChanged += DefenceChangedHandler;
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.MarchManager.DefenceChanged -= DefenceChangedHandler;
    }

    private void DefenceChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        // Ignores reports when Data is null or for another city, then reports whose key list lacks
        // this row's Key.
        if (Data == null || cityId != Data.CityId)
            return;
        if (!list.Contains(_data.Key))
            return;
        // An Update report re-reads name, count and power; a Remove report cleans the row, which
        // also detaches this handler; other types change nothing.
        if (type == UpdateTypes.Update)
        {
            UpdateValues();
        }

        if (type == UpdateTypes.Remove)
        {
            Clean();
        }
    }
    /// <summary>
    /// Count and power go through the same number formatter used for unit totals elsewhere.
    /// </summary>
    private void UpdateValues()
    {
        NameValue = DataHelper.GetUserName(_data.User);
        UnitsValue = Helper.FormatNumberWithSeparator(_data.SurvivedUnitCount);
        MightValue = Helper.FormatNumberWithSeparator(_data.User.PowerTotal);
    }
}
