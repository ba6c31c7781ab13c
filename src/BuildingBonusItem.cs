/*
 * Describes one numeric or text bonus that a building grants, for a single bonus type fixed at
 * construction, and fills the inherited display fields of a bonus block. When the controls
 * refresh, it reads the building and its current level from Data, looks up the bonus value at the
 * current, next and maximum level, and passes them through a chain of helpers. Those helpers
 * choose whether a scroll bar is shown, pick the label and icon from per-type tables, format the
 * value by its value type, and set the scroll positions as ratios against the maximum-level value.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Блок параметра строения
/// </summary>
public class BuildingBonusItem : BonusBlockItem
{
    /// <summary>
    /// Chosen once in the constructor and used by every lookup and switch below, so each instance
    /// shows exactly one bonus type.
    /// </summary>
    protected readonly DictionaryInfo.BuildingBonusType _bonusType;
    
    /// <summary>
    /// Icon sprite name for each bonus type, shared by all instances. Several types reuse one icon,
    /// such as the watchtower and city defence bonuses. Types missing here, such as Item, fall back
    /// to "back_icon" in FillValues.
    /// </summary>
    private static Dictionary<DictionaryInfo.BuildingBonusType, string> IconByType = new Dictionary<DictionaryInfo.BuildingBonusType, string>()
    {
        { DictionaryInfo.BuildingBonusType.Xp,                          "icon_01_xp" },
        { DictionaryInfo.BuildingBonusType.Power,                       "icon_02_power" },
        { DictionaryInfo.BuildingBonusType.ResearchSpeed,               "icon_03_research_speed" },
        { DictionaryInfo.BuildingBonusType.UnitsInMarch,                "icon_04_units_in_march" },
        { DictionaryInfo.BuildingBonusType.MarchesNumber,               "icon_05_marches_number" },
        { DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements,   "icon_06_max_number_of_reinforcements" },
        { DictionaryInfo.BuildingBonusType.WatchtowerDefenceIncrease,   "icon_12_defence_city_bonus" },
        { DictionaryInfo.BuildingBonusType.IncreasedRadarRange,         "icon_07_increased_radar_range" },
        { DictionaryInfo.BuildingBonusType.ProtectFromResourcesRobbery, "resourcesCapacity" },
        { DictionaryInfo.BuildingBonusType.ResourceCapacityWood,        "icon_08_capacity_wood" },
        { DictionaryInfo.BuildingBonusType.ResourceCapacityStone,       "icon_09_capacity_stone" },
        { DictionaryInfo.BuildingBonusType.ResourceCapacityMetal,       "icon_10_capacity_metal" },
        { DictionaryInfo.BuildingBonusType.ResourceCapacityFood,        "icon_11_capacity_food" },
        { DictionaryInfo.BuildingBonusType.ResourceCapacitySilver,      "icon_22_silver_capacity" },
        { DictionaryInfo.BuildingBonusType.DefenceCityBonus,            "icon_12_defence_city_bonus" },
        { DictionaryInfo.BuildingBonusType.CraftSpeed,                  "icon_13_craft_speed" },
        { DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp,      "icon_14_max_size_of_resources_help" },
        { DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee,         "icon_15_decrease_of_market_fee" },
        { DictionaryInfo.BuildingBonusType.MarchSpeedup,                "icon_26_march_speed" },
        { DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining,     "icon_16_number_of_units_in_training" },

        { DictionaryInfo.BuildingBonusType.FoodCapacity,                "icon_11_capacity_food" },
        { DictionaryInfo.BuildingBonusType.FoodProductionHour,          "icon_17_food_production" },

        { DictionaryInfo.BuildingBonusType.WoodCapacity,                "icon_08_capacity_wood" },
        { DictionaryInfo.BuildingBonusType.WoodProductionHour,          "icon_18_wood_production" },

        { DictionaryInfo.BuildingBonusType.StoneCapacity,               "icon_09_capacity_stone" },
        { DictionaryInfo.BuildingBonusType.StoneProductionHour,         "icon_19_stone_production" },

        { DictionaryInfo.BuildingBonusType.MetalCapacity,               "icon_10_capacity_metal" },
        { DictionaryInfo.BuildingBonusType.MetalProductionHour,         "icon_20_metal_production" },

        { DictionaryInfo.BuildingBonusType.SilverProductionHour,        "icon_21_silver_production" },
        { DictionaryInfo.BuildingBonusType.SilverCapacity,              "icon_22_silver_capacity" },

        { DictionaryInfo.BuildingBonusType.UnitsTrainingSpeedUp,		"icon_23_units_training_speed_up" },

        { DictionaryInfo.BuildingBonusType.HeroXpGainBonus,          	"icon_45_bonus" },
        { DictionaryInfo.BuildingBonusType.HeroPoints,             		"icon_59_hero" },
        { DictionaryInfo.BuildingBonusType.HospitalCapacity,            "icon_24_hospital_capacity" },
        { DictionaryInfo.BuildingBonusType.AssaultMaxUnits,             "icon_04_units_in_march" },

        { DictionaryInfo.BuildingBonusType.JewelryGemFusingSpeed,       "icon_82_speed_up_stone" },
        { DictionaryInfo.BuildingBonusType.JewelryMaxQuality,           "icon_83_maximum_amount_stones" }
    };

    public BuildingBonusItem(DictionaryInfo.BuildingBonusType bonusType)
    {
        _bonusType = bonusType;
        // The label table is filled before any refresh so that FillValues can read it when
        // UpdateControls runs.
        InitLocalizationByType();
        BottomLineVisible = true;
    }

    /// <summary>
    /// Label text per bonus type, built per instance in InitLocalizationByType, so it holds the
    /// Language strings as they were when this item was constructed.
    /// </summary>
    private Dictionary<DictionaryInfo.BuildingBonusType, string> LocalizationByType;

    /// <summary>
    /// Fills LocalizationByType. Most labels come from the building-reward strings, but HeroPoints
    /// and the two jewellery types take theirs from other dialog tables. Item and
    /// ProtectFromResourcesRobbery map to plain literals, and a type missing here is shown by its
    /// enum name.
    /// </summary>
    private void InitLocalizationByType()
    {
        LocalizationByType = new Dictionary<DictionaryInfo.BuildingBonusType, string>()
        {
            { DictionaryInfo.BuildingBonusType.Xp,                          Language.RewardForBuildingsImprovement.HeroXp },
            { DictionaryInfo.BuildingBonusType.Power,                       Language.RewardForBuildingsImprovement.Power },
            { DictionaryInfo.BuildingBonusType.ResearchSpeed,               Language.RewardForBuildingsImprovement.ResearchSpeed },
            { DictionaryInfo.BuildingBonusType.UnitsInMarch,                Language.RewardForBuildingsImprovement.UnitsInMarch },
            { DictionaryInfo.BuildingBonusType.MarchesNumber,               Language.RewardForBuildingsImprovement.MarchesNumber },
            { DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements,   Language.RewardForBuildingsImprovement.MaxNumberOfReinforce },
            { DictionaryInfo.BuildingBonusType.WatchtowerDefenceIncrease,   Language.RewardForBuildingsImprovement.DefenceCityBonus },
            { DictionaryInfo.BuildingBonusType.IncreasedRadarRange,         Language.RewardForBuildingsImprovement.IncreasedRadarRange },
            { DictionaryInfo.BuildingBonusType.ProtectFromResourcesRobbery, "resourcesCapacity" },
            { DictionaryInfo.BuildingBonusType.ResourceCapacityWood,        Language.RewardForBuildingsImprovement.ResourceCapacityWood },
            { DictionaryInfo.BuildingBonusType.ResourceCapacityStone,       Language.RewardForBuildingsImprovement.ResourceCapacityStone },
            { DictionaryInfo.BuildingBonusType.ResourceCapacityMetal,       Language.RewardForBuildingsImprovement.ResourceCapacityMetall },
            { DictionaryInfo.BuildingBonusType.ResourceCapacityFood,        Language.RewardForBuildingsImprovement.ResourceCapacityFood },
            { DictionaryInfo.BuildingBonusType.ResourceCapacitySilver,      Language.RewardForBuildingsImprovement.SilverCapacity },
            { DictionaryInfo.BuildingBonusType.DefenceCityBonus,            Language.RewardForBuildingsImprovement.DefenceCityBonus },
            { DictionaryInfo.BuildingBonusType.CraftSpeed,                  Language.RewardForBuildingsImprovement.CraftSpeed },
            { DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp,      Language.RewardForBuildingsImprovement.MaxSizeOfResourcesHe },
            { DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee,         Language.RewardForBuildingsImprovement.DecreaseOfMarketFee },
            { DictionaryInfo.BuildingBonusType.MarchSpeedup,                Language.RewardForBuildingsImprovement.SpeedOfCaravans },
            { DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining,     Language.RewardForBuildingsImprovement.NumberOfUnitsInTrain },

            { DictionaryInfo.BuildingBonusType.FoodCapacity,                Language.RewardForBuildingsImprovement.FoodCapacity },
            { DictionaryInfo.BuildingBonusType.FoodProductionHour,          Language.RewardForBuildingsImprovement.FoodProductionHour },

            { DictionaryInfo.BuildingBonusType.WoodCapacity,                Language.RewardForBuildingsImprovement.WoodCapacity },
            { DictionaryInfo.BuildingBonusType.WoodProductionHour,          Language.RewardForBuildingsImprovement.WoodProductionHour },

            { DictionaryInfo.BuildingBonusType.StoneCapacity,               Language.RewardForBuildingsImprovement.StoneCapacity },
            { DictionaryInfo.BuildingBonusType.StoneProductionHour,         Language.RewardForBuildingsImprovement.StoneProductionHour },

            { DictionaryInfo.BuildingBonusType.MetalCapacity,               Language.RewardForBuildingsImprovement.MetalCapacity },
            { DictionaryInfo.BuildingBonusType.MetalProductionHour,         Language.RewardForBuildingsImprovement.MetalProductionHour },

            { DictionaryInfo.BuildingBonusType.SilverProductionHour,        Language.RewardForBuildingsImprovement.SilverProductionHour },
            { DictionaryInfo.BuildingBonusType.SilverCapacity,              Language.RewardForBuildingsImprovement.SilverCapacity },

            { DictionaryInfo.BuildingBonusType.UnitsTrainingSpeedUp,		Language.RewardForBuildingsImprovement.UnitsTrainingSpeedUp},

            { DictionaryInfo.BuildingBonusType.HeroXpGainBonus,         	Language.RewardForBuildingsImprovement.HeroXpGainBonus},
            { DictionaryInfo.BuildingBonusType.HeroPoints,             		Language.PalaceWarrior_Dialog.PointsOfSkills},
            { DictionaryInfo.BuildingBonusType.HospitalCapacity,            Language.RewardForBuildingsImprovement.CapacityOfLazaret},
            { DictionaryInfo.BuildingBonusType.Item,						"Item"},
            { DictionaryInfo.BuildingBonusType.AssaultMaxUnits,				Language.RewardForBuildingsImprovement.NumberOfSoldiersInAssault},

            { DictionaryInfo.BuildingBonusType.JewelryMaxQuality,           Language.Jewellery_Dialog.MaxStoneClassInlay},
            { DictionaryInfo.BuildingBonusType.JewelryGemFusingSpeed,       Language.Jewellery_Dialog.StoneInlaySpeed}
        };
    }



    /// <summary>
    /// Refresh entry point. The base refresh runs first; with no Data nothing is filled.
    /// </summary>
    protected override void UpdateControls()
    {
        base.UpdateControls();

        if (Data == null) return;

        // "buildingData" describes a building the city already has. If it is missing, the level is
        // taken as 0 and the building definition comes from the "building" key, so one of the two
        // keys must be present for FillBonus to get a building.
        Data.BuildingData buildingData = Data.Get<Data.BuildingData>("buildingData");

        int level = buildingData != null ? buildingData.Level : 0;

        DictionaryInfo.Building building = buildingData != null ? buildingData.Building : Data.Get<DictionaryInfo.Building>("building");

        FillBonus(building, level);

    }


    /// <summary>
    /// Collects the three values the display needs. For example, with MaxLevel 25 and level 3,
    /// current comes from level 3, next from level 4 and max from level 25. At level 25 or above,
    /// next is 0.
    /// </summary>
    private void FillBonus(DictionaryInfo.Building building, int level)
    {
        bool isMaxLevel = level >= building.MaxLevel;

        float currentBonusValue = GetBonusValue(building, level);

        // Skipping the lookup at max level avoids reading level MaxLevel + 1, which the level
        // table may not hold.
        float nextBonusValue = isMaxLevel ? 0 : GetBonusValue(building, level + 1);

        // Always read from the top level, because it is the denominator for the scroll-bar ratios
        // in FillValues.
        float maxBonusValue = GetBonusValue(building, building.MaxLevel);

        FillValues(currentBonusValue, nextBonusValue, maxBonusValue);
    }



    /// <summary>
    /// Returns the raw bonus for one level of the building. Xp, Power and Item come from dedicated
    /// level fields. Every other type comes from the level's Bonuses map.
    /// </summary>
    private float GetBonusValue(DictionaryInfo.Building building, int level)
    {
        // Level 0 means the building is not built yet, so the bonus is 0 and the level table is
        // not read at all.
        if (level == 0) return 0;

        switch (_bonusType)
        {
            case DictionaryInfo.BuildingBonusType.Xp:
                return building.Levels[level].Xp;
            case DictionaryInfo.BuildingBonusType.Power:
                return building.Levels[level].Power;
            case DictionaryInfo.BuildingBonusType.Item:
                // Reads only the first present of the level, so an Item bonus shows that present's
                // count.
                return building.Levels[level].BuildingPresents[0].Count;
            default:
                // A type that the level's Bonuses map lacks counts as 0 rather than failing.
                // Production bonuses are then scaled by 3600, so 0.5 per unit time becomes 1800.
                double bonusValue = building.Levels[level].Bonuses.ContainsKey(_bonusType) ? building.Levels[level].Bonuses[_bonusType] : 0;
				if (DataHelper.IsProductionBonus(_bonusType))
					bonusValue *= 3600f; //Перевод единиц/сек в единицы/час
                return (float)bonusValue;
        }
    }



    /// <summary>
    /// Turns the three level values into display state. The steps run in this order: decide if a
    /// scroll bar is shown, set label and icon, round the values, format the text, and set the
    /// scroll positions last, because they use the rounded values.
    /// </summary>
    private void FillValues(float currentValue, float nextValue, float maxValue)
    {
        // HeroPoints, Item, JewelryMaxQuality, Xp and Power show no scroll bar. All other types
        // show one.
        switch (_bonusType)
        {
            case DictionaryInfo.BuildingBonusType.HeroPoints:
            case DictionaryInfo.BuildingBonusType.Item:
            case DictionaryInfo.BuildingBonusType.JewelryMaxQuality:
            case DictionaryInfo.BuildingBonusType.Xp:
            case DictionaryInfo.BuildingBonusType.Power:
                IsScrollBar = false;
                break;
            // The only type that also hides the check mark.
            case DictionaryInfo.BuildingBonusType.JewelryGemFusingSpeed:
                IsCheckMark = false;
                IsScrollBar = true;
                break;
            default:
                IsScrollBar = true;
                break;
        }

        // Falls back to the enum name when no label is registered.
        BonusText = LocalizationByType.ContainsKey(_bonusType) ? LocalizationByType[_bonusType] : _bonusType.ToString();

        bool isSpecial = false;

        // isSpecial is false just above, so this branch always runs.
        if (!isSpecial)
            BonusIconName = IconByType.ContainsKey(_bonusType) ? IconByType[_bonusType] : "back_icon";


        // Read here because both the formatting branch and the Text path depend on it.
        BonusValueType valueType = GetBonusValueType();

		// Rounds half up for non-negative values, so 2.5 becomes 3 and 2.4 becomes 2. maxValue is
		// left unrounded, so the ratios below divide a rounded value by an unrounded one.
		currentValue = (int)(currentValue + 0.5f);
		nextValue = (int)(nextValue + 0.5f);


        if (valueType == BonusValueType.Text)
        {
            // Text bonuses show a single value: the next level's value when there is one,
            // otherwise the current one. At max level next is 0, so the current value is shown.
            InitTextBonus(nextValue > 0 ? nextValue : currentValue);
        }
        else
        {
            // The fourth argument is true only for General types (Xp, Power, HeroPoints). The
            // fifth is true only for Item.
            CurrentBonusValue = GetStringByValueType(currentValue, nextValue, valueType, 
                valueType == BonusValueType.General, _bonusType == DictionaryInfo.BuildingBonusType.Item);
        }


        // Scroll positions matter only when a scroll bar is shown.
        if (!IsScrollBar) return;

        // For the market fee the ratio is inverted to max/value. For example, max 10 and current
        // 20 give 0.5. A value of 0 gives position 0 instead of dividing by zero.
        if (_bonusType == DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee)
        {
            CurrentBonusScrollValue = currentValue > 0 ? maxValue / currentValue : 0;
            NextBonusScrollValue = nextValue > 0 ? maxValue / nextValue : 0;
        }
        else
        {
            // Plain fill ratio. For example, current 30 with max 120 gives 0.25, and next 40 gives
            // about 0.33.
            CurrentBonusScrollValue = currentValue / maxValue;
            NextBonusScrollValue = nextValue / maxValue;
        }
    }

    /// <summary>
    /// Formats Text-type bonuses. Only JewelryMaxQuality is handled here, and other types leave
    /// CurrentBonusValue untouched. The method is virtual, so subclasses can handle more types.
    /// </summary>
    protected virtual void InitTextBonus(float value)
    {
        if (_bonusType == DictionaryInfo.BuildingBonusType.JewelryMaxQuality)
        {
            string color = string.Empty;

            // The float is truncated to an int and read as a material class. A value that matches
            // none of the listed classes leaves the colour prefix empty.
            switch ((MaterialClassType)(int)value)
            {
                case MaterialClassType.Legendary:
                    color = "[efba00]";
                    break;
                case MaterialClassType.Epic:
                    color = "[84268f]";
                    break;
                case MaterialClassType.Magic:
                    color = "[1860aa]";
                    break;
                case MaterialClassType.Unusual:
                    color = "[46870d]";
                    break;
                case MaterialClassType.Usual:
                    color = "[ffffff]";
                    break;
                case MaterialClassType.Simple:
                    color = "[7d7d7d]";
                    break;
            }

            // Wraps the class name in an NGUI colour tag that "[-]" closes. The same int value
            // indexes the StoneClassType name array, so the value must be a valid index into it.
            CurrentBonusValue = color + Language.Jewellery_Dialog.StoneClassType[(int)value] + "[-]";
        }
    }

    /// <summary>
    /// Maps each bonus type to how its value is formatted: General, Percentage, Number, Km or Text.
    /// </summary>
    private BonusValueType GetBonusValueType()
    {
        switch (_bonusType)
        {
            case DictionaryInfo.BuildingBonusType.Xp:
            case DictionaryInfo.BuildingBonusType.Power:
                return BonusValueType.General;
            case DictionaryInfo.BuildingBonusType.ResearchSpeed: //Deprecated
                return BonusValueType.Percentage;
            case DictionaryInfo.BuildingBonusType.UnitsInMarch:
            case DictionaryInfo.BuildingBonusType.MarchesNumber:
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements:
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.WatchtowerDefenceIncrease: //Deprecated
                return BonusValueType.Percentage;
            case DictionaryInfo.BuildingBonusType.IncreasedRadarRange:
                return BonusValueType.Km;
            case DictionaryInfo.BuildingBonusType.ProtectFromResourcesRobbery: //Deprecated
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.ResourceCapacityWood:
            case DictionaryInfo.BuildingBonusType.ResourceCapacityStone:
            case DictionaryInfo.BuildingBonusType.ResourceCapacityMetal:
            case DictionaryInfo.BuildingBonusType.ResourceCapacityFood:
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.DefenceCityBonus: //Deprecated
                return BonusValueType.Percentage;
            case DictionaryInfo.BuildingBonusType.CraftSpeed: //Deprecated
                return BonusValueType.Percentage;
            case DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp: //Deprecated
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee:
                return BonusValueType.Percentage;
            case DictionaryInfo.BuildingBonusType.MarchSpeedup:
                return BonusValueType.Percentage;
            case DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining: //Deprecated
                return BonusValueType.Number;

            case DictionaryInfo.BuildingBonusType.FoodProductionHour:
            case DictionaryInfo.BuildingBonusType.WoodProductionHour:
            case DictionaryInfo.BuildingBonusType.StoneProductionHour:
            case DictionaryInfo.BuildingBonusType.MetalProductionHour:
                return BonusValueType.Number;

            case DictionaryInfo.BuildingBonusType.FoodCapacity:
            case DictionaryInfo.BuildingBonusType.WoodCapacity:
            case DictionaryInfo.BuildingBonusType.StoneCapacity:
            case DictionaryInfo.BuildingBonusType.MetalCapacity:
                return BonusValueType.Number;

            case DictionaryInfo.BuildingBonusType.SilverProductionHour:
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.SilverCapacity:
                return BonusValueType.Number;
            

            case DictionaryInfo.BuildingBonusType.UnitsTrainingSpeedUp:
                return BonusValueType.Percentage;
            

            case DictionaryInfo.BuildingBonusType.HeroXpGainBonus:
                return BonusValueType.Percentage;
            case DictionaryInfo.BuildingBonusType.HeroPoints:
                return BonusValueType.General;

            case DictionaryInfo.BuildingBonusType.HospitalCapacity:
                return BonusValueType.Number;

            case DictionaryInfo.BuildingBonusType.AssaultMaxUnits:
                return BonusValueType.Number;

            case DictionaryInfo.BuildingBonusType.JewelryGemFusingSpeed:
                return BonusValueType.Percentage;
            case DictionaryInfo.BuildingBonusType.JewelryMaxQuality:
                return BonusValueType.Text;
        }

        // Any type not listed, such as Item or ResourceCapacitySilver, gets None.
        return BonusValueType.None;

    }
}
