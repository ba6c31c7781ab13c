/*
 * A background block for one side of a report, loaded from the left or right template according to
 * the constructor flag, with bound Victory and ShowBack flags. ShowBack is set at construction.
 * The victory value is held in a field and written to the bound property only when CreateControls
 * runs, after base.CreateControls.
 */
using EZData;

public class UserDetailsBlock : DynamicControl
{
    private readonly bool _victory;

    #region Properties



    private readonly EZData.Property<bool> _privateVictoryProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateShowBackProperty = new EZData.Property<bool>();

    /// <summary>
    /// showBack defaults to true, so callers that omit it get ShowBack set to true.
    /// </summary>
    public UserDetailsBlock(bool victory, bool left, bool showBack=true) : base(left ? "Mail/Report/Block/UserDetailsBlockBackgroundLeft" : "Mail/Report/Block/UserDetailsBlockBackgroundRight")
    {
        _victory = victory;
        ShowBack = showBack;
    }

    public EZData.Property<bool> VictoryProperty
    {
        get
        {
            return _privateVictoryProperty;
        }
    }
    
    public bool Victory
    {
        get
        {
            return VictoryProperty.GetValue();
        }
        set
        {
            VictoryProperty.SetValue(value);
        }
    }
    
    public EZData.Property<bool> ShowBackProperty
    {
        get
        {
            return _privateShowBackProperty;
        }
    }
    
    public bool ShowBack
    {
        get
        {
            return ShowBackProperty.GetValue();
        }
        set
        {
            ShowBackProperty.SetValue(value);
        }
    }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();
        Victory = _victory;
    }
}
