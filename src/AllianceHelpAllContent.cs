/*
 * Shows the player's loyalty and valor help points earned today against their daily maximums. Once
 * loyalty reaches its maximum it also shows a cooldown timer, and a button completes every pending
 * alliance help request in one server call. CreateControls fills the fixed captions, runs
 * UpdateData and subscribes to the alliance manager's HelpPointsChanged event, which Clean removes
 * again. UpdateData rebuilds the point texts, the timeout block's visibility and the layout values
 * from UpdatePositions, then asks the parent to update. While HasCooldown holds, FrameUpdate
 * reruns UpdateData every frame so the remaining time keeps counting down.
 */
using System.Linq;
using Data;
using UnityEngine;

public class AllianceHelpAllContent : DynamicControl
{
    #region Properties

    /// <summary>
    /// Every bindable value in this region follows one pattern: a private readonly EZData property
    /// holder, a getter that hands out the holder itself for binding, and a plain property that
    /// reads and writes through GetValue and SetValue.
    /// </summary>
    private readonly EZData.Property<string> _privateTitleTextProperty = new EZData.Property<string>();
    public EZData.Property<string> TitleTextProperty
    {
        get
        {
            return _privateTitleTextProperty;
        }
    }
    public string TitleText
    {
        get
        {
            return TitleTextProperty.GetValue();
        }
        set
        {
            TitleTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateLCaptionProperty = new EZData.Property<string>();
    public EZData.Property<string> LCaptionProperty
    {
        get
        {
            return _privateLCaptionProperty;
        }
    }
    public string LCaption
    {
        get
        {
            return LCaptionProperty.GetValue();
        }
        set
        {
            LCaptionProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateVCaptionProperty = new EZData.Property<string>();
    public EZData.Property<string> VCaptionProperty
    {
        get
        {
            return _privateVCaptionProperty;
        }
    }
    public string VCaption
    {
        get
        {
            return VCaptionProperty.GetValue();
        }
        set
        {
            VCaptionProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateLPointsProperty = new EZData.Property<string>();
    public EZData.Property<string> LPointsProperty
    {
        get
        {
            return _privateLPointsProperty;
        }
    }
    public string LPoints
    {
        get
        {
            return LPointsProperty.GetValue();
        }
        set
        {
            LPointsProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateVPointsProperty = new EZData.Property<string>();
    public EZData.Property<string> VPointsProperty
    {
        get
        {
            return _privateVPointsProperty;
        }
    }
    public string VPoints
    {
        get
        {
            return VPointsProperty.GetValue();
        }
        set
        {
            VPointsProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTimeoutInfoProperty = new EZData.Property<string>();
    public EZData.Property<string> TimeoutInfoProperty
    {
        get
        {
            return _privateTimeoutInfoProperty;
        }
    }
    public string TimeoutInfo
    {
        get
        {
            return TimeoutInfoProperty.GetValue();
        }
        set
        {
            TimeoutInfoProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();
    public EZData.Property<string> TimeTextProperty
    {
        get
        {
            return _privateTimeTextProperty;
        }
    }
    public string TimeText
    {
        get
        {
            return TimeTextProperty.GetValue();
        }
        set
        {
            TimeTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Mirrors HasCooldown and is set in UpdateData, so the timeout message and timer only show
    /// once the loyalty maximum is reached.
    /// </summary>
    private readonly EZData.Property<bool> _privateTimeoutVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> TimeoutVisibleProperty
    {
        get
        {
            return _privateTimeoutVisibleProperty;
        }
    }
    public bool TimeoutVisible
    {
        get
        {
            return TimeoutVisibleProperty.GetValue();
        }
        set
        {
            TimeoutVisibleProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateInfoProperty = new EZData.Property<string>();
    public EZData.Property<string> InfoProperty
    {
        get
        {
            return _privateInfoProperty;
        }
    }
    public string Info
    {
        get
        {
            return InfoProperty.GetValue();
        }
        set
        {
            InfoProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateHelpBtnLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> HelpBtnLabelProperty
    {
        get
        {
            return _privateHelpBtnLabelProperty;
        }
    }
    public string HelpBtnLabel
    {
        get
        {
            return HelpBtnLabelProperty.GetValue();
        }
        set
        {
            HelpBtnLabelProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Not set in this class; the hosting AllianceHelpForOthersTab sets it false when there are no
    /// requests and true when there are some.
    /// </summary>
    private readonly EZData.Property<bool> _privateHelpAllEnabledProperty = new EZData.Property<bool>();
    public EZData.Property<bool> HelpAllEnabledProperty
    {
        get
        {
            return _privateHelpAllEnabledProperty;
        }
    }
    public bool HelpAllEnabled
    {
        get
        {
            return HelpAllEnabledProperty.GetValue();
        }
        set
        {
            HelpAllEnabledProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Derived in UpdatePositions: 160 during cooldown, 80 otherwise.
    /// </summary>
    private readonly EZData.Property<int> _privatePointsBlockHeightProperty = new EZData.Property<int>();
    public EZData.Property<int> PointsBlockHeightProperty
    {
        get
        {
            return _privatePointsBlockHeightProperty;
        }
    }
    public int PointsBlockHeight
    {
        get
        {
            return PointsBlockHeightProperty.GetValue();
        }
        set
        {
            PointsBlockHeightProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<Vector3> _privateHelpAllPositionProperty = new EZData.Property<Vector3>();
    public EZData.Property<Vector3> HelpAllPositionProperty
    {
        get
        {
            return _privateHelpAllPositionProperty;
        }
    }
    public Vector3 HelpAllPosition
    {
        get
        {
            return HelpAllPositionProperty.GetValue();
        }
        set
        {
            HelpAllPositionProperty.SetValue(value);
        }
    }
    #endregion

    public AllianceHelpAllContent()
        : base("AlliancePanel/AllianceHelpAllControl")
    {
    }

    /// <summary>
    /// The size controller gets the current hasCooldown flag on every read, before the base
    /// computes the size, because the flag can change between reads as points arrive.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            _preferableSizeController.SetParameter("hasCooldown", HasCooldown);
            return base.PreferableSize;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        TitleText = Language.Alliance_PlayerIn_HelpClan_Screen.PointsTodayEarned;
        LCaption = Language.Alliance_PlayerIn_HelpClan_Screen.Loyalty;
        VCaption = Language.Alliance_PlayerIn_HelpClan_Screen.Prowess;
        Info = Language.Alliance_PlayerIn_HelpClan_Screen.HelpParticipantsInYourClanTheHigherLevelOfPalaceTheMoreHelpYouCanGet;
        HelpBtnLabel = Language.Common.HelpAll;

        // Filled even without a cooldown; whether it shows is decided by TimeoutVisible in
        // UpdateData.
        TimeoutInfo = Language.Alliance_PlayerIn_HelpClan_Screen.TodayYouEarnedMaximumPointsAbilityGetPointsWillBeAvailableThrough;

        // The first UpdateData runs before subscribing, and every later refresh comes from
        // HelpPointsChanged or FrameUpdate. This subscription must stay paired with the removal in
        // Clean.
        UpdateData();
        CoreBase.Game.AllianceManager.HelpPointsChanged += PointsHandler;
    }

    protected virtual void UpdatePositions()
    {
        // Layout switches on the cooldown. With it, the height is 8 * 20 = 160 and the help-all
        // button sits at (368, -256). Without it, the height is 4 * 20 = 80 and the button sits at
        // (368, -176), since -11 * 16 = -176.
        PointsBlockHeight = HasCooldown ? 8 * 20 : 4 * 20;
        HelpAllPosition = new Vector3(368f, (float)(HasCooldown ? -256 : -11 * 16), 0f);
    }

    public override void Clean()
    {
        // Unsubscribed before base.Clean so the alliance manager no longer calls PointsHandler,
        // and through it UpdateData and Parent.Update, on a cleaned control.
        CoreBase.Game.AllianceManager.HelpPointsChanged -= PointsHandler;

        base.Clean();
    }

    private void PointsHandler()
    {
        UpdateData();
    }

    private void UpdateData()
    {
        // Each points line is the user's current value and the daily maximum constant, both
        // formatted by Helper.FormatNumberWithSeparator and joined by '/'. So loyalty 1500 of 2000
        // reads as the two formatted numbers around a slash.
        LPoints = Helper.FormatNumberWithSeparator(CoreBase.Game.User.HelpPointsData.Loyalty) + "/"
            + Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.MaxDailyHelpLp));
        VPoints = Helper.FormatNumberWithSeparator(CoreBase.Game.User.HelpPointsData.Valor) + "/"
            + Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.MaxDailyHelpVp));

        TimeoutVisible = HasCooldown;

        // Runs after TimeoutVisible is set and before Parent.Update, so the parent lays out with
        // the new height and button position.
        UpdatePositions();

        // TimeText is only refreshed during cooldown; otherwise it keeps its last value while the
        // timeout block is hidden.
        if (HasCooldown)
        {
            TimeText = Helper.SecondsToString(CoreBase.Game.User.HelpPointsData.RemainingTime, " ");
        }

        Parent.Update();
    }

    public void HelpClick()
    {
        SoundManager.Instance.PlaySoundByName("tap_help", string.Empty);
        // Collects the ids of all requests in the user's AllianceHelpRequests and sends them in
        // one HelpRequestComplete call, then runs the CloseHelpPanel hook.
        CoreBase.Server.Alliance.HelpRequestComplete(CoreBase.Game.User.AllianceHelpRequests.Select(itm => itm.RequestId).ToList());
        CloseHelpPanel();
    }

    /// <summary>
    /// Only loyalty decides the cooldown, and reaching the maximum counts: loyalty 2000 with a
    /// maximum of 2000 gives true. Valor is not checked.
    /// </summary>
    protected bool HasCooldown
    {
        get { return CoreBase.Game.User.HelpPointsData.Loyalty >= CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.MaxDailyHelpLp); }
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Each frame during cooldown this reruns UpdateData, including Parent.Update. Once loyalty
        // falls below the maximum, per-frame refreshes stop and the display changes again only
        // when HelpPointsChanged fires.
        if (HasCooldown)
        {
            UpdateData();
        }
    }

    /// <summary>
    /// Hook run after HelpClick has sent its request; it is empty here, and a subclass may override
    /// it to close the surrounding panel.
    /// </summary>
    protected virtual void CloseHelpPanel()
    {
        
    }
}
