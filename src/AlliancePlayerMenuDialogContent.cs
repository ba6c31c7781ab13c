/*
 * Builds the body of the menu for one alliance member, read from the panel data's
 * "allianceMemberData" entry. It shows the member's name and avatar, adds an info block if the
 * member is in another kingdom, adds a row of action buttons, and sets the texts of the rank,
 * expel and close controls. The rank control is shown only when the player's own role allows it,
 * and the name moves to fit that choice. While the dialog is open, alliance events keep it
 * current: a role change recomputes the rank control, and removal of the member or of the alliance
 * closes the dialog. Clean takes off every handler added here or in ViewUserInfo.
 */
using EZData;
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API;

public class AlliancePlayerMenuDialogContent : ControlWithAvatar
{
    #region Fields

    private readonly Property<string> _userNameProperty = new Property<string>();
    private readonly Property<string> _rangControlTextProperty = new Property<string>();
    private readonly Property<bool> _rangControlVisibleProperty = new Property<bool>();
    private readonly Property<string> _closeButtonTextProperty = new Property<string>();
    private readonly Property<string> _removeButtonTextProperty = new Property<string>();
    private readonly Property<bool> _clickEffectEnableProperty = new Property<bool>();    
    private readonly Property<Vector3> _userNamePositionProperty = new Property<Vector3>();
    private readonly Property<Vector3> _iconPositionProperty = new Property<Vector3>();
    
    /// <summary>
    /// Protected so subclasses can read it. It is replaced when a change event brings this member's
    /// new role.
    /// </summary>
    protected AllianceMemberData _allianceMemberData;

    /// <summary>
    /// The last role seen for the member. It lets AllianceMemberChangedHandler ignore updates that
    /// leave the role unchanged.
    /// </summary>
    private AllianceMemberRoleType _oldRole;

    #endregion

    #region Properties

    [DataProperty]
    public Property<string> UserNameProperty
    {
        get { return _userNameProperty; }
    }

    public string UserName
    {
        get { return UserNameProperty.GetValue(); }
        set { UserNameProperty.SetValue(value); }
    }

    [DataProperty]
    public Property<string> RangControlTextProperty
    {
        get { return _rangControlTextProperty; }
    }

    public string RangControlText
    {
        get { return RangControlTextProperty.GetValue(); }
        set { RangControlTextProperty.SetValue(value); }
    }

    [DataProperty]
    public Property<bool> RangControlVisibleProperty
    {
        get { return _rangControlVisibleProperty; }
    }

    public bool RangControlVisible
    {
        get { return RangControlVisibleProperty.GetValue(); }
        set { RangControlVisibleProperty.SetValue(value); }
    }

    [DataProperty]
    public Property<string> CloseButtonTextProperty
    {
        get { return _closeButtonTextProperty; }
    }

    public string CloseButtonText
    {
        get { return CloseButtonTextProperty.GetValue(); }
        set { CloseButtonTextProperty.SetValue(value); }
    }

    [DataProperty]
    public Property<string> RemoveButtonTextProperty
    {
        get { return _removeButtonTextProperty; }
    }

    public string RemoveButtonText
    {
        get { return RemoveButtonTextProperty.GetValue(); }
        set { RemoveButtonTextProperty.SetValue(value); }
    }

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
    public Property<Vector3> UserNamePositionProperty
    {
        get { return _userNamePositionProperty; }
    }

    public Vector3 UserNamePosition
    {
        get { return UserNamePositionProperty.GetValue(); }
        set { UserNamePositionProperty.SetValue(value); }
    }

    [DataProperty]
    public Property<Vector3> IconPositionProperty
    {
        get { return _iconPositionProperty; }
    }

    public Vector3 IconPosition
    {
        get { return IconPositionProperty.GetValue(); }
        set { IconPositionProperty.SetValue(value); }
    }

    #endregion

    public AlliancePlayerMenuDialogContent()
        : base("AlliancePanel/AlliancePlayerMenuDialogContent")
    {
    }

    /// <summary>
    /// Opens the role change dialog with a localized caption and the current member record.
    /// </summary>
    [DataFunc]
    public void RangControlClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        PanelData data = new PanelData();
        data.Set("caption", Language.Alliance_PlayerIn_PlayerMenu_Screen.Win_Name);
        data.Set("allianceMemberData", _allianceMemberData);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceRoleChangeDialog>(), data);
    }

    [DataFunc]
    public void RemoveButtonClick()
    {        
        SoundManager.Instance.PlaySoundByName("click_base");

        PanelData data = new PanelData();
        data.Set("allianceMemberData", _allianceMemberData);
        // The expel dialog gets only the member record; this dialog stays open behind it.
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceExpelUserDialog>(), data);
    }

    [DataFunc]
    public void CloseButtonClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Back();
    }

    [DataFunc]
    public void ViewUserInfo()
    {
        if (_allianceMemberData == null || _allianceMemberData.User == null)
        {
            return;
        }
                        
        // The handler is removed before adding and removes itself after the first reply, so
        // repeated taps before the reply open the enemy panel only once.
        CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
        CoreBase.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;
        CoreBase.Game.EnemyManager.RequestStatistic(_allianceMemberData.User.Id);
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

    public override Transform ContentTransform
    {
        get
        {
            // Looked up by name on every read. The prefab must contain a child called
            // ButtonsPanel, otherwise this returns null.
            return Instance.transform.Find("ButtonsPanel");
        }
    }

    public override void Clean()
    {
        base.Clean();

        // Removes every handler that CreateControls and ViewUserInfo may have added. Removing a
        // handler that was never added has no effect, so this also holds when CreateControls
        // returned early.
        CoreBase.Game.AllianceManager.AllianceMemberChanged -= AllianceMemberChangedHandler;
        CoreBase.Game.AllianceManager.AllianceMemberRemoved -= AllianceMemberRemovedHandler;
        CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
        CoreBase.Server.Alliance.AllianceRemoved -= AllianceRemovedHandler;        
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChanged;
    }

    protected virtual void AddDialogInfoBlock()
    {
        // Called only when the member has a location in a kingdom other than the current city's.
        // KingdomsById must have an entry for that Z value, which names the kingdom in the
        // message.
        AddChild(new AlliancePlayerMenuDialogInfoBlock(string.Format(Language.KingdomsWar.JarlInAnotherKingdomYouCannotSendReinforcements, CoreBase.Game.KingdomManager.KingdomsById[_allianceMemberData.User.Location.Point.Z].Name)));
        AddChild(new VBorderSpacingControl(8));
    }

    /// <summary>
    /// An empty hook that subclasses can override to add space under the buttons.
    /// </summary>
    protected virtual void AddBottomSpacing()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Without member data, only the base content is shown and no alliance handlers are
        // subscribed.
        _allianceMemberData = Data.Get<AllianceMemberData>("allianceMemberData");
        if (_allianceMemberData == null)
        {
            return;
        }

        UserName = DataHelper.GetUserName(_allianceMemberData.User);
        InitAvatar(_allianceMemberData.User.Photo);

        if (_allianceMemberData.User.Location != null && CoreBase.Game.User.CurrentCity.KingdomId != _allianceMemberData.User.Location.Point.Z)
        {
            AddDialogInfoBlock();
        }

        // Rank control visibility is worked out before the buttons and texts are added.
        UpdateButtons();                

        AddButtons();
        AddBottomSpacing();

        RangControlText = GetRangControlText();
        RemoveButtonText = Language.Common.ExpelFromClan;
        CloseButtonText = Language.Common.Close;

        _oldRole = _allianceMemberData.Role;

        SetControlsPosition();

        // These four subscriptions are matched by the removals in Clean.
        CoreBase.Game.AllianceManager.AllianceMemberChanged += AllianceMemberChangedHandler;
        CoreBase.Game.AllianceManager.AllianceMemberRemoved += AllianceMemberRemovedHandler;
        CoreBase.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChanged;
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        // If the player has left the alliance, the dialog's panel is closed.
        if (CoreBase.Game.User.Alliance == null)
        {
            PanelManager.Close(ParentPanel);
        }

        if (_allianceMemberData == null)
        {
            return;
        }

        // A linear scan of the player's alliance members by user id. If the shown member is not
        // found, the panel is closed.
        bool haveInAlliance = false;
        foreach (AllianceMemberData member in CoreBase.Game.User.AllianceMembers.List)
        {
            if (member.User.Id == _allianceMemberData.User.Id)
            {
                haveInAlliance = true;
            }
        }

        if (!haveInAlliance)
        {
            PanelManager.Close(ParentPanel);
        }
    }

    protected virtual void SetControlsPosition()
    {
        // With the rank control visible the name sits at (185, -40); without it the name sits at
        // (185, -75), which is 35 units lower and fills the empty space.
        UserNamePosition = RangControlVisible ? new Vector3(185, -40) : new Vector3(185, -75);
    }

    protected virtual string GetRangControlText()
    {
        // Virtual so a subclass can give the rank control a different label.
        return Language.Common.ChangePosition;
    }

    private void AddButtons()
    {        
        HorizontalLayout layout = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
        AddChild(layout);

        // With fromChat the row is CopyName, SendMessage, SendResources and SendReinforcement.
        // Without it the row is SendMessage, SendResources, SendReinforcement and SendGift. Either
        // way there are four buttons.
        bool fromChat = Data.Get<bool>("fromChat");

        System.Collections.Generic.List<AlliancePlayerMenuButton.ButtonsIds> types = new System.Collections.Generic.List<AlliancePlayerMenuButton.ButtonsIds>();
        if (fromChat)
        {
            types.Add(AlliancePlayerMenuButton.ButtonsIds.CopyName);
        }
        types.Add(AlliancePlayerMenuButton.ButtonsIds.SendMessage);
        types.Add(AlliancePlayerMenuButton.ButtonsIds.SendResources);
        types.Add(AlliancePlayerMenuButton.ButtonsIds.SendReinforcement);
        if (!fromChat)
        {
            types.Add(AlliancePlayerMenuButton.ButtonsIds.SendGift);
        }
        foreach (AlliancePlayerMenuButton.ButtonsIds id in types)
        {
            AlliancePlayerMenuButton element = new AlliancePlayerMenuButton((int)id, _allianceMemberData);
            layout.AddChild(element);
        }       
    }
    
    private void UpdateButtons()
    {
        // A Leader sees the rank control for any member. A Marshal sees it only for members who
        // are neither Leader nor Marshal, so a Marshal viewing another Marshal gets no control.
        // Any other role never sees it.
        RangControlVisible = CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.Leader
                             || (CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.Marshal
                                 && _allianceMemberData.Role != AllianceMemberRoleType.Leader
                                 && _allianceMemberData.Role != AllianceMemberRoleType.Marshal);        

        SetControlsPosition();
    }

    private void AllianceMemberChangedHandler(AllianceMemberEventData data)
    {
        // Only an update about exactly one member, who is this dialog's member, is handled. Batch
        // updates are ignored.
        if (data.List.Count != 1 || 
            data.List[0].User.Id != _allianceMemberData.User.Id)
        {
            return;
        }

        // If the role is the same as the last one seen, nothing changes. Otherwise the new record
        // replaces the old one and the rank control is recomputed.
        if (_oldRole == data.List[0].Role)
        {
            return;
        }

        _allianceMemberData = data.List[0];
        _oldRole = _allianceMemberData.Role;
        UpdateButtons();
    }

    private void AllianceMemberRemovedHandler(UserData userData)
    {
        // Closes the dialog's panel when the shown member is removed from the alliance.
        if (_allianceMemberData.User.Id == userData.Id)
        {
            PanelManager.Close(ParentPanel);
        }
    }

    private void UserStatisticReceivedHandler(UserStatistic user)
    {
        // Unsubscribes on the first reply, so one request opens at most one enemy player panel.
        CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
        PanelManager.ShowEnemyPlayerPanel(user, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
    }

    private void AllianceRemovedHandler()
    {
        // Takes itself off before going back, so the Back step runs only once.
        CoreBase.Server.Alliance.AllianceRemoved -= AllianceRemovedHandler;
        PanelManager.Back();
    }

    private void AllianceChanged(UpdateTypes v)
    {
        // Any alliance change recomputes the rank control, because the player's own role may be
        // what changed.
        UpdateButtons();
    }
}
