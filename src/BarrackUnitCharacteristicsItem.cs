/*
 * Shows, for one unit type, the icon of a type it is weak against and of one it is strong against.
 * Visibility and icon names are set once, when the controls are built, from the constructor
 * values, and each side is hidden when its type is NONE. The base CreateIcon returns an empty
 * name, so icons appear only through a subclass override.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// One row of a unit's strengths: the icon of a unit type it is weak against and of one it is
/// strong against (NONE leaves the side empty). Subclasses pick the icons.
/// </summary>
public class BarrackUnitCharacteristicsItem : DynamicControl
{
	private readonly Property<string> _privateWeakIconProperty = new Property<string>();
	private readonly Property<bool> _privateWeakVisibleProperty = new Property<bool>();
	private readonly Property<string> _privateStrengthIconProperty = new Property<string>();
	private readonly Property<bool> _privateStrengthVisibleProperty = new Property<bool>();
	private readonly UnitType _currentId;
	private readonly UnitType _weakId;
	private readonly UnitType _strengthId;

	/// <summary>
	/// Both defaults are NONE, so a row built with only the current type shows neither icon.
	/// </summary>
	public BarrackUnitCharacteristicsItem(UnitType currentId, UnitType weakId = UnitType.NONE, UnitType strengthId = UnitType.NONE)
		: base("BuildingsPanel/Barracks/BarrackUnitCharacteristicsItem")
	{
		_currentId = currentId;
		_weakId = weakId;
		_strengthId = strengthId;
	}

	public Property<string> WeakIconProperty { get { return _privateWeakIconProperty; } }
	public string WeakIcon
	{
		get { return WeakIconProperty.GetValue(); }
		set { WeakIconProperty.SetValue(value); }
	}

	public Property<bool> WeakVisibleProperty { get { return _privateWeakVisibleProperty; } }
	public bool WeakVisible
	{
		get { return WeakVisibleProperty.GetValue(); }
		set { WeakVisibleProperty.SetValue(value); }
	}

	public Property<string> StrengthIconProperty { get { return _privateStrengthIconProperty; } }
	public string StrengthIcon
	{
		get { return StrengthIconProperty.GetValue(); }
		set { StrengthIconProperty.SetValue(value); }
	}

	public Property<bool> StrengthVisibleProperty { get { return _privateStrengthVisibleProperty; } }
	public bool StrengthVisible
	{
		get { return StrengthVisibleProperty.GetValue(); }
		set { StrengthVisibleProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		WeakVisible = _weakId != UnitType.NONE;
		// WeakVisible is set first because this line reads it back.
		WeakIcon = WeakVisible ? CreateIcon(_weakId) : string.Empty;
		StrengthVisible = _strengthId != UnitType.NONE;
		StrengthIcon = StrengthVisible ? CreateIcon(_strengthId) : string.Empty;
	}

	protected virtual string CreateIcon(UnitType unitType)
	{
		// The default for every type; overrides receive only weak or strong types other than NONE.
		return string.Empty;
	}
}
