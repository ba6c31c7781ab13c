/*
 * Clickable control loaded from the military detail button layout, exposing a bindable title and a
 * press-effect flag through EZData properties. Click plays the click sound and then raises
 * Clicked, while PressStart and PressEnd switch the effect flag on and off.
 */
using EZData;
using Braredex.Vikings.Server.API;

public class MilitaryDetailButton : DynamicControl
{

    public MilitaryDetailButton() : base("BuildingsPanel/Castle/StatisticItems/Military/MilitaryDetailButton")
    {
    }

    public event EmptyHandler Clicked;

    private readonly Property<string> _privateTitleLabelProperty = new Property<string>();
    public Property<string> TitleLabelProperty { get { return _privateTitleLabelProperty; } }
    public string TitleLabel { get { return TitleLabelProperty.GetValue(); } set { TitleLabelProperty.SetValue(value); } }

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    public Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }
    public bool ClickEffectEnable { get { return ClickEffectEnableProperty.GetValue(); } set { ClickEffectEnableProperty.SetValue(value); } }

    public void Click()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        // The sound plays even when nothing is subscribed; the null check only guards the event
        // call.
        if (Clicked != null)
            Clicked();
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }
}
