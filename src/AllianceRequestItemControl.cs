/*
 * A list row for one alliance membership request, bound to its layout through paired EZData
 * properties. The constructor stores the request and derives IsIncoming from its type.
 * CreateControls fills the texts, labels, date and crest from the requesting user and that user's
 * alliance. Button handlers confirm or decline by the request key, open a cancel dialog, or ask
 * for alliance info. The info reply arrives through the server's AllianceInfo event and opens
 * EnemyAlliancePanel. The handler is subscribed only while a reply is awaited, and is detached on
 * the reply and in Clean.
 */
using System;
using EZData;
using SimpleJson;

using Data;
using Braredex.Vikings.Server.API;

public class AllianceRequestItemControl : AllianceItemWithCrest
{
    /// <summary>
    /// The request this row shows. Its Key goes to every server call made here, and its User
    /// supplies all displayed data.
    /// </summary>
    private readonly AllianceRequestData _requestData;
    /// <summary>
    /// Each Property field backs a public pair below: the Property object that the layout binds to,
    /// and a plain accessor that reads or writes its value.
    /// </summary>
    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateIsIncomingProperty  = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateLanguageTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateDateTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateSenderTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateLanguageLabelProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateDateLabelProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateSenderLabelProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateLanguageIconProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCancelButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateAcceptButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCancelIncomingButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

    /// <summary>
    /// True for outgoing requests, and for incoming ones only when the requester's kingdom matches
    /// the current city's kingdom.
    /// </summary>
    private readonly EZData.Property<bool> _privateRightKingdomProperty = new EZData.Property<bool>();

    /// <summary>
    /// Raised only by CancelBtnClick, after the decline has been sent and the sound played.
    /// </summary>
    public event EmptyHandler RequestIsDeclined;

    /// <summary>
    /// IsIncoming is set here, before CreateControls runs, because CreateControls reads it to
    /// compute RightKingdom. It is true only for MessageType.JoinRequest.
    /// </summary>
    public AllianceRequestItemControl(AllianceRequestData request):base("AlliancePanel/AllianceRequestItemControl")
    {
        _requestData = request;
        IsIncoming = _requestData.Type == MessageType.JoinRequest;
    }

    public EZData.Property<string> NameProperty { get { return _privateNameProperty; } }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    public EZData.Property<bool> IsIncomingProperty { get { return _privateIsIncomingProperty; } }

    public bool IsIncoming
    {
        get { return IsIncomingProperty.GetValue(); }
        set { IsIncomingProperty.SetValue(value); }
    }

    public EZData.Property<string> LanguageTextProperty { get { return _privateLanguageTextProperty; } }

    public string LanguageText
    {
        get { return LanguageTextProperty.GetValue(); }
        set { LanguageTextProperty.SetValue(value); }
    }

    public EZData.Property<string> DateTextProperty { get { return _privateDateTextProperty; } }

    public string DateText
    {
        get { return DateTextProperty.GetValue(); }
        set { DateTextProperty.SetValue(value); }
    }

    public EZData.Property<string> SenderTextProperty { get { return _privateSenderTextProperty; } }

    public string SenderText
    {
        get { return SenderTextProperty.GetValue(); }
        set { SenderTextProperty.SetValue(value); }
    }

    public EZData.Property<string> LanguageLabelProperty { get { return _privateLanguageLabelProperty; } }

    public string LanguageLabel
    {
        get { return LanguageLabelProperty.GetValue(); }
        set { LanguageLabelProperty.SetValue(value); }
    }

    public EZData.Property<string> DateLabelProperty { get { return _privateDateLabelProperty; } }

    public string DateLabel
    {
        get { return DateLabelProperty.GetValue(); }
        set { DateLabelProperty.SetValue(value); }
    }

    public EZData.Property<string> SenderLabelProperty { get { return _privateSenderLabelProperty; } }

    public string SenderLabel
    {
        get { return SenderLabelProperty.GetValue(); }
        set { SenderLabelProperty.SetValue(value); }
    }

    public EZData.Property<string> LanguageIconProperty { get { return _privateLanguageIconProperty; } }

    public string LanguageIcon
    {
        get { return LanguageIconProperty.GetValue(); }
        set { LanguageIconProperty.SetValue(value); }
    }

    public EZData.Property<string> CancelButtonTextProperty { get { return _privateCancelButtonTextProperty; } }

    public string CancelButtonText
    {
        get { return CancelButtonTextProperty.GetValue(); }
        set { CancelButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<string> AcceptButtonTextProperty { get { return _privateAcceptButtonTextProperty; } }

    public string AcceptButtonText
    {
        get { return AcceptButtonTextProperty.GetValue(); }
        set { AcceptButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<string> CancelIncomingButtonTextProperty { get { return _privateCancelIncomingButtonTextProperty; } }

    public string CancelIncomingButtonText
    {
        get { return CancelIncomingButtonTextProperty.GetValue(); }
        set { CancelIncomingButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    public EZData.Property<bool> RightKingdomProperty { get { return _privateRightKingdomProperty; } }

    public bool RightKingdom
    {
        get { return RightKingdomProperty.GetValue(); }
        set { RightKingdomProperty.SetValue(value); }
    }

    /// <summary>
    /// Two guards run before anything is sent. If a city phantom exists, warning 107 is shown. If
    /// the user already belongs to an alliance, an alert names that alliance. Only when both pass
    /// is the request confirmed.
    /// </summary>
    public void AcceptBtnClick()
    {
        if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
        {
            PanelManager.OpenAlertDialog(Language.Message.Warnings, Language.Message.Warnings[107], () => PanelManager.Back(), Language.Common.Close);
            return;
        }

        // The Id check means an Alliance object with Id 0 counts as no alliance. For example, tag
        // ABC and name Wolves appear in the message as "[ABC] Wolves".
        if (CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id > 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Warnings, string.Format(Language.Message.YouCantBeInSeveralClansAtTheSameTimeToJoinThisClanYouHaveToLeave,
                                    "[" + CoreBase.Game.User.Alliance.Tag + "] " + CoreBase.Game.User.Alliance.Name), () => PanelManager.Back(), Language.Common.Close);
            return;
        }

        Data.Set("tabIndex", 0);//устанавливает запись(свойство нам нужно для panel - открывается первая вкладка в окне когда прдинимаешься к новому клану
        CoreBase.Server.Alliance.ConfirmRequestToUser(_requestData.Key);
    }

    /// <summary>
    /// The decline is sent immediately, with no confirmation step. The null check skips raising the
    /// event when nothing is subscribed.
    /// </summary>
    public void CancelBtnClick()
    {
        CoreBase.Server.Alliance.DeclineRequestToUser(_requestData.Key);
        SoundManager.Instance.PlaySoundByName("alliance_invitation_cancel", string.Empty);
        if (RequestIsDeclined != null)
        {
            RequestIsDeclined();
        }
    }

    /// <summary>
    /// Sends nothing itself: the request is passed in PanelData under "request", and
    /// AllianceCancelRequestByUserDialog works with it from there.
    /// </summary>
    public void CancelIncomingButtonClick()
    {
        var data = new PanelData();
        data.Set("caption", Language.Message.Attention);
        data.Set("request", _requestData);        
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceCancelRequestByUserDialog>(), data);
    }

    /// <summary>
    /// Does nothing when the requester has no alliance. Removing before adding keeps exactly one
    /// subscription, even after repeated clicks, because removing an absent delegate has no effect.
    /// </summary>
    public void InfoBtnClick()
    {
        if (_requestData.User.Alliance == null)
        {
            return;
        }

        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        CoreBase.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
        // The reply comes back through CoreBase.Server.Alliance.AllianceInfo, not as a return
        // value.
        CoreBase.Game.AllianceManager.GetAllianceInfo(_requestData.User.Alliance.Id);
    }

    /// <summary>
    /// PressStart and PressEnd toggle the bound click-effect flag for the duration of a press.
    /// </summary>
    public void PressStart()
    {
        ClickEffectEnable = true;
    }


    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    /// <summary>
    /// The same key that AcceptBtnClick and CancelBtnClick pass to the server.
    /// </summary>
    public string Key { get { return _requestData.Key; } }

    public override void Clean()
    {
        base.Clean();

        // Detaching here stops an info reply that arrives after cleanup from opening a panel.
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // When the requester has no alliance, every text property keeps its default value, and no
        // crest is set.
        if (_requestData.User.Alliance == null)
        {
            return;
        }

        // Outgoing requests are always true. Incoming ones compare the requester's KingdomId with
        // the current city's KingdomId.
        RightKingdom = !IsIncoming || (_requestData.User.Location.KingdomId == CoreBase.Game.User.CurrentCity.KingdomId);
        Name = "[" + _requestData.User.Alliance.Tag + "] " + _requestData.User.Alliance.Name;
        LanguageText = Language.Alliance_PlayerNotIn_Dialog.Tongue;
        SenderText = Language.Alliance_PlayerNotIn_Dialog.SentWho;
        // Join requests get the "received when" caption, and every other type gets "sent when".
        DateText = _requestData.Type == MessageType.JoinRequest
                       ? Language.Alliance_PlayerNotIn_Dialog.ReceivedWhen
                       : Language.Alliance_PlayerNotIn_Dialog.SentWhen;

        LanguageLabel = LanguageInitializer.getLanguageName(_requestData.User.Alliance.Language);
        SenderLabel = _requestData.User.Name;
        // Converts to local time, then formats as 24-hour hours and minutes, followed by two-digit
        // day and month and a four-digit year.
        DateLabel = string.Format("{0:HH}:{0:mm} {0:dd}/{0:MM}/{0:yyyy}", _requestData.Date.ToLocalTime());

        LanguageIcon = LanguageInitializer.getLanguageIcons(_requestData.User.Alliance.Language);
        AcceptButtonText = Language.Common.AcceptInvitation;
        CancelButtonText = Language.Common.CancelInvitation;
        CancelIncomingButtonText = Language.Common.CancelRequest;
        InitCrest(_requestData.User.Alliance.Gerb);
    }

    /// <summary>
    /// Unsubscribes first, so that one click opens at most one panel. The alliance is passed both
    /// as an id and as the full data object.
    /// </summary>
    private void EnemyAllianceInfoHandler(AllianceData alliance)
    {
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;

        var data = new PanelData();
        data.Set("allianceId", alliance.Id);
        data.Set("alliance", alliance);

        PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), data);
        SoundManager.Instance.PlaySoundByName("alliance", string.Empty);
    }
}
