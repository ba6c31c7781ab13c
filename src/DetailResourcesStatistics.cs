/*
 * Builds a per-resource statistics screen for food, wood, stone, metal or silver as grouped tiles.
 * The groups are a common block with hourly production and stock, a block of active bonuses, a
 * block of the city's production buildings, and, for food only, an army upkeep block. Subclasses
 * create the building, storage and unit tiles through the abstract Create methods, while this
 * class decides which rows appear and in what order. The current Type drives every lookup through
 * the static mapping helpers at the end. Refills run in FillStatistics: a server city-resource
 * event marks the data dirty, and the next CityManager resources change rebuilds the screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class DetailResourcesStatistics : DetailStatistics
{
    /// <summary>
    /// Dirty flag set by CityResourceChangedHandler and consumed by ResourcesChanged. A CityManager
    /// resource notification rebuilds the screen only if the server reported a city resource change
    /// since the last refill.
    /// </summary>
    private bool _cytyResourceChanged;

    /// <summary>
    /// The abstract hooks let the concrete screen build its own tiles. The fill methods below call
    /// them at fixed places in each group and pass the group the tile belongs to.
    /// </summary>
    protected abstract void CreateBuildingItem(StatisticGroupType groupType, DictionaryInfo.BuildingType buildingType);
    protected abstract void CreateStorageItem(StatisticGroupType groupType);
    protected abstract void CreateResourceBuildingTile(StatisticGroupType groupType);
    /// <summary>
    /// gain arrives already scaled to a whole hourly amount by FillBuildingsStatistics.
    /// </summary>
    protected abstract void CreateSecondaryBuildingTile(StatisticGroupType groupType, DictionaryInfo.Building building, Data.BuildingData buildingData, float gain);
    protected abstract void CreateUnitBuildingTile(StatisticGroupType groupType);
    /// <summary>
    /// unitsUpkeep is the hourly upkeep for all count units of this kind, after the consumption
    /// reductions from GetUnitCunsumptionReduceValue.
    /// </summary>
    protected abstract void CreateSecondaryUnitTile(StatisticGroupType groupType, DictionaryInfo.Unit unit, int unitsUpkeep, int count);

    #region Protected functions

    /// <summary>
    /// Subscribes only after the base controls exist. Each subscription here has a matching removal
    /// in Clean; without it, the long-lived managers would keep calling into this control after it
    /// is cleaned.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        CoreBase.Game.CityManager.ResourcesChanged += ResourcesChanged;
        CoreBase.Server.City.CityResourceChanged += CityResourceChangedHandler;
    }

    /// <summary>
    /// Removes both handlers before base.Clean runs, mirroring the subscriptions made in
    /// CreateControls.
    /// </summary>
    public override void Clean()
    {
        CoreBase.Game.CityManager.ResourcesChanged -= ResourcesChanged;
        CoreBase.Server.City.CityResourceChanged -= CityResourceChangedHandler;
        base.Clean();
    }

    /// <summary>
    /// Only records that a change happened. The event data is ignored, and the refill waits for the
    /// next ResourcesChanged.
    /// </summary>
    private void CityResourceChangedHandler(Data.CityResourceEventData v)
    {
        _cytyResourceChanged = true;
    }
    #endregion

    #region Private functions
    private void ResourcesChanged()
    {
        // Example: two server events followed by one CityManager change give one refill. A
        // CityManager change with no server event since the last refill gives none.
        if (!_cytyResourceChanged) { return; }
        // The flag is cleared before filling, so a server event raised during the refill sets it
        // again and is not lost.
        _cytyResourceChanged = false;
        FillStatistics();
    }

    /// <summary>
    /// Fills the groups in a fixed order: common, bonuses, buildings, then units for food. The
    /// visibility check and scroll update run last so they see the final set of tiles.
    /// </summary>
    protected override void FillStatistics()
    {
        base.FillStatistics();

        FillCommonStatistics(StatisticGroupType.ResourcesCommon);
        FillBoostStatistics(StatisticGroupType.ResourcesBoosts);
        FillBuildingsStatistics(StatisticGroupType.ResourcesBuildings);

        // Only food has army consumption, so the units group is built just for Food.
        if (Type == StatisticsItemType.Food)
        {
            FillUnitsStatistics(StatisticGroupType.ResourcesUnits);
        }

        CheckVisibility();
        _scroll.Update();
    }

    private void FillCommonStatistics(StatisticGroupType groupType)
    {
        CreateSeparatorTile(groupType, Language.Stronghold_Dialog.Common);

        // Resolved once here because it is needed again after the food/other branch, for the
        // building tile check.
        DictionaryInfo.BuildingType buildingType = GetBuildingTypeResources(Type);

        if (Type == StatisticsItemType.Food)
        {
            // Both hourly figures come from the same resource entry of the current city.
            int gainHour = CoreBase.Game.User.CurrentCity.Resources[GetResourceType(Type)].GainHour;
            int unitsGainHour = CoreBase.Game.User.CurrentCity.Resources[GetResourceType(Type)].UnitsGainHour;

            // The production row shows the sum of both figures; for example, GainHour 500 and
            // UnitsGainHour 300 give 800. The last argument is true only when the sum is below
            // zero.
            double totalGain = Math.Round((double)gainHour + unitsGainHour);
            CreateItemTile(groupType, Language.Stronghold_Statistics_AnyResourse_Screen.ProductionPerHour,
                Helper.FormatNumberWithSeparator(totalGain), false, totalGain < 0);
            CreateLineSeparator(groupType);
            CreateItemTile(groupType,
                Language.Stronghold_Statistics_AnyResourse_Screen.ProductionPerHourIncludingConsumption,
                Helper.FormatNumberWithSeparator(gainHour), false, gainHour < 0);
            CreateLineSeparator(groupType);
            // Shows "0" when UnitsGainHour is zero. Otherwise a minus sign is prefixed to the
            // formatted value (300 becomes "-300") and the last argument is set.
            CreateItemTile(groupType, Language.Stronghold_Statistics_AnyResourse_Screen.ConsumptionOfFoodByArmy,
                unitsGainHour == 0 ? "0" : "-" + Helper.FormatNumberWithSeparator(unitsGainHour), false,
                unitsGainHour != 0);
            CreateLineSeparator(groupType);
        }
        else
        {
            // Other resources have no army consumption, so only GainHour is shown and its last
            // argument is always false.
            int gainHour = CoreBase.Game.User.CurrentCity.Resources[GetResourceType(Type)].GainHour;
            CreateItemTile(groupType, Language.Stronghold_Statistics_AnyResourse_Screen.ProductionPerHourStatistics,
                Helper.FormatNumberWithSeparator(gainHour), false, false);
            CreateLineSeparator(groupType);
        }

        // Stock is floored before formatting, so 1234.9 is shown as 1234.
        CreateItemTile(groupType, Language.Stronghold_Statistics_AnyResourse_Screen.InStock,
            Helper.FormatNumberWithSeparator(Math.Floor(CoreBase.Game.User.CurrentCity.Resources[GetResourceType(Type)].Value)), false,
            false);
        CreateLineSeparator(groupType);
        // The building tile and its separator are added only when GetBuildingByType, called with
        // 0, finds a building of this resource's building type.
        if (DataHelper.GetBuildingByType(buildingType, 0) != null)
        {
            CreateBuildingItem(groupType, buildingType);
            CreateLineSeparator(groupType);
        }

        // The storage tile follows the same lookup rule for Storage and has no separator after it;
        // the group spacing closes the block.
        if (DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Storage, 0) != null)
        {
            CreateStorageItem(groupType);
        }

        // Every group ends with a spacing of 10 after its last row.
        CreateGroupSpacing(groupType, 10);
    }

    private void FillBoostStatistics(StatisticGroupType groupType)
    {
        // Each row below is appended only when its bonus is positive or its data is present.
        // isSeparatorAdded is shared by all rows of this group and passed by reference to
        // DrawSeparatorLine, so the helper can read and update it before each row.
        CreateSeparatorTile(groupType, Language.Stronghold_Statistics_AnyResourse_Screen.Bonuses);
        bool isSeparatorAdded = false;

        Braredex.Vikings.Server.API.Dictionary.BoostType type;

        // Food lists the PigsProduction boost before its general production boost.
        if (Type == StatisticsItemType.Food)
        {
            type = Braredex.Vikings.Server.API.Dictionary.BoostType.PigsProduction;
            if (DataHelper.GetBoostBonus(type) > 0)
            {
                DrawSeparatorLine(groupType, ref isSeparatorAdded);
                // The row is gated by DataHelper.GetBoostBonus, but the shown number and item name
                // come from the user's Boosts entry for the same type.
                int value = CoreBase.Game.User.Boosts[type].Value;
                CreateItemTile(groupType,
                    string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.BoostStatistics,
                        Language.Items.Name[CoreBase.Game.User.Boosts[type].BoostItemId]), "+" + Helper.FormatNumberWithSeparator(value, ",", true),
                    false, false);
            }
        }

        // GetBoostType maps Type to its production-increase boost and returns None for any value
        // outside the five resources.
        type = GetBoostType(Type);
        if (DataHelper.GetBoostBonus(type) > 0)
        {
            DrawSeparatorLine(groupType, ref isSeparatorAdded);
            int value = CoreBase.Game.User.Boosts[type].Value;
            CreateItemTile(groupType,
                string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.BoostStatistics,
                    Language.Items.Name[CoreBase.Game.User.Boosts[type].BoostItemId]), "+" + Helper.FormatNumberWithSeparator(value, ",", true), false,
                false);
        }

        type = Braredex.Vikings.Server.API.Dictionary.BoostType.RandomResourceProduction;
        if (DataHelper.GetBoostBonus(type) > 0)
        {
            DrawSeparatorLine(groupType, ref isSeparatorAdded);
            int value = CoreBase.Game.User.Boosts[type].Value;
            CreateItemTile(groupType,
                string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.BoostStatistics,
                    Language.Items.Name[CoreBase.Game.User.Boosts[type].BoostItemId]), "+" + Helper.FormatNumberWithSeparator(value, ",", true), false,
                false);
        }

        // Skin boosts are read only when the city has a BoostSkin. Only the entry with key 63
        // produces a row, labelled from BoostsName by that key and shown with its double value.
        if (CoreBase.Game.User.CurrentCity.BoostSkin != null)
        {
            foreach (KeyValuePair<int, double> boost in CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Boosts)
            {
                switch (boost.Key)
                {
                    case 63:
                        DrawSeparatorLine(groupType, ref isSeparatorAdded);
                        double boostValue = boost.Value;
                        CreateItemTile(groupType, string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.BoostStatistics, Language.Boosts.BoostsName[boost.Key]),
                            "+" + Helper.FormatNumberWithSeparator(boostValue, ",", true), false, false);
                        break;
                }
            }
        }

        // title stays empty unless the user has an assigned dignity, in which case it names that
        // dignity by DignityId.
        string title = string.Empty;
        if (CoreBase.Game.User.AssignedDignity != null)
        {
            title = string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.TitleStatistics,
                Language.PlaceOfPower_Title_Dialog
                    .Titles_Name[(int)CoreBase.Game.User.AssignedDignity.DignityId]);
        }

        type = Braredex.Vikings.Server.API.Dictionary.BoostType.TitleProductionBoost;
        if (DataHelper.GetBoostBonus(type) > 0)
        {
            DrawSeparatorLine(groupType, ref isSeparatorAdded);
            int value = CoreBase.Game.User.Boosts[type].Value;
            // The fallback name is used only while title is still empty. Once title is set, by a
            // dignity or an earlier fallback, later rows in this method reuse it.
            title = title == string.Empty ? Language.Boosts.BoostsName[12] : title;
            CreateItemTile(groupType, title,
                "+" + Helper.FormatNumberWithSeparator(value, ",", true), false,
                false);
        }
        type = Braredex.Vikings.Server.API.Dictionary.BoostType.TitleLevelBoost;
        if (DataHelper.GetBoostBonus(type) > 0)
        {
            DrawSeparatorLine(groupType, ref isSeparatorAdded);
            int value = CoreBase.Game.User.Boosts[type].Value;
            title = title == string.Empty ? Language.Boosts.BoostsName[12] : title;
            // The reducing rows (TitleLevelBoost, FoodProductionDecrease,
            // SilverProductionDecrease) pass true as the fourth argument and prefix their text
            // with "-".
            CreateItemTile(groupType, title,
                "-" + Helper.FormatNumberWithSeparator(value, ",", true), true, false);
        }


        type = Braredex.Vikings.Server.API.Dictionary.BoostType.FoodProductionDecrease;
        // Food-only row; the two silver rows below are gated the same way on Silver.
        if (Type == StatisticsItemType.Food && DataHelper.GetBoostBonus(type) > 0)
        {
            DrawSeparatorLine(groupType, ref isSeparatorAdded);
            int value = CoreBase.Game.User.Boosts[type].Value;
            title = title == string.Empty ? Language.Boosts.BoostsName[1] : title;
            CreateItemTile(groupType, title,
                "-" + Helper.FormatNumberWithSeparator(value, ",", true), true, false);
        }

        type = Braredex.Vikings.Server.API.Dictionary.BoostType.SilverProductionBoost;
        if (Type == StatisticsItemType.Silver && DataHelper.GetBoostBonus(type) > 0)
        {
            DrawSeparatorLine(groupType, ref isSeparatorAdded);
            int value = CoreBase.Game.User.Boosts[type].Value;
            title = title == string.Empty ? Language.Boosts.BoostsName[5] : title;
            CreateItemTile(groupType, title, "+" + Helper.FormatNumberWithSeparator(value, ",", true) + "[-]", false,
                false);
        }

        type = Braredex.Vikings.Server.API.Dictionary.BoostType.SilverProductionDecrease;
        if (Type == StatisticsItemType.Silver && DataHelper.GetBoostBonus(type) > 0)
        {
            DrawSeparatorLine(groupType, ref isSeparatorAdded);
            int value = CoreBase.Game.User.Boosts[type].Value;
            title = title == string.Empty ? Language.Boosts.BoostsName[5] : title;
            CreateItemTile(groupType, title, "-" + Helper.FormatNumberWithSeparator(value, ",", true), true,
                false);
        }

        // VIP rows need an active VIP status, VipStatusData with a positive Id, and a resource
        // that maps to a VIP boost (not None).
        Braredex.Vikings.Server.API.Dictionary.BoostType vipType = GetBoostTypeVip(Type);
        if (CoreBase.Game.User.VipStatus == VipStatusType.Active &&
            CoreBase.Game.User.VipStatusData != null && CoreBase.Game.User.VipStatusData.Id > 0 &&
            vipType != Braredex.Vikings.Server.API.Dictionary.BoostType.None)
        {
            DrawSeparatorLine(groupType, ref isSeparatorAdded);
            float value = DataHelper.GetBoostBonus(vipType);
            if (value > 0)
            {
                // The float is passed to FormatPercent as its string form; a bonus of 10 is passed
                // as "10".
                CreateItemTile(groupType,
                    string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.VIPStatistics,
                        Language.Vip_Bonuses_Screen.BonusList[(int)vipType]), string.Format("+{0}", Helper.FormatPercent(value.ToString())),
                    false, false);
            }

            if (Type == StatisticsItemType.Food)
            {
                // Food also lists the VIP reduction of army food consumption with a minus sign.
                // The same boost feeds GetUnitCunsumptionReduceValue for the upkeep figures.
                value = DataHelper.GetBoostBonus(Braredex.Vikings.Server.API.Dictionary.BoostType.ReduceResourceConsumptionByUnits);
                if (value > 0)
                {
                    DrawSeparatorLine(groupType, ref isSeparatorAdded);
                    CreateItemTile(groupType,
                        string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.VIPStatistics,
                            Language.Vip_Bonuses_Screen.BonusList[(int)Braredex.Vikings.Server.API.Dictionary.BoostType.ReduceResourceConsumptionByUnits]),
                        string.Format("-{0}", Helper.FormatPercent(value.ToString())), false, false);
                }
            }
        }

        Braredex.Vikings.Server.API.Dictionary.HeroSkillsType heroSkillType = GetHeroSkillsType(Type);
        // The total hero bonus gates the per-skill list. Each dictionary entry maps a skill id,
        // used for the name, to its bonus and gives one row.
        if (DataHelper.GetHeroBonusValue(heroSkillType) > 0f)
        {
            Dictionary<int, float> bonusDict = DataHelper.GetHeroSkillsBonusListByType(heroSkillType);
            if (bonusDict != null)
            {
                foreach (var bonus in bonusDict)
                {
                    DrawSeparatorLine(groupType, ref isSeparatorAdded);
                    CreateItemTile(groupType,
                        string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.HeroSkillsStatistics,
                            Language.Hero_Skills.Name[bonus.Key]), "+" + Helper.FormatNumberWithSeparator(bonus.Value, ",", true), false,
                        false);
                }
            }
        }

        if (Type == StatisticsItemType.Food)
        {
            // The food-decrease skill list is not gated by a total, only by a non-null dictionary;
            // its rows are prefixed with "-".
            Dictionary<int, float> bonusDict = DataHelper.GetHeroSkillsBonusListByType(Braredex.Vikings.Server.API.Dictionary.HeroSkillsType.FoodProductionDecrease);
            if (bonusDict != null)
            {
                foreach (var bonus in bonusDict)
                {
                    DrawSeparatorLine(groupType, ref isSeparatorAdded);
                    CreateItemTile(groupType,
                        string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.HeroSkillsStatistics,
                            Language.Hero_Skills.Name[bonus.Key]), "-" + Helper.FormatNumberWithSeparator(bonus.Value, ",", true),
                        false, false);
                }
            }
        }

        // GetResearchType has no Silver mapping and returns Undefined for silver. Silver research
        // is shown by the SilverProduction check below.
        Braredex.Vikings.Server.API.Dictionary.ResearchType researchType = GetResearchType(Type);
        if (DataHelper.GetUserResearchValue(researchType) > 0f)
        {
            DrawSeparatorLine(groupType, ref isSeparatorAdded);
            float value = DataHelper.GetUserResearchValue(researchType);
            CreateItemTile(groupType,
                string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.KnowledgeStatistics,
                    Language.Researches.Name[(int)researchType]), "+" + Helper.FormatNumberWithSeparator(value, ",", true), false,
                false);
        }

        researchType = Braredex.Vikings.Server.API.Dictionary.ResearchType.SilverProduction;
        if (Type == StatisticsItemType.Silver && DataHelper.GetUserResearchValue(researchType) > 0f)
        {
            DrawSeparatorLine(groupType, ref isSeparatorAdded);
            float value = DataHelper.GetUserResearchValue(researchType);
            CreateItemTile(groupType,
                string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.KnowledgeStatistics,
                    Language.Researches.Name[(int)researchType]), "+" + Helper.FormatNumberWithSeparator(value, ",", true), false,
                false);
        }

        // The equipment bonus row is labelled from the forge bonus names, indexed by the integer
        // value of characterType.
        Braredex.Vikings.Server.API.Dictionary.CharacterType characterType = GetCharacterType(Type);
        if (DataHelper.GetArmorBonus(characterType) > 0)
        {
            DrawSeparatorLine(groupType, ref isSeparatorAdded);
            float value = DataHelper.GetArmorBonus(characterType);
            CreateItemTile(groupType,
                string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.ItemStatistics,
                    Language.Forge_Dialog.BonusesOfMaterialsForCraft[(int)characterType]), "+" + Helper.FormatNumberWithSeparator(value, ",", true),
                false, false);
        }

        CreateGroupSpacing(groupType, 10);
    }

    private void FillBuildingsStatistics(StatisticGroupType groupType)
    {
        CreateSeparatorTile(groupType, Language.Stronghold_Statistics_AnyResourse_Screen.Constructions);
        // The subclass header tile comes first, then one secondary tile per matching city
        // building.
        CreateResourceBuildingTile(groupType);

        bool isSeparatorAdded = false;
        foreach (var building in CoreBase.Game.User.CurrentCity.Buildings)
        {
            DictionaryInfo.Building bInfo = building.Value.Building;
            // Skips buildings whose type differs from the resource's building type; silver matches
            // Manor buildings.
            if (bInfo.Type != GetBuildingTypeResources(Type)) { continue; }

            float gain = DataHelper.GetBuildingBonus(building.Value,
                GetBuildingBonusType(Type));
            // The building bonus is multiplied by 3600 and rounded to a whole number; 0.25 becomes
            // 900.
            gain = Mathf.RoundToInt(gain * 3600);
            DrawSeparatorLine(groupType, ref isSeparatorAdded);
            CreateSecondaryBuildingTile(groupType, bInfo, building.Value, gain);
        }

        CreateGroupSpacing(groupType, 10);
    }

    private void FillUnitsStatistics(StatisticGroupType groupType)
    {
        CreateSeparatorTile(groupType, Language.Stronghold_Statistics_AnyResourse_Screen.FoodConsumption);
        CreateUnitBuildingTile(groupType);

        bool isSeparatorAdded = false;
        // Walks every unit in the game dictionary. Units with no count in the current city are
        // skipped, so only units present there get rows.
        foreach (var unit in CoreBase.Game.Dictionary.Units)
        {
            int count = DataHelper.GetAllUnitsCount(unit.Value.Id, CoreBase.Game.User.CurrentCityId);
            if (count == 0) { continue; }

            DrawSeparatorLine(groupType, ref isSeparatorAdded);
            float unitCunsumptionReduceValue = GetUnitCunsumptionReduceValue();
            // Example: count 10, Upkeep 0.02 and a reduction of 0.3 give 10 × 0.02 × 0.7 × 3600 =
            // 504.
            int unitsUpkeep = Mathf.RoundToInt(count * unit.Value.Upkeep * (1f - unitCunsumptionReduceValue) * 3600);
            CreateSecondaryUnitTile(groupType, unit.Value, unitsUpkeep, count);
        }

        CreateGroupSpacing(groupType, 10);
    }

    /// <summary>
    /// Adds two percentage bonuses as fractions: a boost of 20 and a hero bonus of 10 give 0.2 +
    /// 0.1 = 0.3. The result is capped at 1, so the factor 1 - res used for upkeep never drops
    /// below 0 from large bonuses.
    /// </summary>
    private float GetUnitCunsumptionReduceValue()
    {
        float res = 0f;
        res += (DataHelper.GetBoostBonus(Braredex.Vikings.Server.API.Dictionary.BoostType.ReduceResourceConsumptionByUnits)) * 0.01f;
        res += DataHelper.GetHeroBonusValue(Braredex.Vikings.Server.API.Dictionary.HeroSkillsType.FoodProductionDecrease) * 0.01f;
        res = Mathf.Min(res, 1f);
        return res;
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Maps the statistics type to the building type that produces it; Silver maps to Manor, and
    /// any other value gives Undefined.
    /// </summary>
    protected static DictionaryInfo.BuildingType GetBuildingTypeResources(StatisticsItemType type)
    {
        switch (type)
        {
            case StatisticsItemType.Food:
                return DictionaryInfo.BuildingType.Food;
            case StatisticsItemType.Wood:
                return DictionaryInfo.BuildingType.Wood;
            case StatisticsItemType.Stone:
                return DictionaryInfo.BuildingType.Stone;
            case StatisticsItemType.Silver:
                return DictionaryInfo.BuildingType.Manor;
            case StatisticsItemType.Metal:
                return DictionaryInfo.BuildingType.Metal;
        }
        return DictionaryInfo.BuildingType.Undefined;
    }

    /// <summary>
    /// Keyed by building type rather than statistics type; Manor gives SilverCapacity, and unmapped
    /// types give Unknown.
    /// </summary>
    protected static DictionaryInfo.BuildingBonusType GetBuildingBonusTypeCapacity(DictionaryInfo.BuildingType type)
    {
        switch (type)
        {
            case DictionaryInfo.BuildingType.Food:
                return DictionaryInfo.BuildingBonusType.FoodCapacity;
            case DictionaryInfo.BuildingType.Metal:
                return DictionaryInfo.BuildingBonusType.MetalCapacity;
            case DictionaryInfo.BuildingType.Stone:
                return DictionaryInfo.BuildingBonusType.StoneCapacity;
            case DictionaryInfo.BuildingType.Wood:
                return DictionaryInfo.BuildingBonusType.WoodCapacity;
            case DictionaryInfo.BuildingType.Manor:
                return DictionaryInfo.BuildingBonusType.SilverCapacity;
        }
        return DictionaryInfo.BuildingBonusType.Unknown;
    }

    /// <summary>
    /// Same capacity lookup keyed by statistics type, using the ResourceCapacity bonus family;
    /// unmapped types give Unknown.
    /// </summary>
    protected static DictionaryInfo.BuildingBonusType GetBuildingBonusTypeResourceCapacity(StatisticsItemType type)
    {
        switch (type)
        {
            case StatisticsItemType.Food:
                return DictionaryInfo.BuildingBonusType.ResourceCapacityFood;
            case StatisticsItemType.Metal:
                return DictionaryInfo.BuildingBonusType.ResourceCapacityMetal;
            case StatisticsItemType.Stone:
                return DictionaryInfo.BuildingBonusType.ResourceCapacityStone;
            case StatisticsItemType.Wood:
                return DictionaryInfo.BuildingBonusType.ResourceCapacityWood;
            case StatisticsItemType.Silver:
                return DictionaryInfo.BuildingBonusType.ResourceCapacitySilver;
        }
        return DictionaryInfo.BuildingBonusType.Unknown;
    }

    /// <summary>
    /// Gives the hourly production bonus read for each building in FillBuildingsStatistics;
    /// unmapped types give Unknown.
    /// </summary>
    private static DictionaryInfo.BuildingBonusType GetBuildingBonusType(StatisticsItemType type)
    {
        switch (type)
        {
            case StatisticsItemType.Food:
                return DictionaryInfo.BuildingBonusType.FoodProductionHour;
            case StatisticsItemType.Wood:
                return DictionaryInfo.BuildingBonusType.WoodProductionHour;
            case StatisticsItemType.Stone:
                return DictionaryInfo.BuildingBonusType.StoneProductionHour;
            case StatisticsItemType.Metal:
                return DictionaryInfo.BuildingBonusType.MetalProductionHour;
            case StatisticsItemType.Silver:
                return DictionaryInfo.BuildingBonusType.SilverProductionHour;
        }
        return DictionaryInfo.BuildingBonusType.Unknown;
    }


    /// <summary>
    /// Gives the key into CurrentCity.Resources; any other value gives Undefined.
    /// </summary>
    private static Braredex.Vikings.Server.API.Dictionary.ResourceType GetResourceType(StatisticsItemType type)
    {
        switch (type)
        {
            case StatisticsItemType.Food:
                return Braredex.Vikings.Server.API.Dictionary.ResourceType.Food;
            case StatisticsItemType.Metal:
                return Braredex.Vikings.Server.API.Dictionary.ResourceType.Metal;
            case StatisticsItemType.Stone:
                return Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone;
            case StatisticsItemType.Wood:
                return Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood;
            case StatisticsItemType.Silver:
                return Braredex.Vikings.Server.API.Dictionary.ResourceType.Silver;

        }
        return Braredex.Vikings.Server.API.Dictionary.ResourceType.Undefined;
    }

    private static Braredex.Vikings.Server.API.Dictionary.BoostType GetBoostType(StatisticsItemType type)
    {
        switch (type)
        {
            case StatisticsItemType.Food:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.FoodProductionIncrease;
            case StatisticsItemType.Wood:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.WoodProductionIncrease;
            case StatisticsItemType.Stone:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.StoneProductionIncrease;
            case StatisticsItemType.Metal:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MetalProductionIncrease;
            case StatisticsItemType.Silver:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.SilverProductionIncrease;
        }
        return Braredex.Vikings.Server.API.Dictionary.BoostType.None;
    }

    /// <summary>
    /// Gives None for unmapped types, which FillBoostStatistics checks before showing VIP rows.
    /// </summary>
    private static Braredex.Vikings.Server.API.Dictionary.BoostType GetBoostTypeVip(StatisticsItemType type)
    {
        switch (type)
        {
            case StatisticsItemType.Food:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.VipFoodProduction;
            case StatisticsItemType.Wood:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.VipWoodProduction;
            case StatisticsItemType.Stone:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.VipStoneProduction;
            case StatisticsItemType.Metal:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.VipMetalProduction;
            case StatisticsItemType.Silver:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.VipSilverProduction;
        }
        return Braredex.Vikings.Server.API.Dictionary.BoostType.None;
    }

    /// <summary>
    /// Gives Undefined for unmapped types; that value is still passed to GetHeroBonusValue.
    /// </summary>
    private static Braredex.Vikings.Server.API.Dictionary.HeroSkillsType GetHeroSkillsType(StatisticsItemType type)
    {
        switch (type)
        {
            case StatisticsItemType.Food:
                return Braredex.Vikings.Server.API.Dictionary.HeroSkillsType.FoodProductionIncrease;
            case StatisticsItemType.Wood:
                return Braredex.Vikings.Server.API.Dictionary.HeroSkillsType.WoodProductionIncrease;
            case StatisticsItemType.Stone:
                return Braredex.Vikings.Server.API.Dictionary.HeroSkillsType.StoneProductionIncrease;
            case StatisticsItemType.Metal:
                return Braredex.Vikings.Server.API.Dictionary.HeroSkillsType.MetalProductionIncrease;
            case StatisticsItemType.Silver:
                return Braredex.Vikings.Server.API.Dictionary.HeroSkillsType.SilverProductionIncrease;
        }
        return Braredex.Vikings.Server.API.Dictionary.HeroSkillsType.Undefined;
    }
    /// <summary>
    /// Covers only four resources; Silver falls through to Undefined.
    /// </summary>
    private static Braredex.Vikings.Server.API.Dictionary.ResearchType GetResearchType(StatisticsItemType type)
    {
        switch (type)
        {
            case StatisticsItemType.Food:
                return Braredex.Vikings.Server.API.Dictionary.ResearchType.FoodProductionIncrease;
            case StatisticsItemType.Wood:
                return Braredex.Vikings.Server.API.Dictionary.ResearchType.WoodProductionIncrease;
            case StatisticsItemType.Stone:
                return Braredex.Vikings.Server.API.Dictionary.ResearchType.StoneProductionIncrease;
            case StatisticsItemType.Metal:
                return Braredex.Vikings.Server.API.Dictionary.ResearchType.MetalProductionIncrease;
        }
        return Braredex.Vikings.Server.API.Dictionary.ResearchType.Undefined;
    }

    /// <summary>
    /// Covers all five resources; any other value gives Undefined.
    /// </summary>
    private static Braredex.Vikings.Server.API.Dictionary.CharacterType GetCharacterType(StatisticsItemType type)
    {
        switch (type)
        {
            case StatisticsItemType.Food:
                return Braredex.Vikings.Server.API.Dictionary.CharacterType.FoodProductionIncrease;
            case StatisticsItemType.Silver:
                return Braredex.Vikings.Server.API.Dictionary.CharacterType.SilverProduction;
            case StatisticsItemType.Wood:
                return Braredex.Vikings.Server.API.Dictionary.CharacterType.WoodProductionIncrease;
            case StatisticsItemType.Stone:
                return Braredex.Vikings.Server.API.Dictionary.CharacterType.StoneProductionIncrease;
            case StatisticsItemType.Metal:
                return Braredex.Vikings.Server.API.Dictionary.CharacterType.MetalProductionIncrease;
        }
        return Braredex.Vikings.Server.API.Dictionary.CharacterType.Undefined;
    }


    #endregion
}
