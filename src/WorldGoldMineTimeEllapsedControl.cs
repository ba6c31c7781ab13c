/*
 * Shows a countdown until the gold mine at a given location disappears. CreateControls plays the
 * location sound and fills the caption and text. It turns the timer on only when the location
 * still has time left. FrameUpdate then rewrites TimeValue each frame from the remaining seconds,
 * and turns the timer off once that reaches zero, which stops further updates. If the time is
 * already zero or less at creation, TimeValue is never set.
 */
using Data;
using EZData;
public class WorldGoldMineTimeEllapsedControl : DynamicControl
{
    /// <summary>
    /// Location whose GoldMineKbLeftTime drives both the initial timer state and the value shown on
    /// every frame.
    /// </summary>
    private readonly LocationData _location;
    public WorldGoldMineTimeEllapsedControl(LocationData location)
        : base("World/KingdomsBattle/WorldGoldMineTimeEllapsedControl")
    {
        _location = location;
    }
    /// <summary>
    /// Each value is held in an EZData Property exposed for binding; the plain property beside it
    /// reads and writes through that Property.
    /// </summary>
    public Property<string> TextProperty
    {
        get { return this._privateTextProperty; }
    }
    private readonly Property<string> _privateTextProperty = new Property<string>();
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }
    public Property<string> TimeValueProperty
    {
        get { return this._privateTimeValueProperty; }
    }
    private readonly Property<string> _privateTimeValueProperty = new Property<string>();
    public string TimeValue
    {
        get { return TimeValueProperty.GetValue(); }
        set { TimeValueProperty.SetValue(value); }
    }
    public Property<string> CaptionProperty
    {
        get { return this._privateCaptionProperty; }
    }
    private readonly Property<string> _privateCaptionProperty = new Property<string>();
    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }
    public Property<bool> TimerEnabledProperty
    {
        get { return this._privateTimerEnabledProperty; }
    }
    private readonly Property<bool> _privateTimerEnabledProperty = new Property<bool>();
    public bool TimerEnabled
    {
        get { return TimerEnabledProperty.GetValue(); }
        set { TimerEnabledProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        SoundManager.Instance.PlaySoundByName("gold_of_god_location", string.Empty);
        // A value of 0 here, for example an expired mine, leaves TimerEnabled false, so
        // FrameUpdate returns at once.
        TimerEnabled = _location.GoldMineKbLeftTime > 0;
        Text = Language.Locations_Dialog.GoldOfTheGodsTimer_Text;
        Caption = Language.Locations_Dialog.GoldMineDisappear;
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        if (_location == null || !TimerEnabled)
        {
            return;
        }

        // The time is formatted before the zero check, so the last value shown is the one for 0 or
        // less.
        TimeValue = Helper.SecondsToString(_location.GoldMineKbLeftTime, " ");
        if (_location.GoldMineKbLeftTime <= 0)
        {
            TimerEnabled = false;
        }
    }
}
