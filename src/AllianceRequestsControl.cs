//Alliance/Windows/Rows/AllianceRequestsControl.cs

using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

/// <summary>
/// One row in a list of clan join requests or sent invitations, built from an AllianceRequestData.
/// The buttons call the server's alliance methods with the request key. The avatar loads lazily,
/// and player info opens when a statistics reply arrives.
/// </summary>
public class AllianceRequestsControl : ControlWithAvatar
{
    /// <summary>
    /// Set once in the constructor. It supplies the key for every server call, plus the user and
    /// date shown in the row.
    /// </summary>
    protected readonly AllianceRequestData _request;

    private readonly Property<string> _privateNameProperty = new Property<string>();

    private readonly Property<string> _privatePowerInfoTextProperty = new Property<string>();
    private readonly Property<string> _privatePowerInfoValueProperty = new Property<string>();

    private readonly Property<string> _privatePositionInfoTextProperty = new Property<string>();
    private readonly Property<string> _privatePositionInfoValueProperty = new Property<string>();

    private readonly Property<string> _privateDateInfoTextProperty = new Property<string>();
    private readonly Property<string> _privateDateInfoValueProperty = new Property<string>();

    private readonly Property<bool> _privateIsIncomingProperty = new Property<bool>();

    private readonly Property<string> _privateAcceptButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateRejectRequestButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateRejectInvitationButtonTextProperty = new Property<string>();
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    public AllianceRequestsControl(AllianceRequestData request)
        : base("AlliancePanel/AllianceRequestsControl")
    {
        _request = request;
        // FriendshipRequest entries are incoming join requests. Every other type is treated as a
        // sent invitation, which decides the buttons the layout binds.
        IsIncoming = _request.Type == MessageType.FriendshipRequest;
    }

    #region Properties

    public Property<string> NameProperty { get { return _privateNameProperty; } }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    public Property<string> PowerInfoTextProperty { get { return _privatePowerInfoTextProperty; } }

    public string PowerInfoText
    {
        get { return PowerInfoTextProperty.GetValue(); }
        set { PowerInfoTextProperty.SetValue(value); }
    }

    public Property<string> PowerInfoValueProperty { get { return _privatePowerInfoValueProperty; } }

    public string PowerInfoValue
    {
        get { return PowerInfoValueProperty.GetValue(); }
        set { PowerInfoValueProperty.SetValue(value); }
    }

    public Property<string> PositionInfoTextProperty { get { return _privatePositionInfoTextProperty; } }

    public string PositionInfoText
    {
        get { return PositionInfoTextProperty.GetValue(); }
        set { PositionInfoTextProperty.SetValue(value); }
    }

    public Property<string> PositionInfoValueProperty { get { return _privatePositionInfoValueProperty; } }

    public string PositionInfoValue
    {
        get { return PositionInfoValueProperty.GetValue(); }
        set { PositionInfoValueProperty.SetValue(value); }
    }

    public Property<string> DateInfoTextProperty { get { return _privateDateInfoTextProperty; } }

    public string DateInfoText
    {
        get { return DateInfoTextProperty.GetValue(); }
        set { DateInfoTextProperty.SetValue(value); }
    }

    public Property<string> DateInfoValueProperty { get { return _privateDateInfoValueProperty; } }

    public string DateInfoValue
    {
        get { return DateInfoValueProperty.GetValue(); }
        set { DateInfoValueProperty.SetValue(value); }
    }

    public Property<bool> IsIncomingProperty { get { return _privateIsIncomingProperty; } }

    public bool IsIncoming
    {
        get { return IsIncomingProperty.GetValue(); }
        set { IsIncomingProperty.SetValue(value); }
    }

    public Property<string> AcceptButtonTextProperty { get { return _privateAcceptButtonTextProperty; } }

    public string AcceptButtonText
    {
        get { return AcceptButtonTextProperty.GetValue(); }
        set { AcceptButtonTextProperty.SetValue(value); }
    }

    public Property<string> RejectRequestButtonTextProperty { get { return _privateRejectRequestButtonTextProperty; } }

    public string RejectRequestButtonText
    {
        get { return RejectRequestButtonTextProperty.GetValue(); }
        set { RejectRequestButtonTextProperty.SetValue(value); }
    }

    public Property<string> RejectInvitationButtonTextProperty { get { return _privateRejectInvitationButtonTextProperty; } }

    public string RejectInvitationButtonText
    {
        get { return RejectInvitationButtonTextProperty.GetValue(); }
        set { RejectInvitationButtonTextProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    #endregion

    #region Commands

    public void AcceptButtonClick()
    {
        // Accepts at once with no confirmation.
        CoreBase.Server.Alliance.AcceptMemberRequest(_request.Key);
    }

    /// <summary>
    /// Asks first. Only the Yes callback plays the sound, declines with an empty reason and closes
    /// the dialog; No just goes back.
    /// </summary>
    public void RejectRequestButtonClick()
    {
        PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                String.Format(Language.Message.YouSureYouWantToRejectPlayerApplicationToJoinClan, DataHelper.GetUserName(_request.User)),
                () =>
                    {
						SoundManager.Instance.PlaySoundByName("alliance_invitation_cancel", string.Empty);
                        CoreBase.Server.Alliance.DeclineMemberRequest(_request.Key, string.Empty);
                        PanelManager.Back();
                    }
                , Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
    }

    /// <summary>
    /// Unlike rejecting a request, cancelling an invitation sends immediately with no confirmation.
    /// </summary>
    public void RejectInvitationButtonClick()
    {
        SoundManager.Instance.PlaySoundByName("alliance_invitation_cancel", string.Empty);

        CoreBase.Server.Alliance.CancelRequestToUser(_request.Key);
    }

    public void GoToPosition()
    {
        // Moves the kingdom view to the requesting player's location point.
        CoreBase.Game.KingdomManager.NavigateToLocation(_request.User.Location.Point);
    }

    /// <summary>
    /// Static, so it is shared by all rows. It holds the row still waiting for a statistics reply,
    /// or null.
    /// </summary>
    private static AllianceRequestsControl _pendingInfoRow;

    /// <summary>
    /// Returns early when the request has no user. Otherwise the handler is attached before
    /// RequestStatistic is sent, so a reply cannot arrive with no handler.
    /// </summary>
    public void ShowInfoClick()
    {
        if (_request.User == null)
        {
            return;
        }

        // Only the row clicked last stays subscribed, so one reply opens one panel.
        if (_pendingInfoRow != null)
        {
            CoreBase.Game.EnemyManager.StatisticReceived -= _pendingInfoRow.UserStatisticReceivedHandler;
        }
        _pendingInfoRow = this;

        CoreBase.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;
        CoreBase.Game.EnemyManager.RequestStatistic(_request.User.Id);
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }
    #endregion

    /// <summary>
    /// Removing a handler that is not attached has no effect. The static slot is cleared only if it
    /// still points at this row, so a newer waiting row keeps its place.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
        if (_pendingInfoRow == this)
        {
            _pendingInfoRow = null;
        }
    }
	
	/// <summary>
	/// Makes InitAvatar run at most once, on the first call that shows the content.
	/// </summary>
	private bool _firstTimeContentVisible = true;
	private Transform _content;
    
	/// <summary>
	/// Unity objects convert to false when null or destroyed, so both checks also cover a torn-down
	/// instance. The "Content" child is looked up once and cached. Hiding never loads the avatar.
	/// </summary>
	public void SetContentVisible(bool visible)
    {
        if (!Instance)
        {
            return;
        }

        if (!_content)
        {
            _content = Instance.transform.Find("Content");
        }
 
        if (!_content)
        {
            return;
        }
  
        _content.gameObject.SetActive(visible);
        if (!visible || !_firstTimeContentVisible) return;
        _firstTimeContentVisible = false;
        InitAvatar(_request.User.Photo);
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Name = DataHelper.GetUserName(_request.User);

        PowerInfoText = Language.Alliance_PlayerIn_ApplicationsForMembership_Screen.Power;
        // Power total is shown with "," as the thousands separator.
        PowerInfoValue = Helper.FormatNumberWithSeparator(_request.User.PowerTotal, ",", false);

        PositionInfoText = Language.Alliance_PlayerIn_ApplicationsForMembership_Screen.Coordinates;
        PositionInfoValue = Helper.CoordToUIString(_request.User.Location.Point);

        DateInfoText = Language.Alliance_PlayerIn_ApplicationsForMembership_Screen.Sent;
        // Builds the pattern HH:mm dd/MM/yyyy from five separate Format calls: 24-hour time, then
        // day, month and year.
        DateInfoValue = string.Format("{0:HH}", _request.Date) + ":"
            + string.Format("{0:mm}", _request.Date) + " " + string.Format("{0:dd}", _request.Date) + "/"
            + string.Format("{0:MM}", _request.Date) + "/" + string.Format("{0:yyyy}", _request.Date);

        AcceptButtonText = Language.Common.AcceptToClan;
        RejectInvitationButtonText = Language.Common.CancelInvitation;
        RejectRequestButtonText = Language.Common.CancelRequest;       
    }

    /// <summary>
    /// A null statistic, or one without a user, is not filtered out and still opens the panel. On a
    /// match, the handler detaches itself and clears the static slot before showing the info tab.
    /// </summary>
    private void UserStatisticReceivedHandler(UserStatistic user)
    {
        // A reply for another player belongs to an earlier click on another row.
        if (user != null && user.User != null && user.User.Id != _request.User.Id)
        {
            return;
        }

        CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
        _pendingInfoRow = null;
        PanelManager.ShowEnemyPlayerPanel(user, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
    }
}
