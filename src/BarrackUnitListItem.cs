/*
 * Shows one unit kind for the city in Data.CityId: its name and icon, picked by the player's
 * fraction, and the count owned. UpdateCount can be called again to refresh the number without
 * rebuilding the row. Click opens the unit's details for the same city unless a panel is still
 * opening.
 */
using EZData;
using UnityEngine;

/// <summary>
/// One kind of unit on the barracks' forces tab: icon, name and how many the city has. A tap
/// opens the unit's details.
/// </summary>
public class BarrackUnitListItem : DynamicControl
{
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateCountProperty = new Property<string>();
	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
	private readonly Property<GameObject> _privateTutorialRectGameObjectProperty = new Property<GameObject>();

	public BarrackUnitListItem(DictionaryInfo.Unit unit)
		: base("BuildingsPanel/Barracks/BarrackUnitListItem")
	{
		// Set once; the row never switches to another unit.
		Unit = unit;
	}

	public DictionaryInfo.Unit Unit { get; private set; }

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name
	{
		get { return NameProperty.GetValue(); }
		set { NameProperty.SetValue(value); }
	}

	public Property<string> CountProperty { get { return _privateCountProperty; } }
	public string Count
	{
		get { return CountProperty.GetValue(); }
		set { CountProperty.SetValue(value); }
	}

	public Property<Texture2D> IconProperty { get { return _privateIconProperty; } }
	public Texture2D Icon
	{
		get { return IconProperty.GetValue(); }
		set { IconProperty.SetValue(value); }
	}

	public Property<GameObject> TutorialRectGameObjectProperty { get { return _privateTutorialRectGameObjectProperty; } }
	public GameObject TutorialRectGameObject
	{
		get { return TutorialRectGameObjectProperty.GetValue(); }
		set { TutorialRectGameObjectProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var fraction = CoreBase.Game.User.Fraction;
		// The name and icon depend on the fraction read when the controls are built.
		Name = Unit.GetUnitName(fraction);
		SetImage(IconProperty, Unit.GetUnitIcon(fraction));
		UpdateCount();
	}

	public void UpdateCount()
	{
		// Reads Data.CityId on each call, so Data must be set before the controls are built.
		var units = DataHelper.GetUnitById(Unit.Id, Data.CityId);
		// When no unit entry is found, the count shows 0.
		Count = Helper.FormatNumberWithSeparator(units != null ? units.Count : 0, ",", false);
	}

	public void Click()
	{
		// Taps during a panel opening are ignored.
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.OpenUnitDetails(Data.CityId, Unit.Id, true, false, true);
	}
}
