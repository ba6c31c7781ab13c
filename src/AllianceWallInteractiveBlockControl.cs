/*
 * Bottom action bar for an alliance wall: it holds bound button texts, the number of checked
 * messages and a BlockState, and turns button clicks into events that its owner handles.
 * BlockState is 1 after creation, cancel and reset, and 2 after UpdateState, which the owner calls
 * when checks change. RemoveButtonIsEnable follows CheckedCount > 0. Removal asks for confirmation
 * and raises Remove only after the user agrees. CanWriteMessage is decided once in CreateControls
 * from the user's alliance and kingdom.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;

public class AllianceWallInteractiveBlockControl : DynamicControl
{
    #region Fields
    private readonly AllianceData _allianceData;
    #endregion

    public AllianceWallInteractiveBlockControl(AllianceData allianceData) : base("AlliancePanel/AllianceWallInteractiveBlockControl")
    {
        _allianceData = allianceData;
    }
    
    #region Events

    /// <summary>
    /// These events carry no arguments; subscribers read whatever state they need themselves, such
    /// as which rows are checked.
    /// </summary>
    public event EmptyHandler WriteMessage;
    public event EmptyHandler Remove;
    public event EmptyHandler Uncheck;
    public event EmptyHandler CheckAll;
    #endregion

    #region Properties
    private readonly Property<int> _privateBlockStateProperty = new Property<int>();
    #endregion

    #region Properties
    private readonly Property<string> _privateWriteMessageButtonTitleProperty = new Property<string>();
    #endregion

    #region Properties
    /// <summary>
    /// The owner adds to and subtracts from this as rows are checked; this control only reads it
    /// and sets it back to zero.
    /// </summary>
    private readonly Property<int> _privateCheckedCountProperty = new Property<int>();
    #endregion

    #region Properties
    private readonly Property<bool> _privateIsAllCheckedProperty = new Property<bool>();
    #endregion

    #region Properties
    private readonly Property<string> _privateRemoveButtonTextProperty = new Property<string>();
    #endregion

    #region Properties
    private readonly Property<string> _privateCancelButtonTextProperty = new Property<string>();
    #endregion

    #region Properties
    private readonly Property<bool> _privateRemoveButtonIsEnableProperty = new Property<bool>();
    #endregion

    #region Properties
    private readonly Property<bool> _privateCanWriteMessageProperty = new Property<bool>();
    #endregion

    #region Properties

    public Property<int> BlockStateProperty { get { return this._privateBlockStateProperty; } }

    public int BlockState { get { return this.BlockStateProperty.GetValue(); } set { this.BlockStateProperty.SetValue(value); } }

    public Property<string> WriteMessageButtonTitleProperty { get { return this._privateWriteMessageButtonTitleProperty; } }

    public string WriteMessageButtonTitle { get { return this.WriteMessageButtonTitleProperty.GetValue(); } set { this.WriteMessageButtonTitleProperty.SetValue(value); } }

    public Property<int> CheckedCountProperty { get { return this._privateCheckedCountProperty; } }

    public int CheckedCount { get { return this.CheckedCountProperty.GetValue(); } set { this.CheckedCountProperty.SetValue(value); } }

    public Property<bool> IsAllCheckedProperty { get { return this._privateIsAllCheckedProperty; } }

    public bool IsAllChecked { get { return this.IsAllCheckedProperty.GetValue(); } set { this.IsAllCheckedProperty.SetValue(value); } }

    public Property<string> RemoveButtonTextProperty { get { return this._privateRemoveButtonTextProperty; } }

    public string RemoveButtonText { get { return this.RemoveButtonTextProperty.GetValue(); } set { this.RemoveButtonTextProperty.SetValue(value); } }

    public Property<string> CancelButtonTextProperty { get { return this._privateCancelButtonTextProperty; } }

    public string CancelButtonText { get { return this.CancelButtonTextProperty.GetValue(); } set { this.CancelButtonTextProperty.SetValue(value); } }

    public Property<bool> RemoveButtonIsEnableProperty { get { return this._privateRemoveButtonIsEnableProperty; } }

    public bool RemoveButtonIsEnable { get { return this.RemoveButtonIsEnableProperty.GetValue(); } set { this.RemoveButtonIsEnableProperty.SetValue(value); } }

    public Property<bool> CanWriteMessageProperty { get { return this._privateCanWriteMessageProperty; } }

    public bool CanWriteMessage { get { return this.CanWriteMessageProperty.GetValue(); } set { this.CanWriteMessageProperty.SetValue(value); } }
    #endregion

    #region Methods
    public void CheckAllClick()
    {
        // This only forwards the click; the subscriber decides whether to check or uncheck and
        // sets IsAllChecked.
        if (CheckAll != null) CheckAll();
    }

    public void CancelButtonClick()
    {
        // Subscribers uncheck the rows first, and then the block returns to state 1.
        if (Uncheck != null) Uncheck();

        BlockState = 1;
    }

    public void WriteMessageButtonClick()
    {
        if (WriteMessage != null) WriteMessage();
    }

    public void RemoveButtonClick()
    {
        // With nothing checked, no confirmation dialog is opened.
        if (CheckedCount == 0)
        {
            return;
        }

        PanelManager.OpenAlertDialog(
            Language.Message.Attention,
            Language.Message.YouSureYouWantToDeleteSelectedMessages,
            () =>
            {
                // The dialog is closed and the selection reset before Remove is raised.
                // ResetSelection clears only this control's count and state, not the rows' checked
                // flags, so a Remove subscriber can still find the checked rows.
                PanelManager.Back();
                ResetSelection();
                if (Remove != null) Remove();
            },
            Language.Common.Yes,
            PanelManager.Back,
            Language.Common.Noo,
            false);
    }

    public void UpdateState()
    {
        // For example, CheckedCount 3 enables the remove button and 0 disables it; in both cases
        // the state becomes 2.
        RemoveButtonIsEnable = CheckedCount > 0;
        BlockState = 2;
    }

    public void ResetSelection()
    {
        CheckedCount = 0;
        // This is always false here, because the count was set to 0 just above.
        RemoveButtonIsEnable = CheckedCount > 0;
        BlockState = 1;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        WriteMessageButtonTitle = Language.Common.WriteMessage;
        RemoveButtonText = Language.Common.Delete;
        CancelButtonText = Language.Common.Cancel;
        CanWriteMessage = true;

        // With a phantom city, writing is allowed only if the user belongs to an alliance with a
        // non-zero Id equal to this wall's alliance. Without one, it is allowed when the alliance
        // leader's kingdom matches the kingdom of the user's current city.
        if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
        {
            if (CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id != 0)
            {
                CanWriteMessage = CoreBase.Game.User.Alliance.Id == _allianceData.Id;
            }
            else
            {
                CanWriteMessage = false;
            }
        }
        else
        {
            // This replaces the default of true set above.
            CanWriteMessage = _allianceData.Leader.Location.KingdomId == CoreBase.Game.User.CurrentCity.KingdomId;
        }

        // Start in state 1, the same state that ResetSelection and the cancel button restore.
        BlockState = 1;
    }
    #endregion
}
