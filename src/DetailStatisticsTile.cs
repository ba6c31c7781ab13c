/*
 * Abstract base for rows of the detailed town statistics. The constructor picks one of three
 * prefabs from the surface code. CreateControls copies the stored caption, value and building
 * level into the bound properties for that surface. A marked row swaps the value text for an
 * unlock checkbox. The row is 740 wide and as tall as the widget on its content transform.
 */
using UnityEngine;
using EZData;

public abstract class DetailStatisticsTile : DynamicControl
{
	/// <summary>
	/// Surface codes: 0 picks the item prefab and fills caption and value, 1 picks the separator
	/// prefab and clears the value, and 2 picks the building prefab and fills building caption,
	/// level and gain.
	/// </summary>
	public const int ITEM = 0;
	public const int SEPARATOR = 1;
	public const int BUILDING = 2;

	private readonly int _surface;
	private readonly string _caption;
	/// <summary>
	/// Protected so subclasses can change it. CreateControls reads it both for the displayed text
	/// and for the checkbox state, so a change before creation affects both.
	/// </summary>
	protected string _value;
	private readonly string _buildingLevel;


	private readonly Property<string> _privateItemCaptionProperty = new Property<string>();
	public Property<string> ItemCaptionProperty
	{
		get
		{
			return _privateItemCaptionProperty;
		}
	}
	public string ItemCaption
	{
		get
		{
			return ItemCaptionProperty.GetValue();
		}
		set
		{
			ItemCaptionProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateItemValueProperty = new Property<string>();
	public Property<string> ItemValueProperty
	{
		get
		{
			return _privateItemValueProperty;
		}
	}
	public string ItemValue
	{
		get
		{
			return ItemValueProperty.GetValue();
		}
		set
		{
			ItemValueProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateBuildingCaptionProperty = new Property<string>();
	public Property<string> BuildingCaptionProperty
	{
		get
		{
			return _privateBuildingCaptionProperty;
		}
	}
	public string BuildingCaption
	{
		get
		{
			return BuildingCaptionProperty.GetValue();
		}
		set
		{
			BuildingCaptionProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateGainCaptionProperty = new Property<string>();
	public Property<string> GainCaptionProperty
	{
		get
		{
			return _privateGainCaptionProperty;
		}
	}
	public string GainCaption
	{
		get
		{
			return GainCaptionProperty.GetValue();
		}
		set
		{
			GainCaptionProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateLevelCaptionProperty = new Property<string>();
	public Property<string> LevelCaptionProperty
	{
		get
		{
			return _privateLevelCaptionProperty;
		}
	}
	public string LevelCaption
	{
		get
		{
			return LevelCaptionProperty.GetValue();
		}
		set
		{
			LevelCaptionProperty.SetValue(value);
		}
	}
	protected Scroll _scroll;
	private readonly Property<bool> _privateUnlockCheckBoxVisibleProperty = new Property<bool>();
	public Property<bool> UnlockCheckBoxVisibleProperty
	{
		get
		{
			return _privateUnlockCheckBoxVisibleProperty;
		}
	}
	public bool UnlockCheckBoxVisible
	{
		get
		{
			return UnlockCheckBoxVisibleProperty.GetValue();
		}
		set
		{
			UnlockCheckBoxVisibleProperty.SetValue(value);
		}
	}

	private readonly Property<bool> _privateUnlockEnabledProperty = new Property<bool>();
	public Property<bool> UnlockEnabledProperty
	{
		get
		{
			return _privateUnlockEnabledProperty;
		}
	}
	public bool UnlockEnabled
	{
		get
		{
			return UnlockEnabledProperty.GetValue();
		}
		set
		{
			UnlockEnabledProperty.SetValue(value);
		}
	}

	/// <summary>
	/// The height comes from the UIWidget on the content transform, so it follows the loaded
	/// prefab; the width is fixed at 740.
	/// </summary>
	public override Point PreferableSize
	{
		get
		{
			var height = ContentTransform.GetComponent<UIWidget>().height;
			return new Point(740, height);
		}
	}
	private bool _isMark;

	/// <summary>
	/// Any code other than 0 or 1 loads the building prefab. For example, 5 loads it, but the
	/// switch in CreateControls then sets no text. The isRed argument is accepted but not stored.
	/// </summary>
	public DetailStatisticsTile(int surface, string caption, string value, string buildingLevel = "", bool isMark = false, bool isRed = false) : base(surface == 0 ? "BuildingsPanel/Castle/DetailTownStatisticsItem" : surface == 1 ? "BuildingsPanel/Castle/DetailTownStatisticsItemSepatator" : "BuildingsPanel/Castle/DetailTownStatisticsBuildingItem")
	{
		_surface = surface;
		_caption = caption;
		_value = value;
		_buildingLevel = buildingLevel;
		_isMark = isMark;
	}

	protected override void CreateControls()
	{
		switch (_surface)
		{
			case ITEM:
				ItemCaption = _caption;
				ItemValue = _value;
				break;
			case SEPARATOR:
				ItemCaption = _caption;
				ItemValue = string.Empty;
				break;
			case BUILDING:
				BuildingCaption = _caption;
				LevelCaption = _buildingLevel;
				GainCaption = _value;
				break;
		}
		// Only marked rows go on to replace the value with the checkbox.
		if (!_isMark)
		{
			return;
		}
		// The value text is cleared even for the building surface.
		ItemValue = string.Empty;
		UnlockCheckBoxVisible = true;
		// The checkbox is disabled only when the value equals "+" followed by
		// Helper.FormatPercent("0"). Any other string enables it.
		UnlockEnabled = _value != string.Format("+{0}", Helper.FormatPercent("0"));
	}
}
