/*
 * A heading row in the competition list with a caption and an active flag. The constructor picks
 * one of two caption colors from the flag. The caption text is applied in CreateControls.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionListSeparator : DynamicControl
{
    private readonly string _caption;
    public CompetitionListSeparator(string caption, bool active = false)
        : base("Competitions/CompetitionListSeparator")
    {
        // Stored now and pushed into CaptionProperty only in CreateControls.
        _caption = caption;
        IsActive = active;
        // The color is chosen once here, so changing IsActive later does not update CaptionColor.
        CaptionColor = IsActive ? "#BB8063" : "#909bb0";
    }

    private readonly Property<string> _privateCaptionProperty = new Property<string>();

    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    private readonly Property<string> _privateCaptionColorProperty = new Property<string>();

    public Property<string> CaptionColorProperty
    {
        get { return _privateCaptionColorProperty; }
    }

    public string CaptionColor
    {
        get { return CaptionColorProperty.GetValue(); }
        set { CaptionColorProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();

    public Property<bool> IsActiveProperty
    {
        get { return _privateIsActiveProperty; }
    }

    public bool IsActive
    {
        get { return IsActiveProperty.GetValue(); }
        set { IsActiveProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Applies the caption saved by the constructor.
        Caption = _caption;
    }
}
