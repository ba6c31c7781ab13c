/*
 * Holds two buttons, withdraw and speed up, for one assault party member and forwards their clicks
 * as parameterless events. CreateControls sets both captions from the language tables after the
 * base setup, and each click handler raises its event only when something is subscribed.
 */
using EZData;

public class AssaultPartyInfoButtonsBlock : DynamicControl
{
    private readonly Property<string> _privateSpeedUpCaptionProperty = new Property<string>();
    private readonly Property<string> _privateCancelCaptionProperty = new Property<string>();
    private readonly Property<bool> _privateCenterCancelButtonVisibleProperty = new Property<bool>();

    /// <summary>
    /// Raised by CancelClick and SpeedUpClick respectively; with no subscriber a click does
    /// nothing.
    /// </summary>
    public event EmptyHandler RemoveClicked;
    public event EmptyHandler SpeedupClicked;
    private Data.UnitData _unitData;
    public AssaultPartyInfoButtonsBlock()
        : base("Assault/AssaultMemberInfoButtonsBlock")
    {
    }

    #region properties

    public Property<string> SpeedUpCaptionProperty { get { return _privateSpeedUpCaptionProperty; } }
    public string SpeedUpCaption { get { return SpeedUpCaptionProperty.GetValue(); } set { SpeedUpCaptionProperty.SetValue(value); } }
    public Property<string> CancelCaptionProperty { get { return _privateCancelCaptionProperty; } }
    public string CancelCaption { get { return CancelCaptionProperty.GetValue(); } set { CancelCaptionProperty.SetValue(value); } }
    public Property<bool> CenterCancelButtonVisibleProperty { get { return _privateCenterCancelButtonVisibleProperty; } }
    public bool CenterCancelButtonVisible { get { return CenterCancelButtonVisibleProperty.GetValue(); } set { CenterCancelButtonVisibleProperty.SetValue(value); } }

    #endregion

    #region control events

    public void SpeedUpClick()
    {
        if (SpeedupClicked != null)
        {
            SpeedupClicked();
        }
    }

    public void CancelClick()
    {
        if (RemoveClicked != null)
        {
            RemoveClicked();
        }
    }

    #endregion

    /// <summary>
    /// Base setup runs before the captions are assigned.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        CancelCaption = Language.Common.Withdraw;
        SpeedUpCaption = Language.Common.SpeedUp;
    }
}
