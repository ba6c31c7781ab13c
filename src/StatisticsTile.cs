/*
 * Clickable tile in the town statistics list. It stores a category and an item type at
 * construction. CreateControls turns the item type into a title and an icon sprite name.
 * Subclasses fill Count. Press start and end toggle a click highlight. Click plays a sound and
 * raises Clicked with both types, so a listener can open the matching detail view.
 */
using EZData;
using UnityEngine;

public class StatisticsTile : DynamicControl
{
	/// <summary>
	/// Holds a sprite name, not a texture; GetIcon supplies it.
	/// </summary>
	private readonly Property<string> _privateImageProperty = new Property<string>();
	public Property<string> ImageProperty
	{
		get
		{
			return _privateImageProperty;
		}
	}
	public string Image
	{
		get
		{
			return ImageProperty.GetValue();
		}
		set
		{
			ImageProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateTitleLabelProperty = new Property<string>();
	public Property<string> TitleLabelProperty
	{
		get
		{
			return _privateTitleLabelProperty;
		}
	}
	public string TitleLabel
	{
		get
		{
			return TitleLabelProperty.GetValue();
		}
		set
		{
			TitleLabelProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateCountProperty = new Property<string>();
	public Property<string> CountProperty
	{
		get
		{
			return _privateCountProperty;
		}
	}
	public string Count
	{
		get
		{
			return CountProperty.GetValue();
		}
		set
		{
			CountProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateCountColorProperty = new Property<string>();
	public Property<string> CountColorProperty
	{
		get
		{
			return _privateCountColorProperty;
		}
	}
	public string CountColor
	{
		get
		{
			return CountColorProperty.GetValue();
		}
		set
		{
			CountColorProperty.SetValue(value);
		}
	}
	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
	public Property<bool> ClickEffectEnableProperty
	{
		get
		{
			return _privateClickEffectEnableProperty;
		}
	}
	public bool ClickEffectEnable
	{
		get
		{
			return ClickEffectEnableProperty.GetValue();
		}
		set
		{
			ClickEffectEnableProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Set only in the constructor; Click passes them to listeners in this order.
	/// </summary>
	public StatisticCategoryType Type { get; private set; }
	public StatisticsItemType ItemType { get; private set; }

	public event Parameter2Handler<StatisticCategoryType, StatisticsItemType> Clicked;

	public StatisticsTile(StatisticCategoryType type, StatisticsItemType itemType) : base("BuildingsPanel/Castle/TownStatisticsItem")
	{
		ItemType = itemType;
		Type = type;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		TitleLabel = GetTitleText();
		Image = GetIcon();
	}

	/// <summary>
	/// The click sound plays even when nothing has subscribed to Clicked.
	/// </summary>
	public void Click()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		if (Clicked != null)
		{
			Clicked(Type, ItemType);
		}
	}

	/// <summary>
	/// PressStart and PressEnd are meant to be called as a pair, turning the highlight on and then
	/// off.
	/// </summary>
	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	/// <summary>
	/// Item types not listed get an empty sprite name.
	/// </summary>
	private string GetIcon()
	{
		switch (ItemType)
		{
			case StatisticsItemType.Food:
				return "icon_17_food_production";
			case StatisticsItemType.Metal:
				return "icon_20_metal_production";
			case StatisticsItemType.Silver:
				return "icon_21_silver_production";
			case StatisticsItemType.Stone:
				return "icon_19_stone_production";
			case StatisticsItemType.Wood:
				return "icon_18_wood_production";
			case StatisticsItemType.Common:
				return "icon_50_obshie";
			case StatisticsItemType.Attack:
				return "icon_25_atack";
			case StatisticsItemType.Defence:
				return "icon_12_defence_city_bonus";
			case StatisticsItemType.Spy:
				return "icon_55_spy";
			case StatisticsItemType.Reinforce:
				return "icon_06_max_number_of_reinforcements";
			case StatisticsItemType.Hero:
				return "icon_59_hero";
			case StatisticsItemType.Buildings:
				return "icon_60_zdania";
			case StatisticsItemType.Research:
				return "icon_46_znania";
			case StatisticsItemType.Power:
				return "icon_02_power";
			case StatisticsItemType.ResourcesHelp:
				return "icon_61_help_resources";
			case StatisticsItemType.GrabResources:
				return "icon_63_nagrableno";
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Item types not listed get an empty title, matching the empty icon from GetIcon.
	/// </summary>
	private string GetTitleText()
	{
		switch (ItemType)
		{
			case StatisticsItemType.Food:
				return Language.Common.Food;
			case StatisticsItemType.Silver:
				return Language.Common.Silver;
			case StatisticsItemType.Wood:
				return Language.Common.Wood;
			case StatisticsItemType.Stone:
				return Language.Common.Stone;
			case StatisticsItemType.Metal:
				return Language.Common.Metal;
			case StatisticsItemType.Common:
				return Language.Stronghold_Dialog.Miscellaneous;
			case StatisticsItemType.Attack:
				return Language.Stronghold_Dialog.AttackForStatistics;
			case StatisticsItemType.Defence:
				return Language.Stronghold_Dialog.Defense;
			case StatisticsItemType.Spy:
				return Language.Stronghold_Dialog.Espionage;
			case StatisticsItemType.Reinforce:
				return Language.Common.Reinforcement;
			case StatisticsItemType.Hero:
				return Language.Stronghold_Dialog.Hero;
			case StatisticsItemType.Buildings:
				return Language.Stronghold_Dialog.Buildings;
			case StatisticsItemType.Research:
				return Language.Stronghold_Dialog.Researches;
			case StatisticsItemType.Power:
				return Language.Stronghold_Dialog.Power;
			case StatisticsItemType.ResourcesHelp:
				return Language.Stronghold_Dialog.HelpWithResources;
			case StatisticsItemType.GrabResources:
				return Language.Stronghold_Statistics_Looted_Screen.Win_Name;
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Walks the current city's buildings and counts those whose dictionary type matches. For
	/// example, three buildings of that type give 3, and none gives 0.
	/// </summary>
	private int GetBuildingsCount(DictionaryInfo.BuildingType buildingType)
	{
		int count = 0;
		foreach (var building in CoreBase.Game.User.CurrentCity.Buildings)
		{
			if (building.Value.Building.Type == buildingType)
			{
				count++;
			}
		}
		return count;
	}
}
