/*
 * Fills a kingdom card from the KingdomData entry in the panel data when the controls are created,
 * and on GoToClick closes every panel and moves the kingdom view to the king's town or to the
 * kingdom's point. Every field is a bound property, so the view shows values that are already
 * formatted as text.
 */
using Data;
using EZData;

/// <summary>
/// What is known of a kingdom (Data "KingdomData"): its number and name, its king and the king's
/// clan, its founding date and how many towns it holds.
/// </summary>
public class KingdomInfoControl : DynamicControl
{
	private readonly Property<string> _privateNumberProperty = new Property<string>();
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateKingProperty = new Property<string>();
	private readonly Property<string> _privateKingClanProperty = new Property<string>();
	private readonly Property<string> _privateFoundedProperty = new Property<string>();
	private readonly Property<string> _privateCitiesProperty = new Property<string>();
	private readonly Property<bool> _privateIsMyKingdomProperty = new Property<bool>();

	public KingdomInfoControl()
		: base("Kingdoms/KingdomInfoControl")
	{
	}

	public Property<string> NumberProperty { get { return _privateNumberProperty; } }
	public string Number { get { return NumberProperty.GetValue(); } set { NumberProperty.SetValue(value); } }

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> KingProperty { get { return _privateKingProperty; } }
	public string King { get { return KingProperty.GetValue(); } set { KingProperty.SetValue(value); } }

	public Property<string> KingClanProperty { get { return _privateKingClanProperty; } }
	public string KingClan { get { return KingClanProperty.GetValue(); } set { KingClanProperty.SetValue(value); } }

	public Property<string> FoundedProperty { get { return _privateFoundedProperty; } }
	public string Founded { get { return FoundedProperty.GetValue(); } set { FoundedProperty.SetValue(value); } }

	public Property<string> CitiesProperty { get { return _privateCitiesProperty; } }
	public string Cities { get { return CitiesProperty.GetValue(); } set { CitiesProperty.SetValue(value); } }

	public Property<bool> IsMyKingdomProperty { get { return _privateIsMyKingdomProperty; } }
	public bool IsMyKingdom { get { return IsMyKingdomProperty.GetValue(); } set { IsMyKingdomProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// With no KingdomData entry, every field keeps its default and the card stays blank.
		var kingdom = Data.Get<KingdomData>("KingdomData");
		if (kingdom == null)
		{
			return;
		}
		Number = kingdom.KingdomId.ToString();
		Name = kingdom.Name;
		var king = kingdom.King;
		// A kingdom with no king shows an empty king name and an empty clan.
		King = king != null ? DataHelper.GetUserName(king) : string.Empty;
		// A king without a clan also gives an empty clan, so KingClan is never null.
		KingClan = king != null && king.Alliance != null ? king.Alliance.Name : string.Empty;
		// ToShortDateString formats the date in the current culture's short pattern.
		Founded = kingdom.Registered.ToShortDateString();
		Cities = kingdom.LocationsCount.ToString();
		// True only when the player's current city is in this kingdom.
		IsMyKingdom = CoreBase.Game.User.CurrentCity.KingdomId == kingdom.KingdomId;
	}

	/// <summary>Closes the panels and shows the kingdom's place on the map.</summary>
	public void GoToClick()
	{
		// The entry is read again on the click rather than cached; if it is missing, the click
		// does nothing and plays no sound.
		var kingdom = Data.Get<KingdomData>("KingdomData");
		if (kingdom == null)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.CloseAll();
		// kingdom.Point is the kingdom's cell on the kingdoms map: go to its king's town, or that
		// place, in the kingdom itself.
		var at = kingdom.King != null && kingdom.King.Location != null ? kingdom.King.Location.Point : kingdom.Point;
		// The point carries the kingdom id as its third value, so the view opens the right
		// kingdom.
		KingdomView_v2.ShowLocation(new Point(at.X, at.Y, kingdom.KingdomId));
	}
}
