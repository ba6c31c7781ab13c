/*
 * Shows an alliance invitation from a system mail, with accept and decline buttons. CreateControls
 * builds the invite caption, disables both buttons and asks the server for the user's pending
 * requests. The one-shot RequestsRecieved handler stores in Data whether this mail's RequestKey is
 * still among those requests. UpdateControls then turns that flag and the 'AllianceNotExists' flag
 * into the caption's visibility and the buttons' state. AcceptClick and DeclineClick send the
 * answer to the server, lock both buttons and show the accepted caption, and declining also raises
 * RemoveClicked.
 */
using EZData;
using Braredex.Vikings.Server.API;

public class AcceptSystemMailControl : SystemCommonBlock
{
    /// <summary>
    /// Sound played by DeclineClick; a null or empty name plays nothing.
    /// </summary>
    public string DeclineClickSound = "click_base";

    private readonly EZData.Property<string> _privateInviteCaptionProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateAcceptEnabledProperty = new EZData.Property<bool>();

    private readonly EZData.Property<bool> _privateDeclineEnabledProperty = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privateAcceptedCaptionProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateAcceptedCaptionVisibleProperty = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privateDeclineTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateAcceptTextProperty = new EZData.Property<string>();

    /// <summary>
    /// Raised at the end of DeclineClick with no arguments, and only when something has subscribed.
    /// </summary>
    public event EmptyHandler RemoveClicked;

    public EZData.Property<string> InviteCaptionProperty
    {
        get
        {
            return _privateInviteCaptionProperty;
        }
    }

    public string InviteCaption
    {
        get
        {
            return InviteCaptionProperty.GetValue();
        }
        set
        {
            InviteCaptionProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> AcceptEnabledProperty
    {
        get
        {
            return _privateAcceptEnabledProperty;
        }
    }

    public bool AcceptEnabled
    {
        get
        {
            return AcceptEnabledProperty.GetValue();
        }
        set
        {
            AcceptEnabledProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> DeclineEnabledProperty
    {
        get
        {
            return _privateDeclineEnabledProperty;
        }
    }

    public bool DeclineEnabled
    {
        get
        {
            return DeclineEnabledProperty.GetValue();
        }
        set
        {
            DeclineEnabledProperty.SetValue(value);
        }
    }

    public EZData.Property<string> AcceptedCaptionProperty
    {
        get
        {
            return _privateAcceptedCaptionProperty;
        }
    }

    public string AcceptedCaption
    {
        get
        {
            return AcceptedCaptionProperty.GetValue();
        }
        set
        {
            AcceptedCaptionProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> AcceptedCaptionVisibleProperty
    {
        get
        {
            return _privateAcceptedCaptionVisibleProperty;
        }
    }

    public bool AcceptedCaptionVisible
    {
        get
        {
            return AcceptedCaptionVisibleProperty.GetValue();
        }
        set
        {
            AcceptedCaptionVisibleProperty.SetValue(value);
        }
    }

    public EZData.Property<string> DeclineTextProperty
    {
        get
        {
            return _privateDeclineTextProperty;
        }
    }

    public string DeclineText
    {
        get
        {
            return DeclineTextProperty.GetValue();
        }
        set
        {
            DeclineTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> AcceptTextProperty
    {
        get
        {
            return _privateAcceptTextProperty;
        }
    }

    public string AcceptText
    {
        get
        {
            return AcceptTextProperty.GetValue();
        }
        set
        {
            AcceptTextProperty.SetValue(value);
        }
    }

    public AcceptSystemMailControl() : base("AcceptBlock")
    {

    }

    public override void Clean()
    {
        // Drops the requests handler in case the server reply has not arrived before cleanup;
        // otherwise RequestsRecieved has already removed itself.
        CoreBase.Server.Alliance.RequestsInfo -= RequestsRecieved;
        base.Clean();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Wraps the localized invite text in NGUI color tags, with the alliance placed on its own
        // line in a second color. For tag VK and name Ravens the format argument is
        // '\n[c6c2c2][VK] Ravens[-]'.
        InviteCaption = " [838181]" + 
            string.Format(Language.MailMoreDetailed_Dialogs.YouAreInvitedToJoinClan, "\n[c6c2c2][" + Alliance.Tag + "] " + Alliance.Name + "[-]") + "[-] ";
        // The handler is attached before the request so that a reply cannot arrive unhandled; both
        // buttons stay disabled until UpdateControls runs.
        CoreBase.Server.Alliance.RequestsInfo += RequestsRecieved;
        CoreBase.Server.Alliance.GetUserRequests();
        AcceptedCaption = Language.MailMoreDetailed_Dialogs.YouAreAlreadyInThisClan;
        AcceptedCaptionVisible = false;
        AcceptEnabled = false;
        DeclineEnabled = false;

        AcceptText = Language.Common.AcceptInvitation;
        DeclineText = Language.Common.RejectInvitation;
    }

    public void AcceptClick()
    {
        // An existing city phantom blocks accepting: the warning dialog closes through
        // PanelManager.Back and no request is sent.
        if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
        {
            PanelManager.OpenAlertDialog(Language.Message.Warnings, Language.Message.Warnings[107], PanelManager.Back, Language.Common.Close, null);
            return;
        }
        // Membership counts only with a positive alliance Id, so an Alliance object whose Id is 0
        // does not block joining.
        if (CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id > 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Warnings, string.Format(Language.Message.YouCantBeInSeveralClansAtTheSameTimeToJoinThisClanYouHaveToLeave, "[" + CoreBase.Game.User.Alliance.Tag + "] " + CoreBase.Game.User.Alliance.Name), PanelManager.Back, Language.Common.Close);
            return;
        }

        CoreBase.Server.Alliance.ConfirmRequestToUser(System.RequestKey);
        // Both buttons lock together, so the answer cannot be sent again from this block, and the
        // accepted caption takes their place.
        AcceptEnabled = DeclineEnabled = false;
        AcceptedCaptionVisible = true;
        PanelManager.Back();
    }

    public void DeclineClick()
    {
        CoreBase.Server.Alliance.DeclineRequestToUser(System.RequestKey);
        AcceptEnabled = DeclineEnabled = false;
        AcceptedCaptionVisible = true;
        if (!string.IsNullOrEmpty(DeclineClickSound))
            SoundManager.Instance.PlaySoundByName(DeclineClickSound);

        // The null check is needed because raising an event that has no subscribers would throw.
        if (RemoveClicked != null)
            RemoveClicked();
    }

    private void RequestsRecieved(Data.AllianceRequestEventData allianceRequestEventData)
    {
        // One-shot: the handler unsubscribes on the first reply, whatever that reply contains.
        CoreBase.Server.Alliance.RequestsInfo -= RequestsRecieved;
        if (Data != null)
            Data.Set("hasNotRequest", !allianceRequestEventData.List.Exists(req => req.Key == System.RequestKey));
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();
        // The caption follows 'hasNotRequest', while the buttons follow 'AllianceNotExists', the
        // key AllianceInfoSystemMailControl writes. The two are set independently, so the caption
        // can show while the buttons are enabled.
        AcceptedCaptionVisible = Data.Get<bool>("hasNotRequest");
        AcceptEnabled = DeclineEnabled = !Data.Get<bool>("AllianceNotExists");
    }
}
