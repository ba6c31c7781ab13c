/*
 * Shows a report background prefab with two bindable flags; the constructor picks the left or
 * right variant. ShowBack is written at once, while the victory flag waits in a readonly field
 * until CreateControls.
 */
using EZData;

public class ReinforcesDetailsBlock : DynamicControl
{
    public ReinforcesDetailsBlock(bool victory, bool left, bool showBack = true) : base(left ? "Mail/Report/Block/ReinforcesDetailsBlockBackgroundLeft" : "Mail/Report/Block/ReinforcesDetailsBlockBackgroundRight")
    {
        this._victory = victory;
        this.ShowBack = showBack;
    }

    public EZData.Property<bool> VictoryProperty
    {
        get
        {
            return this._privateVictoryProperty;
        }
    }

    public bool Victory
    {
        get
        {
            return this.VictoryProperty.GetValue();
        }
        set
        {
            this.VictoryProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> ShowBackProperty
    {
        get
        {
            return this._privateShowBackProperty;
        }
    }

    public bool ShowBack
    {
        get
        {
            return this.ShowBackProperty.GetValue();
        }
        set
        {
            this.ShowBackProperty.SetValue(value);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Victory is written only after the base has built the controls; the readonly field holds
        // the constructor value until then.
        this.Victory = this._victory;
    }

    /// <summary>
    /// Constructor value for Victory, kept so CreateControls can apply it.
    /// </summary>
    private readonly bool _victory;

    private readonly EZData.Property<bool> _privateVictoryProperty = new EZData.Property<bool>();

    private readonly EZData.Property<bool> _privateShowBackProperty = new EZData.Property<bool>();
}
