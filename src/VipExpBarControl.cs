/*
 * Reuses HeroSpellPowerBarControl as a VIP status bar titled with the VIP window name. Its caption
 * reads active or inactive and, while active, also shows the remaining time. UpdateBlock
 * recomputes the base caption and active flag on creation and on every VipStatusManager.Changed
 * event. FrameUpdate then rebuilds the caption each frame with a fresh timer. The subscription
 * made in CreateControls is removed in Clean.
 */
using EZData;

using Braredex.Vikings.Server.API.Dictionary;

public class VipExpBarControl : HeroSpellPowerBarControl
{
    /// <summary>
    /// The caption without the timer, kept so each frame appends one fresh timer instead of adding
    /// to the previous one.
    /// </summary>
    private string _vipCaptionText;
    private string _timerText;

    public VipExpBarControl()
        : base("Vip/VipExpBarControl")
    {
    }

    #region Bindable Properties

    public Property<bool> IsActiveProperty
    {
        get { return _privateIsActiveProperty; }
    }

    private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();

    public bool IsActive
    {
        get { return IsActiveProperty.GetValue(); }
        set { IsActiveProperty.SetValue(value); }
    }

    public Property<string> VipCaptionTextProperty
    {
        get { return _privateVipCaptionTextProperty; }
    }

    private readonly Property<string> _privateVipCaptionTextProperty = new Property<string>();

    public string VipCaptionText
    {
        get { return VipCaptionTextProperty.GetValue(); }
        set { VipCaptionTextProperty.SetValue(value); }
    }


    #endregion

    #region Controls
    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.VipStatusManager.Changed -= VipStatusChangedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Title = Language.Vip_Dialog.Win_Name;

        UpdateBlock();

        CoreBase.Game.VipStatusManager.Changed += VipStatusChangedHandler;
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Reset first so the timer is not appended again each frame. If any of the null checks
        // below returns early, the plain caption stays.
        VipCaptionText = _vipCaptionText;
        if (!IsActive) { return; }
        if (CoreBase.Game == null) { return; }
        if (CoreBase.Game.User == null) { return; }
        if (CoreBase.Game.User.VipStatusData == null) { return; }
		// RemainingTime is formatted by Helper.SecondsToString with a space as separator.
		_timerText = Helper.SecondsToString(CoreBase.Game.User.VipStatusData.RemainingTime, " ");
        VipCaptionText = VipCaptionText + " " + _timerText;
    }
    #endregion

    protected virtual void UpdateBlock()
    {
        // Expects CoreBase.Game.User and its VipStatusData to be non-null, since neither is
        // checked here.
        var text = CoreBase.Game.User.VipStatus == VipStatusType.Active ? Language.Vip_Dialog.Active : Language.Vip_Dialog.Inactive;
        _vipCaptionText = text;
        IsActive = CoreBase.Game.User.VipStatus == VipStatusType.Active;
		_timerText = Helper.SecondsToString(CoreBase.Game.User.VipStatusData.RemainingTime, " ");
        VipCaptionText = _vipCaptionText + (IsActive ? " " + _timerText : string.Empty);
    }

    private void VipStatusChangedHandler(VipStatusData data)
    {
        UpdateBlock();
    }

}
