/*
 * Drives a blacklist panel's bottom bar with cancel, unblock and check-all buttons. The owner sets
 * TotalCount and CurrentSelectedCount, whose setters derive the bound flags, and listens to
 * OnCancel, OnUnblock and OnChange. None of the events carry data, so the owner reads the counts
 * itself. ActionButtonText is virtual, so a subclass can relabel the action button.
 */
using EZData;
using static Language;

public class BlackListBottomControl : DynamicControl
{
    public event EmptyHandler OnChange;
    public event EmptyHandler OnUnblock;
    public event EmptyHandler OnCancel;

    private readonly Property<string> _privateCancelBtnLabelProperty = new Property<string>();
    public Property<string> CancelBtnLabelProperty
    {
        get { return _privateCancelBtnLabelProperty; }
    }
    public string CancelBtnLabel
    {
        get { return CancelBtnLabelProperty.GetValue(); }
        set { CancelBtnLabelProperty.SetValue(value); }
    }

    private readonly Property<string> _privateUnblockBtnLabelProperty = new Property<string>();
    public Property<string> UnblockBtnLabelProperty
    {
        get { return _privateUnblockBtnLabelProperty; }
    }
    public string UnblockBtnLabel
    {
        get { return UnblockBtnLabelProperty.GetValue(); }
        set { UnblockBtnLabelProperty.SetValue(value); }
    }

    private readonly Property<string> _privateUnblockBtnLabelBackProperty = new Property<string>();
    public Property<string> UnblockBtnLabelBackProperty
    {
        get { return _privateUnblockBtnLabelBackProperty; }
    }
    public string UnblockBtnLabelBack
    {
        get { return UnblockBtnLabelBackProperty.GetValue(); }
        set { UnblockBtnLabelBackProperty.SetValue(value); }
    }

    private readonly Property<int> _privateCheckedCountProperty = new Property<int>();
    public Property<int> CheckedCountProperty
    {
        get { return _privateCheckedCountProperty; }
    }
    public int CheckedCount
    {
        get { return CheckedCountProperty.GetValue(); }
        set { CheckedCountProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIsAllCheckedProperty = new Property<bool>();
    public Property<bool> IsAllCheckedProperty
    {
        get { return _privateIsAllCheckedProperty; }
    }
    public bool IsAllChecked
    {
        get { return IsAllCheckedProperty.GetValue(); }
        set { IsAllCheckedProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIsCheckAllEnabledProperty = new Property<bool>();
    public Property<bool> IsCheckAllEnabledProperty
    {
        get { return _privateIsCheckAllEnabledProperty; }
    }
    public bool IsCheckAllEnabled
    {
        get { return IsCheckAllEnabledProperty.GetValue(); }
        set { IsCheckAllEnabledProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIsAnyCheckedProperty = new Property<bool>();
    public Property<bool> IsAnyCheckedProperty
    {
        get { return _privateIsAnyCheckedProperty; }
    }
    public bool IsAnyChecked
    {
        get { return IsAnyCheckedProperty.GetValue(); }
        set { IsAnyCheckedProperty.SetValue(value); }
    }
    
    private readonly Property<bool> _privateUnblockVisibleProperty = new Property<bool>();
    public Property<bool> UnblockVisibleProperty
    {
        get { return _privateUnblockVisibleProperty; }
    }
    public bool UnblockVisible
    {
        get { return UnblockVisibleProperty.GetValue(); }
        set { UnblockVisibleProperty.SetValue(value); }
    }

    public BlackListBottomControl() : base("BlackListPannel/BlackListControlBlock")
    {}

    protected override void CreateControls()
    {
        base.CreateControls();

        CancelBtnLabel = Common.Cancel;
        UnblockBtnLabel = UnblockBtnLabelBack = ActionButtonText;
        // CurrentSelectedCount is still 0 here, so the bound count starts at zero.
        CheckedCount = CurrentSelectedCount;
    }

    public void CancelClick()
    {
        if (OnCancel != null)
        {
            OnCancel();
        }
    }

    public void UnblockClick()
    {
        // With no rows or no selection, the click does nothing and no event is raised.
        if (TotalCount == 0 || CurrentSelectedCount == 0)
        {
            return;
        }

        if (OnUnblock != null)
        {
            OnUnblock();
        }
    }

    public void CheckAllClick()
    {
        if (TotalCount == 0)
        {
            return;
        }

        // Toggles between none and all: partial selection goes to all. Example: with a total of 5,
        // a count of 2 becomes 5, and 5 becomes 0.
        CurrentSelectedCount = CurrentSelectedCount == TotalCount ? 0 : TotalCount;

        if (OnChange != null)
        {
            OnChange();
        }
    }

    private int _totalCount = 0;
    /// <summary>
    /// Only the check-all enablement follows this setter; IsAllChecked and IsAnyChecked are
    /// recomputed only through CurrentSelectedCount, so set TotalCount first. Example: selecting 3
    /// while the total is 0, then setting the total to 3, leaves IsAllChecked false.
    /// </summary>
    public int TotalCount
    {
        get { return _totalCount; }
        set
        {
            _totalCount = value;
            IsCheckAllEnabled = _totalCount > 0;
        }
    }

    private int _currentSelectedCount = 0;
    public int CurrentSelectedCount
    {
        get
        {
            return _currentSelectedCount;
        }
        set
        {
            _currentSelectedCount = value;
            CheckedCount = _currentSelectedCount;
            // Yields three states: all checked, partly checked (IsAnyChecked), or none. A total of
            // 0 never counts as all checked.
            IsAllChecked = _currentSelectedCount == TotalCount && TotalCount != 0;
            IsAnyChecked = !IsAllChecked && _currentSelectedCount > 0;
            // Stays true when all rows are selected, unlike IsAnyChecked.
            UnblockVisible = _currentSelectedCount > 0;
        }
    }

    protected virtual string ActionButtonText
    {
        get
        {
            return Common.Deblock;
        }
    }
}
