/*
 * Lets the user's alliance switch its enlistment between opened and closed. CreateControls reads
 * the current status into both Switched and _oldValue, and SwitchButtonClick updates Switched from
 * the bound toggle. SaveButtonClick compares the two: it either warns that nothing changed or
 * sends ChangeStatus and goes back. CancelButtonClick only goes back.
 */
using EZData;
using Braredex.Vikings.Server.API;

public class AllianceStatusChangeDialogContent : AllianceChangeInfoControl {
    readonly Property<string> _privateShortMessageProperty = new Property<string>();
    readonly Property<string> _privateMessageProperty = new Property<string>();
    readonly Property<string> _privateClosedStatusTextProperty = new Property<string>();
    readonly Property<string> _privateOpenedStatusTextProperty = new Property<string>();
    readonly Property<bool> _privateSwitchedProperty = new Property<bool>();
    readonly Property<string> _privateSaveButtonTextProperty = new Property<string>();
    readonly Property<string> _privateCancelButtonTextProperty = new Property<string>();
    /// <summary>
    /// Status when the dialog was built, with true meaning Opened. SaveButtonClick compares against
    /// it.
    /// </summary>
    bool _oldValue;
    public AllianceStatusChangeDialogContent()
        : base("AlliancePanel/AllianceChangeStatusDialog") {
    }

    public Property<string> ShortMessageProperty { get { return _privateShortMessageProperty; } }

    public string ShortMessage {
        get { return ShortMessageProperty.GetValue(); }
        set { ShortMessageProperty.SetValue(value); }
    }
    public Property<string> MessageProperty { get { return _privateMessageProperty; } }

    public string Message {
        get { return MessageProperty.GetValue(); }
        set { MessageProperty.SetValue(value); }
    }
    public Property<string> ClosedStatusTextProperty { get { return _privateClosedStatusTextProperty; } }

    public string ClosedStatusText {
        get { return ClosedStatusTextProperty.GetValue(); }
        set { ClosedStatusTextProperty.SetValue(value); }
    }
    public Property<string> OpenedStatusTextProperty { get { return _privateOpenedStatusTextProperty; } }

    public string OpenedStatusText {
        get { return OpenedStatusTextProperty.GetValue(); }
        set { OpenedStatusTextProperty.SetValue(value); }
    }
    public Property<bool> SwitchedProperty { get { return _privateSwitchedProperty; } }

    public bool Switched {
        get { return SwitchedProperty.GetValue(); }
        set { SwitchedProperty.SetValue(value); }
    }
    public Property<string> SaveButtonTextProperty { get { return _privateSaveButtonTextProperty; } }

    public string SaveButtonText {
        get { return SaveButtonTextProperty.GetValue(); }
        set { SaveButtonTextProperty.SetValue(value); }
    }
    public Property<string> CancelButtonTextProperty { get { return _privateCancelButtonTextProperty; } }

    public string CancelButtonText {
        get { return CancelButtonTextProperty.GetValue(); }
        set { CancelButtonTextProperty.SetValue(value); }
    }
    /// <summary>
    /// The parameter must be a boxed bool; the unboxing cast throws for any other type or for null.
    /// </summary>
    public void SwitchButtonClick(object param) {
        Switched = (bool) param;
    }

    public void SaveButtonClick() {
        // This compares only the start and end values. For example, opened, then toggled to closed
        // and back to opened, counts as no change, so the alert shows and nothing is sent.
        if (Switched == _oldValue) {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaventMadeAnyChanges, PanelManager.Back, Language.Common.Close);
            return;
        }
        // The panel closes right after the request is sent; no reply is awaited here.
        CoreBase.Server.Alliance.ChangeStatus(Switched ? AllianceStatusType.Opened : AllianceStatusType.Closed);
        PanelManager.Back();
    }

    public void CancelButtonClick() {
        PanelManager.Back();
    }

    protected override void CreateControls() {
        base.CreateControls();
        IsFlexibleWidth = IsFlexibleHeight = true;
        // Reads the status from CoreBase.Game.User.Alliance, so the user must be in an alliance
        // when this content is built.
        Switched = _oldValue = CoreBase.Game.User.Alliance.AllianceStatus == AllianceStatusType.Opened;
        ShortMessage = Language.Alliance_PlayerIn_EnlistmentToClan_Screen.DoYouWantToChangeEnlistmentRules;
        Message = Language.Alliance_PlayerIn_EnlistmentToClan_Screen.WithOpenEnlistmentPlayersWhoAppliedToJoinClanWillBeAcceptedAutomatically;
        ClosedStatusText = Language.Alliance_PlayerIn_EnlistmentToClan_Screen.ClosedEnlistment;
        OpenedStatusText = Language.Alliance_PlayerIn_EnlistmentToClan_Screen.OpenedEnlistment;
        SaveButtonText = Language.Common.Save;
        CancelButtonText = Language.Common.Cancel;
    }
}
