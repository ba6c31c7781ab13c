/*
 * A hero experience alert: once its controls exist, SetupTexts fills the captions, and the close
 * button plays a sound and goes back one panel.
 */
using EZData;

/// <summary>The text of the hero experience alert and its close button. Subclasses word it.</summary>
public class HeroAddExpAlertContent : DynamicControl
{
	private readonly Property<string> _privateFirstTextProperty = new Property<string>();
	private readonly Property<string> _privateNoCaptionProperty = new Property<string>();

	public HeroAddExpAlertContent()
		: base("Hero/HeroAddExpAlertContent")
	{
	}

	public Property<string> FirstTextProperty { get { return _privateFirstTextProperty; } }
	public string FirstText { get { return FirstTextProperty.GetValue(); } set { FirstTextProperty.SetValue(value); } }

	public Property<string> NoCaptionProperty { get { return _privateNoCaptionProperty; } }
	public string NoCaption { get { return NoCaptionProperty.GetValue(); } set { NoCaptionProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// The texts are set only after the base has built the controls.
		SetupTexts();
	}

	/// <summary>
	/// The base sets only the close caption, so an override must call it or set NoCaption itself;
	/// FirstText is left to overrides.
	/// </summary>
	protected virtual void SetupTexts()
	{
		NoCaption = Language.Common.Close;
	}

	public void NoClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close");
		PanelManager.Back();
	}
}
