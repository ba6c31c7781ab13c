/*
 * Shows the current city's skin. The name is looked up once at creation, while the time left is
 * recomputed every frame from the skin's RemainingTime.
 */
using EZData;

/// <summary>The town look that is on: its name and how long it lasts.</summary>
public class CurrentCitySkinDescriptionControl : DynamicControl
{
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateTimeLeftProperty = new Property<string>();

	public CurrentCitySkinDescriptionControl()
		: base("Boosts/CurrentCitySkinDescriptionControl")
	{
	}

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> TimeLeftProperty { get { return _privateTimeLeftProperty; } }
	public string TimeLeft { get { return TimeLeftProperty.GetValue(); } set { TimeLeftProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		var skin = CoreBase.Game.User.CurrentCity.BoostSkin;
		// With no skin, or no skin details, the name stays empty.
		Name = skin != null && skin.Skin != null ? (string)Language.Boosts.ActiveBoostsCitySkins[skin.Skin.Id] : string.Empty;
		// Called directly so the time is filled in before the first frame update.
		FrameUpdate();
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		var skin = CoreBase.Game.User.CurrentCity.BoostSkin;
		// Without a skin, the time left is empty.
		TimeLeft = skin != null ? Helper.SecondsToString((float)skin.RemainingTime, " ") : string.Empty;
	}
}
