/*
 * One selectable tile in the assault start-time list. It holds the index of its timing option and
 * reports that index through OnClickEvent when clicked. SetIsActive rewrites the displayed name
 * with markup that depends on whether the tile is selected.
 */
using EZData;

internal class AssaultStartTimeItem : DynamicControl
{
    public delegate void OnClick(int timeIndex);

    public OnClick OnClickEvent;

    #region Properties

    public Property<bool> IsActiveProperty { get { return _privateIsActiveProperty; } }
    public bool IsActive { get { return IsActiveProperty.GetValue(); } set { IsActiveProperty.SetValue(value); } }
    private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();

    public Property<string> TimeNameProperty { get { return _privateTimeNameProperty; } }
    public string TimeName { get { return TimeNameProperty.GetValue(); } set { TimeNameProperty.SetValue(value); } }
    private readonly Property<string> _privateTimeNameProperty = new Property<string>();

    public Property<string> ColorProperty { get { return _privateColorProperty; } }
    public string Color { get { return ColorProperty.GetValue(); } set { ColorProperty.SetValue(value); } }
    private readonly Property<string> _privateColorProperty = new Property<string>();

    public int TimeIndex
    {
        get { return _timeIndex; }
    }
    #endregion

    #region Fields

    protected readonly int _timeIndex;
    #endregion

    #region Constructors

    /// <summary>
    /// IsActive is only stored here. The label text is built later in CreateControls, which calls
    /// SetIsActive with the stored value.
    /// </summary>
    public AssaultStartTimeItem(int timeIndex, bool isActive = false)
        : base("Assault/TimeSelectTile")
    {
        IsActive = isActive;
        _timeIndex = timeIndex;
    }

    #endregion

    #region Overrides of DynamicControl

    protected override void CreateControls()
    {
        base.CreateControls();

        SetIsActive(IsActive);
    }

    /// <summary>
    /// Click with no subscriber does nothing.
    /// </summary>
    public void ClickTile()
    {
        if (OnClickEvent != null)
        {
            OnClickEvent(_timeIndex);
        }
    }

    /// <summary>
    /// The label is the localized Timing entry at this tile's index, wrapped in one of two color
    /// tags for the active and inactive states.
    /// </summary>
    public virtual void SetIsActive(bool value)
    {
        IsActive = value;

        if (IsActive)
        {
            TimeName = "[8e0802]" + (string)Language.Locations_Dialog.Timing[_timeIndex] + "[8e0802]";
        }
        else
        {
            TimeName = "[553615]" + (string)Language.Locations_Dialog.Timing[_timeIndex] + "[553615]";
        }
    }

    #endregion
}
