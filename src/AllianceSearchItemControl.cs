/*
 * Builds one row of the alliance search list from an AllianceData snapshot and exposes its texts
 * and flags as bindable Property objects for the "AlliancePanel/AllianceSearchItemControl" view.
 * CreateControls fills the texts from the snapshot. UpdateButtons then chooses which action area
 * and buttons show, based on fullness, opened or closed status, the user's own alliance and
 * whether the leader is in the user's kingdom. Sending a request blocks the row through
 * BlockSendRequest, which reruns UpdateButtons. The info button subscribes to the server's
 * AllianceInfo event and asks for details; the handler unsubscribes itself before opening
 * EnemyAlliancePanel, and Clean unsubscribes as well.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class AllianceSearchItemControl : AllianceItemWithCrest {
    /// <summary>
    /// Snapshot the row is built from. Nothing here refreshes it, so the members, power and status
    /// shown stay as they were when the row was constructed.
    /// </summary>
    protected readonly AllianceData _allianceData;
    /// <summary>
    /// True once a request to this alliance has been sent, or when the row is created as already
    /// sent. It gates SendMemberRequestClick and feeds every choice in UpdateButtons.
    /// </summary>
    protected bool _alreadySendRequest;
    
    /// <summary>
    /// Backing store for the bindable values. Each one is exposed below twice: as the Property for
    /// binding, and as a plain get/set wrapper over GetValue/SetValue.
    /// </summary>
    readonly Property<string> _privateNameProperty = new Property<string>();
    readonly Property<int> _privateAdditionalRegionProperty = new Property<int>();
    readonly Property<string> _privateAllianceTypeProperty = new Property<string>();
    readonly Property<string> _privateAlliancePowerProperty = new Property<string>();
    readonly Property<string> _privateAllianceLanguageProperty = new Property<string>();
    readonly Property<string> _privateAllianceTypeText = new Property<string>();
    readonly Property<string> _privateAlliancePowerCount = new Property<string>();
    readonly Property<string> _privateLanguageIcon = new Property<string>();
    readonly Property<string> _privateAllianceLanguageText = new Property<string>();
    readonly Property<string> _privateDisableButtonTextProperty = new Property<string>();
    readonly Property<string> _privateMembersTitleProperty = new Property<string>();
    readonly Property<string> _privateMembersCountProperty = new Property<string>();
    readonly Property<string> _privateAllianceIsFullProperty = new Property<string>();
    readonly Property<string> _privateInfoButtonTextProperty = new Property<string>();
    readonly Property<string> _privateSendMemberRequestTextProperty = new Property<string>();
    readonly Property<string> _privateEnterAllianceTextProperty = new Property<string>();
    readonly Property<bool> _privateSendRequestIsEnabledProperty = new Property<bool>();
    readonly Property<bool> _privateSimpleInfoButtonIsVisibleProperty = new Property<bool>();
    readonly Property<bool> _privateEnterAllianceEnableProperty = new Property<bool>();
    readonly Property<Vector3> _privateInfoBtnPositionProperty = new Property<Vector3>();
    readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    readonly Property<bool> _privateHasCityProperty = new Property<bool>();
    public AllianceSearchItemControl(AllianceData allianceData, bool alreadySendRequest)
        : base("AlliancePanel/AllianceSearchItemControl") {
        _allianceData = allianceData;
        _alreadySendRequest = alreadySendRequest;
    }

    public Property<string> NameProperty { get { return _privateNameProperty; } }

    public string Name {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }
    /// <summary>
    /// Integer code that selects the action area. UpdateButtons sets 0 or 3 for a full alliance, 1
    /// for an opened one and 2 for a closed one.
    /// </summary>
    public Property<int> AdditionalRegionProperty { get { return _privateAdditionalRegionProperty; } }

    public int AdditionalRegion {
        get { return AdditionalRegionProperty.GetValue(); }
        set { AdditionalRegionProperty.SetValue(value); }
    }
    public Property<string> AllianceTypeProperty { get { return _privateAllianceTypeProperty; } }

    public string AllianceType {
        get { return AllianceTypeProperty.GetValue(); }
        set { AllianceTypeProperty.SetValue(value); }
    }
    public Property<string> AlliancePowerProperty { get { return _privateAlliancePowerProperty; } }

    public string AlliancePower {
        get { return AlliancePowerProperty.GetValue(); }
        set { AlliancePowerProperty.SetValue(value); }
    }
    public Property<string> AllianceLanguageProperty { get { return _privateAllianceLanguageProperty; } }

    public string AllianceLanguage {
        get { return AllianceLanguageProperty.GetValue(); }
        set { AllianceLanguageProperty.SetValue(value); }
    }
    public Property<string> AllianceTypeTextProperty { get { return _privateAllianceTypeText; } }

    public string AllianceTypeText {
        get { return AllianceTypeTextProperty.GetValue(); }
        set { AllianceTypeTextProperty.SetValue(value); }
    }
    public Property<string> AlliancePowerCountProperty { get { return _privateAlliancePowerCount; } }

    public string AlliancePowerCount {
        get { return AlliancePowerCountProperty.GetValue(); }
        set { AlliancePowerCountProperty.SetValue(value); }
    }
    public Property<string> LanguageIconProperty { get { return _privateLanguageIcon; } }

    public string LanguageIcon {
        get { return LanguageIconProperty.GetValue(); }
        set { LanguageIconProperty.SetValue(value); }
    }
    public Property<string> AllianceLanguageTextProperty { get { return _privateAllianceLanguageText; } }

    public string AllianceLanguageText {
        get { return AllianceLanguageTextProperty.GetValue(); }
        set { AllianceLanguageTextProperty.SetValue(value); }
    }
    public Property<string> DisableButtonTextProperty { get { return _privateDisableButtonTextProperty; } }

    public string DisableButtonText {
        get { return DisableButtonTextProperty.GetValue(); }
        set { DisableButtonTextProperty.SetValue(value); }
    }
    public Property<string> MembersTitleProperty { get { return _privateMembersTitleProperty; } }

    public string MembersTitle {
        get { return MembersTitleProperty.GetValue(); }
        set { MembersTitleProperty.SetValue(value); }
    }
    public Property<string> MembersCountProperty { get { return _privateMembersCountProperty; } }

    public string MembersCount {
        get { return MembersCountProperty.GetValue(); }
        set { MembersCountProperty.SetValue(value); }
    }
    public Property<string> AllianceIsFullProperty { get { return _privateAllianceIsFullProperty; } }

    public string AllianceIsFull {
        get { return AllianceIsFullProperty.GetValue(); }
        set { AllianceIsFullProperty.SetValue(value); }
    }
    public Property<string> InfoButtonTextProperty { get { return _privateInfoButtonTextProperty; } }

    public string InfoButtonText {
        get { return InfoButtonTextProperty.GetValue(); }
        set { InfoButtonTextProperty.SetValue(value); }
    }
    public Property<string> SendMemberRequestTextProperty { get { return _privateSendMemberRequestTextProperty; } }

    public string SendMemberRequestText {
        get { return SendMemberRequestTextProperty.GetValue(); }
        set { SendMemberRequestTextProperty.SetValue(value); }
    }
    public Property<string> EnterAllianceTextProperty { get { return _privateEnterAllianceTextProperty; } }

    public string EnterAllianceText {
        get { return EnterAllianceTextProperty.GetValue(); }
        set { EnterAllianceTextProperty.SetValue(value); }
    }
    public Property<bool> SendRequestIsEnabledProperty { get { return _privateSendRequestIsEnabledProperty; } }

    public bool SendRequestIsEnabled {
        get { return SendRequestIsEnabledProperty.GetValue(); }
        set { SendRequestIsEnabledProperty.SetValue(value); }
    }
    public Property<bool> SimpleInfoButtonIsVisibleProperty { get { return _privateSimpleInfoButtonIsVisibleProperty; } }

    public bool SimpleInfoButtonIsVisible {
        get { return SimpleInfoButtonIsVisibleProperty.GetValue(); }
        set { SimpleInfoButtonIsVisibleProperty.SetValue(value); }
    }
    public Property<bool> EnterAllianceEnableProperty { get { return _privateEnterAllianceEnableProperty; } }

    public bool EnterAllianceEnable {
        get { return EnterAllianceEnableProperty.GetValue(); }
        set { EnterAllianceEnableProperty.SetValue(value); }
    }
    public Property<Vector3> InfoBtnPositionProperty { get { return _privateInfoBtnPositionProperty; } }

    public Vector3 InfoBtnPosition {
        get { return InfoBtnPositionProperty.GetValue(); }
        set { InfoBtnPositionProperty.SetValue(value); }
    }
    public Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }

    public bool ClickEffectEnable {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }
    public Property<bool> HasCityProperty { get { return _privateHasCityProperty; } }

    public bool HasCity {
        get { return HasCityProperty.GetValue(); }
        set { HasCityProperty.SetValue(value); }
    }
    /// <summary>
    /// Removing the handler before adding it leaves a single subscription however often the button
    /// is tapped, so one response opens one panel.
    /// </summary>
    public void InfoBtnClick() {
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        CoreBase.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
        CoreBase.Game.AllianceManager.GetAllianceInfo(_allianceData.Id);
    }

    /// <summary>
    /// Ignored while the row is blocked. Otherwise the row blocks itself before the server call, so
    /// a second tap cannot send a second request.
    /// </summary>
    public void SendMemberRequestClick() {
        if (_alreadySendRequest)
            return;
        BlockSendRequest(true);
        CoreBase.Server.Alliance.SendRequestToAlliance(_allianceData.Id, (string) Language.Types_Of_System_Messages.Message[13]);
        SoundManager.Instance.PlaySoundByName("send_app_alliance");
    }

    /// <summary>
    /// Makes the same server call as SendMemberRequestClick, but it neither checks nor sets the
    /// blocked state and plays no sound.
    /// </summary>
    public void EnterAllianceClick() {
        CoreBase.Server.Alliance.SendRequestToAlliance(_allianceData.Id, (string) Language.Types_Of_System_Messages.Message[13]);
    }

    /// <summary>
    /// PressStart and PressEnd only toggle the click-effect flag for as long as the row is held.
    /// </summary>
    public void PressStart() {
        ClickEffectEnable = true;
    }

    public void PressEnd() {
        ClickEffectEnable = false;
    }

    public bool SendRequestIsBlocked {
        get { return _alreadySendRequest; }
    }

    private GameObject _innerContent;
    /// <summary>
    /// Looks up the "content" child lazily, because the view Instance may not exist yet. It returns
    /// null until then and caches the result after the first successful lookup.
    /// </summary>
    public GameObject InnerContent {
        get {
            if (_innerContent == null && Instance != null)
                _innerContent = Instance.transform.Find("content").gameObject;
            return _innerContent;
        }
    }

    /// <summary>
    /// Stores the state and mirrors it into SendRequestIsEnabled. The UpdateButtons call that
    /// follows can still turn the request button off for a closed alliance because of the alliance
    /// or kingdom checks.
    /// </summary>
    public void BlockSendRequest(bool block) {
        _alreadySendRequest = block;
        SendRequestIsEnabled = !_alreadySendRequest;
        UpdateButtons();
    }

    /// <summary>
    /// Unsubscribing here stops a late AllianceInfo response from opening a panel for a row that
    /// has been cleaned.
    /// </summary>
    public override void Clean() {
        base.Clean();
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
    }

    protected override void CreateControls() {
        base.CreateControls();
        // The tag prefix is added only when there is a tag: Tag "ABC" with Name "Wolves" gives
        // "[ABC] Wolves", while an empty tag gives just "Wolves".
        Name = _allianceData.Tag.Length > 0 ? "[" + _allianceData.Tag + "] " + _allianceData.Name : _allianceData.Name;
        InfoButtonText = GetInfoBtnText();
        SendMemberRequestText = Language.Common.SendRequest;
        EnterAllianceText = Language.Common.JoinClan;
        UpdateButtons();
        AllianceType = Language.Alliance_PlayerNotIn_Dialog.Type;
        AlliancePower = Language.Alliance_PlayerNotIn_Dialog.Power;
        AllianceLanguage = Language.Alliance_PlayerNotIn_Dialog.Tongue;
        AllianceTypeText = GetAllianceType();
        AlliancePowerCount = Helper.FormatNumberWithSeparator(_allianceData.Power);
        AllianceLanguageText = LanguageInitializer.getLanguageName(_allianceData.Language);
        MembersTitle = Language.Alliance_PlayerNotIn_Dialog.Participants;
        LanguageIcon = LanguageInitializer.getLanguageIcons(_allianceData.Language);
        // True only when city info is present and its level is above zero.
        HasCity = (_allianceData.CityInfo != null) && (_allianceData.CityInfo.Level > 0);
        SetMembersCount();
        LoadGerb();
        Update();
    }

    protected virtual string GetInfoBtnText() {
        return Language.Common.Information;
    }

    protected virtual void SetInfoButtonPosition(bool isCentered) {
        // The x stays at 7 either way; centred moves y to -10, otherwise y is 3.
        InfoBtnPosition = isCentered ? new Vector3(7f, -10f, 0f) : new Vector3(7f, 3f, 0);
    }

    protected virtual string GetAllianceType() {
        // Opened and closed get different colour tags around the label, each closed by "[-]".
        return _allianceData.AllianceStatus == AllianceStatusType.Opened ? "[482206]" + Language.AnotherAlliance_Information_Dialog.Opened + "[-]" : "[8D0802]" + Language.Alliance_PlayerNotIn_Dialog.Closed + "[-]";
    }

    protected virtual void SetMembersCount() {
        // The full colour is used only on exact equality. For example, 30 of 30 gives the full-tag
        // prefix and then "30/30[-]", while 12 of 30 gives the other prefix and "12/30[-]".
        MembersCount = _allianceData.MembersCount == _allianceData.MaxMembers ? "[8D0802]" : "[482206]";
        MembersCount += _allianceData.MembersCount + "/" + _allianceData.MaxMembers + "[-]";
    }

    /// <summary>
    /// Recomputes the enabled, visible and position flags from the blocked state, the snapshot and
    /// the current user. It is called from CreateControls and again after every BlockSendRequest.
    /// </summary>
    private void UpdateButtons() {
		// Joining starts enabled only when the user has no alliance; the kingdom checks below can
		// then turn it off.
		EnterAllianceEnable = CoreBase.Game.User.Alliance == null;
		// The leader's kingdom comes from its CityPhantom point Z when there is one, and otherwise
		// from Location.KingdomId. Because the two tests are joined with OR, a mismatch with the
		// user's city KingdomId disables joining even when the user's own phantom Z matches.
		if (_allianceData.Leader.CityPhantom != null)
		{
			if ((CoreBase.Game.User.CurrentCity.CityPhantom != null && _allianceData.Leader.CityPhantom.Point.Z != CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z) || _allianceData.Leader.CityPhantom.Point.Z != CoreBase.Game.User.CurrentCity.KingdomId)
			{
				EnterAllianceEnable = false;
			}
		}
		else
		{
			if ((CoreBase.Game.User.CurrentCity.CityPhantom != null && _allianceData.Leader.Location.KingdomId != CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z) || _allianceData.Leader.Location.KingdomId != CoreBase.Game.User.CurrentCity.KingdomId)
			{
				EnterAllianceEnable = false;
			}
		}

        // A full alliance shows area 3, or area 0 once a request is sent. The disabled button's
        // text reflects whether joining or a request would have applied, and the info button is
        // centred only after sending.
        if (_allianceData.MembersCount == _allianceData.MaxMembers) {
            AdditionalRegion = _alreadySendRequest ? 0 : 3;
            DisableButtonText = _allianceData.AllianceStatus == AllianceStatusType.Opened ? Language.Common.JoinClan : Language.Common.SendRequest;
            SetInfoButtonPosition(_alreadySendRequest);
        } else {
            // A non-full alliance uses area 1 when opened and area 2 when closed.
            AdditionalRegion = _allianceData.AllianceStatus == AllianceStatusType.Opened ? 1 : 2;
            if (AdditionalRegion == 2) {
                // For a closed alliance, the request button is enabled only when no request has
                // been sent, the user has no alliance, and the leader passes the same kingdom
                // checks used for joining.
                SendRequestIsEnabled = !_alreadySendRequest;
                if (!_alreadySendRequest) {
                    if (CoreBase.Game.User.Alliance != null)
                        SendRequestIsEnabled = false;
                }
                if (_allianceData.Leader.CityPhantom != null)
				{
					if ((CoreBase.Game.User.CurrentCity.CityPhantom != null && _allianceData.Leader.CityPhantom.Point.Z != CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z) || _allianceData.Leader.CityPhantom.Point.Z != CoreBase.Game.User.CurrentCity.KingdomId)
					{
						SendRequestIsEnabled = false;
					}
				}
				else
				{
					if ((CoreBase.Game.User.CurrentCity.CityPhantom != null && _allianceData.Leader.Location.KingdomId != CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z) || _allianceData.Leader.Location.KingdomId != CoreBase.Game.User.CurrentCity.KingdomId)
					{
						SendRequestIsEnabled = false;
					}
				}
            }
            // The position is taken before the next step clears EnterAllianceEnable, so it still
            // reflects the alliance and kingdom checks and not the sent request.
            SetInfoButtonPosition(_alreadySendRequest || !EnterAllianceEnable);
			// For an opened alliance, a request that has already been sent hides the join action.
			if ((AdditionalRegion == 1) && (_alreadySendRequest)) {
                EnterAllianceEnable = false;
            }
        }
        SimpleInfoButtonIsVisible = true;
    }

    private void LoadGerb() {
        InitCrest(_allianceData.Gerb);
    }

    /// <summary>
    /// Runs on AllianceInfo. It unsubscribes first so that one click opens a single panel, then
    /// passes both the id and the full data to EnemyAlliancePanel.
    /// </summary>
    private void EnemyAllianceInfoHandler(AllianceData alliance) {
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        PanelData data = new PanelData();
        data.Set("allianceId", alliance.Id);
        data.Set("alliance", alliance);
        PanelManager.Instance.OpenPanel(typeof (EnemyAlliancePanel), data);
        SoundManager.Instance.PlaySoundByName("alliance");
    }
}
