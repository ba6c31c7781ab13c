/*
 * Builds one button in the alliance member's action menu: copy the member's name, message them,
 * send them resources, send reinforcements, or send a gift. The constructor stores which action
 * the button stands for and the member it targets. When the controls are created, the button first
 * works out whether the action is allowed here and now, then sets its icon and label. A disabled
 * button is shown at half opacity and ignores press and click input. Click sends the stored action
 * to a private helper, and each helper opens the matching panel or checks a condition before doing
 * so.
 */
using Data;
using EZData;
using Firebase.Analytics;
using Braredex.Vikings.Server.API;

public class AlliancePlayerMenuButton : DynamicControl
{
    #region Constants

    /// <summary>
    /// The constructor casts an int to these values in declaration order, so 0 is CopyName and 4 is
    /// SendGift.
    /// </summary>
    public enum ButtonsIds
    {
        CopyName,
        SendMessage,
        SendResources,
        SendReinforcement,        
        SendGift
    }

    #endregion

    #region Fields  

    private readonly Property<bool> _clickEffectEnableProperty = new Property<bool>();
    private readonly Property<UnityEngine.Texture2D> _iconProperty = new Property<UnityEngine.Texture2D>();
    private readonly Property<string> _textProperty = new Property<string>();

    #endregion

    #region Fields

    private readonly ButtonsIds _id;
    private readonly AllianceMemberData _allianceMemberData;

    /// <summary>
    /// Decided once in UpdateIsEnable. While false, Click, PressStart and PressEnd return without
    /// doing anything.
    /// </summary>
    private bool _isEnabled;

    #endregion

    #region Properties

    [DataProperty]
    public Property<bool> ClickEffectEnableProperty
    {
        get { return _clickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    [DataProperty]
    public Property<UnityEngine.Texture2D> IconProperty
    {
        get { return _iconProperty; }
    }

    public UnityEngine.Texture2D Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    [DataProperty]
    public Property<string> TextProperty
    {
        get { return _textProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    #endregion

    public AlliancePlayerMenuButton(int id, AllianceMemberData allianceMemberData)
        : base("AlliancePanel/AlliancePlayerMenuButton")
    {
        // An int outside the enum still casts. Such a value matches no case in Click,
        // UpdateIsEnable or UpdateInfo, so the button stays enabled but has no icon, no text and
        // no action.
        _id = (ButtonsIds)id;
        _allianceMemberData = allianceMemberData;
    }

    [DataFunc]
    public void Click()
    {
        if (!_isEnabled)
        {
            return;
        }

        switch (_id)
        {
            case ButtonsIds.SendMessage:
                SendMessage();
                break;
            case ButtonsIds.SendReinforcement:
                // A reinforcement needs units of either march type in the current city. With
                // neither, an alert explains this and no send panel opens.
                bool haveAvailableAttackUnits = DataHelper.HasUnits(MarchType.AttackVillage, CoreBase.Game.User.CurrentCityId);
                bool haveAvailableSupportUnits = DataHelper.HasUnits(MarchType.AttackCity, CoreBase.Game.User.CurrentCityId);
                if (!haveAvailableAttackUnits && !haveAvailableSupportUnits)
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NoAvailableForces, PanelManager.Back, Language.Common.Close);
                    return;
                }

                SendReinforcement();
                break;
            case ButtonsIds.SendResources:
                SendResources();
                break;
            case ButtonsIds.SendGift:
                SendGift();
                break;
            case ButtonsIds.CopyName:
                CopyName();
                break;
        }
    }

    [DataFunc]
    public void PressStart()
    {
        if (!_isEnabled)
        {
            return;
        }
        
        ClickEffectEnable = true;
    }

    [DataFunc]
    public void PressEnd()
    {
        if (!_isEnabled)
        {
            return;
        }

        ClickEffectEnable = false;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Enabled state and dimming are settled before the icon and text are filled in.
        UpdateIsEnable();
        UpdateInfo();
    }

    private void UpdateIsEnable()
    {
        // Every button starts enabled, and only the cases below can turn one off.
        _isEnabled = true;

        switch (_id)
        {
            case ButtonsIds.SendGift:
                _isEnabled = false;
                break;
            case ButtonsIds.SendResources:
                // The Z of the member's location point is compared with the current city's
                // KingdomId. A member with no location, or one in another kingdom, cannot be sent
                // resources.
                _isEnabled = _allianceMemberData.User.Location != null && CoreBase.Game.User.CurrentCity.KingdomId == _allianceMemberData.User.Location.Point.Z;
                
                if (_isEnabled)
                {
                    // Once the kingdom check passes, the player also needs a Market building and a
                    // view of it in the city. If either is missing, the button is disabled.
                    BuildingData building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Market);
                    if (building == null)
                    {
                        _isEnabled = false;
                        break;
                    }
                    
                    BuildingView buildingView = CityView_v2.Instance.GetBuildingViewByKey(building.Key);
                    if (buildingView == null)
                    {
                        _isEnabled = false;
                    }
                }
                break;
            case ButtonsIds.SendReinforcement:
                _isEnabled = _allianceMemberData.User.Location != null && CoreBase.Game.User.CurrentCity.KingdomId == _allianceMemberData.User.Location.Point.Z;
                break;
        }

        if (!_isEnabled)
        {
            // Dimming to half opacity is the only visual sign of a disabled button.
            UIWidget.alpha = 0.5f;
        }
    }

    private void UpdateInfo()
    {
        switch (_id)
        {
            case ButtonsIds.SendMessage:
                SetImageFromResource(IconProperty, "AllianceButtons/pismo");
                Text = Language.Alliance_PlayerIn_PlayerMenu_Screen.SendMessage;
                break;
            case ButtonsIds.SendReinforcement:
                SetImageFromResource(IconProperty, "AllianceButtons/podkreplenie");
                Text = Language.Alliance_PlayerIn_PlayerMenu_Screen.SendReinforcements;
                break;
            case ButtonsIds.SendResources:
                SetImageFromResource(IconProperty, "AllianceButtons/pomosh");
                Text = Language.Alliance_PlayerIn_PlayerMenu_Screen.SendResources;
                break;
            case ButtonsIds.SendGift:
                SetImageFromResource(IconProperty, "AllianceButtons/bonus");
                Text = Language.Alliance_PlayerIn_PlayerMenu_Screen.SendPresent;
                break;
            case ButtonsIds.CopyName:
                SetImageFromResource(IconProperty, "AllianceButtons/kopirovat_imya");
                Text = Language.Chat_Dialog.CopyName;
                break;
        }                
    }

    private void SendMessage()
    {
        PanelData data = new PanelData();
        data.Set("leader", _allianceMemberData.User);
        SoundManager.Instance.PlaySoundByName("click_base");

        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<EnemyAllianceLeaderWriteMailPanel>(), data);
    }
    
    private void SendReinforcement()
    {
        if (_allianceMemberData.User.Location == null)
        {
            return;
        }

        // The target wraps the member's location point. Its IsMyLocation value becomes the second
        // argument of the march check below.
        WorldLocationData target = new WorldLocationData(_allianceMemberData.User.Location.Point, _allianceMemberData.User.Location, 0);
        SoundManager.Instance.PlaySoundByName("click_base");

        // If the march manager refuses, no panel opens, although the click sound has already
        // played.
        if (!MarchManager.CanSendMarch(CoreBase.Game.User.CurrentCityId, !target.IsMyLocation, false))
        {
            return;
        }

        PanelManager.ShowWorldSendUnitsPanel(target, Braredex.Vikings.Server.API.MarchType.Support);
    }
    
    private void SendResources()
    {
        if (_allianceMemberData.User.Location == null)
        {
            return;
        }
        
        // Unlike the reinforcement path, this check always passes false as its second argument.
        if (!MarchManager.CanSendMarch(CoreBase.Game.User.CurrentCityId, false, false))
        {            
            return;
        }

        // The resource panel gets the whole member record together with the CityId from this
        // control's Data.
        PanelManager.OpenSendResourcePanel(_allianceMemberData, Data.CityId);
    }
    
    private void SendGift()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        CoreBase.LogWarning("SendGift");
    }

    private void CopyName()
    {
        // Both objects are read from this control's Data under the keys "ChatContoll" and
        // "ChatData".
        ChatInputFieldControl chatControll = Data.Get<ChatInputFieldControl>("ChatContoll");
        ChatData chatData = Data.Get<ChatData>("ChatData");
        
        // If the chat input control has no instance any more, the menu just closes.
        if (chatControll.Instance == null)
        {
            PanelManager.Back();
            return;
        }

        UIInputEx chat = chatControll.Instance.gameObject.GetComponentInChildren<UIInputEx>();
        // Trim removes the joining space when one part is missing. For example, FirstName "Ann"
        // and an empty LastName give "Ann ", which trims to "Ann".
        string name = chatData.FirstName + " " + chatData.LastName;

        // After the name is inserted into the chat input, the input's select event runs and the
        // menu closes with Back.
        chat.InsertWithSpacing(name.Trim(), true, true);
        chat.OnSelectEvent();
        PanelManager.Back();
    }
}
