/*
 * One row of the detailed town statistics, always built from the same separator prefab. The
 * constructor stores a surface code, caption, value, building level and mark flag. CreateControls
 * copies them into the bound properties that match the surface. A marked row replaces the value
 * text with an unlock checkbox whose enabled state depends on the value. The size is a fixed width
 * of 740 and the height of the widget on the prefab's Border child.
 */
using UnityEngine;
using EZData;

public class DetailStatisticsBuildingSeparator : DynamicControl
{
	/// <summary>
	/// Surface codes: 0 shows caption and value, 1 shows the caption with an empty value, and 2
	/// fills building caption, level and gain; any other code sets no text.
	/// </summary>
	public const int ITEM = 0;
	public const int SEPARATOR = 1;
	public const int BUILDING = 2;

	/// <summary>
	/// Stored by the constructor and applied only in CreateControls, so they are fixed for the life
	/// of the row.
	/// </summary>
	private readonly int _surface;
	private readonly string _caption;
	private readonly string _value;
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
	/// ContentTransform is null until the instance exists, so this getter must only be read after
	/// creation or GetComponent fails.
	/// </summary>
	public override Point PreferableSize
	{
		get
		{
			var height = ContentTransform.GetComponent<UIWidget>().height;
			return new Point(740, height);
		}
	}

	/// <summary>
	/// Layout uses the child named Border rather than the root object.
	/// </summary>
	public override Transform ContentTransform
	{
		get
		{
			return Instance ? Instance.transform.Find("Border") : null;
		}
	}
	
	private bool _isMark;

	/// <summary>
	/// buildingLevel defaults to an empty string and isMark to false, so plain rows need only three
	/// arguments.
	/// </summary>
	public DetailStatisticsBuildingSeparator(int surface, string caption, string value, string buildingLevel = "", bool isMark = false) : base("BuildingsPanel/Castle/DetailTownStatisticsBuildingItemSeparator")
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
		// Unmarked rows keep the texts set above.
		if (!_isMark)
		{
			return;
		}
		// The value text is cleared even for the building surface, whose value went to
		// GainCaption.
		ItemValue = string.Empty;
		UnlockCheckBoxVisible = true;
		// The checkbox is disabled only when the value equals "+" followed by
		// Helper.FormatPercent("0"). Any other value, including a negative one, enables it.
		UnlockEnabled = _value != string.Format("+{0}", Helper.FormatPercent("0"));
	}
}
