/*
 * A hero energy alert: once its controls exist, SetupTexts fills the close caption and the hero's
 * current spell power, and subclasses add the two texts; the close button plays a sound and goes
 * back one panel.
 */
using EZData;

/// <summary>
/// The text of the hero energy alert, the hero's energy and the close button. Subclasses word it.
/// </summary>
public class HeroFillEnergyAlertContent : DynamicControl
{
	private readonly Property<string> _privateFirstTextProperty = new Property<string>();
	private readonly Property<string> _privateSecondTextProperty = new Property<string>();
	private readonly Property<string> _privateEnergyValueProperty = new Property<string>();
	private readonly Property<string> _privateNoCaptionProperty = new Property<string>();

	public HeroFillEnergyAlertContent()
		: base("Hero/HeroFillEnergyAlertContent")
	{
	}

	/// <summary>
	/// Shortcut to the game for subclasses that word the texts.
	/// </summary>
	protected Game Game
	{
		get { return CoreBase.Game; }
	}

	public Property<string> FirstTextProperty { get { return _privateFirstTextProperty; } }
	public string FirstText { get { return FirstTextProperty.GetValue(); } set { FirstTextProperty.SetValue(value); } }

	public Property<string> SecondTextProperty { get { return _privateSecondTextProperty; } }
	public string SecondText { get { return SecondTextProperty.GetValue(); } set { SecondTextProperty.SetValue(value); } }

	public Property<string> EnergyValueProperty { get { return _privateEnergyValueProperty; } }
	public string EnergyValue { get { return EnergyValueProperty.GetValue(); } set { EnergyValueProperty.SetValue(value); } }

	public Property<string> NoCaptionProperty { get { return _privateNoCaptionProperty; } }
	public string NoCaption { get { return NoCaptionProperty.GetValue(); } set { NoCaptionProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		SetupTexts();
	}

	/// <summary>
	/// Overrides should call this base version to keep the close caption and the energy value.
	/// </summary>
	protected virtual void SetupTexts()
	{
		NoCaption = Language.Common.Close;
		// The value is read once, when the controls are created, so it does not change while the
		// alert is open; the user must have a current city with a hero, or this throws.
		EnergyValue = Game.User.CurrentCity.Hero.SpellPower.ToString();
	}

	public void NoClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close");
		PanelManager.Back();
	}
}
