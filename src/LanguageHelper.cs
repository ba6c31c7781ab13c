/*
 * Turns enum values, category/word pairs and dotted keys into localized text held by the static
 * Language class. The fixed enum-to-text mappings read numbered lists from Language's sections
 * directly. GetLocalizationText and both Translate methods instead look up a public static field
 * of Language named by the category, then call a parameterless method named by the word on that
 * field's value. In those reflection paths any failed lookup step gives an empty string instead of
 * an exception. Only Translate runs LanguageInitializer.Init first.
 */
using System.Reflection;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class LanguageHelper
{
    /// <summary>
    /// Reflection path: category names a public static field on Language, and word names a public
    /// method on that field's object, invoked with no arguments. A string result is returned as is,
    /// a JSONArray result yields the Value of element index, and any other return type gives an
    /// empty string; index is ignored for string results.
    /// </summary>
    public static string GetLocalizationText(string category, string word, int index)
    {
        var lang = typeof(Language);
        var menu = lang.GetField(category);
        // A missing field or an instance field gives an empty string rather than an error.
        if (menu == null || !menu.IsStatic)
        {
            return string.Empty;
        }
        var obj = menu.GetValue(null);
        if (obj == null)
        {
            return string.Empty;
        }
        // GetMethod by name alone throws AmbiguousMatchException if word names overloaded methods.
        var config = obj.GetType().GetMethod(word);
        if (config == null)
        {
            return string.Empty;
        }

        if (config.ReturnType == typeof(string))
        {
            return (string)config.Invoke(obj, null);
        }

        // For a JSONArray, index picks the element and its Value is the returned text.
        return config.ReturnType == typeof(SimpleJson.JSONArray) ?
                               ((SimpleJson.JSONArray)config.Invoke(obj, null))[index].Value
                                                                 : string.Empty;
    }

    /// <summary>
    /// The enum's numeric value is the array index, so entries in RatingType must follow the enum
    /// order; a value of 2 reads the third entry.
    /// </summary>
    public static string GetRatingType(RatingType type)
    {
        return Language.Ranking_Dialog.RatingType[(int)type].Value;
    }

    /// <summary>
    /// Same indexing as GetRatingType, but it reads the parallel RatingType_Zero list.
    /// </summary>
    public static string GetNoRatingType(RatingType type)
    {
        return Language.Ranking_Dialog.RatingType_Zero[(int)type].Value;
    }

    /// <summary>
    /// Period enum values index the Periods list directly, in enum order.
    /// </summary>
    public static string GetRatingPeriod(RatingPeriodType period)
    {
        return Language.Ranking_Dialog.Periods[(int) period].Value;
    }

    public static string GetCompetitionRuleType(Braredex.Vikings.Server.API.Dictionary.CompetitionRuleType ruleType)
    {
        // When the list is too short for the value, the enum name is shown instead: with 5 tasks,
        // value 5 returns its enum name while value 4 returns the fifth entry.
        if (Language.DailyCompetitions_Dialog.TasksForCompetition.Count <= (int)ruleType)
            return ruleType.ToString();
        else
            return Language.DailyCompetitions_Dialog.TasksForCompetition[(int)ruleType];
    }

    /// <summary>
    /// Maps each hero skill to an entry in one of three numbered lists: economic, military or
    /// invaders. Each list is read from index 1 upward, index 0 is never used here, and skills not
    /// listed return an empty string.
    /// </summary>
    public static string GetHeroBonusTranslation(HeroSkillsType bonus)
    {
        switch (bonus)
        {
            // Economic skills take indexes 1 to 14 in case order.
            case HeroSkillsType.Quarry:
                return Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[1];
            case HeroSkillsType.Farm:
                return Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[2];
            case HeroSkillsType.Wood:
                return Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[3];
            case HeroSkillsType.Smithy:
                return Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[4];
            case HeroSkillsType.RockQuarry:
                return Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[5];
            case HeroSkillsType.Ironworks:
                return Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[6];
            case HeroSkillsType.FishingHouse:
                return Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[7];
            case HeroSkillsType.WoodenPipes:
                return Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[8];
            case HeroSkillsType.GoldMills:
                return Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[9];
            case HeroSkillsType.SeaCoastDefenceUpgrade:
                return Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[10];
            case HeroSkillsType.SugarRefinery:
                return Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[11];
            case HeroSkillsType.MarbleConstructions:
                return Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[12];
            case HeroSkillsType.IronCasting:
                return Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[13];
            case HeroSkillsType.WhaleFrying:
                return Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[14];
            // Military indexes 1 to 11 follow case order, but the per-troop skills below are not
            // in order and take 12 to 31.
            case HeroSkillsType.CapitalProtectionUpgrade:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[1];
            case HeroSkillsType.ShipProtectionUpgrade:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[2];
            case HeroSkillsType.IncreasedAmmunitionInStock:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[3];
            case HeroSkillsType.UnitsHealingSpeedUpgrade:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[4];
            case HeroSkillsType.IncreasedHospitalCapacity:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[5];
            case HeroSkillsType.ReducedGoldConsumptionIfUnitInjured:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[6];
            case HeroSkillsType.AccuracyImprovement:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[7];
            case HeroSkillsType.DamageIncreasement:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[8];
            case HeroSkillsType.DamageAbsorption:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[9];
            case HeroSkillsType.HP:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[10];
            case HeroSkillsType.StrengthAllocationSpeedUp:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[11];
            // These per-troop indexes interleave by troop: archer accuracy is 21 and archer damage
            // is 20. Each value therefore has to be checked against the list itself.
            case HeroSkillsType.ImproveResearchSpeed:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[23];
            case HeroSkillsType.ImproveProductionSpeed:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[27];
            case HeroSkillsType.ImproseAccuracyToTrebucheteer:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[19];
            case HeroSkillsType.ImproseAccuracyToArcher:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[21];
            case HeroSkillsType.ImproseAccuracyToMan_at_arms:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[25];
            case HeroSkillsType.ImproseAccuracyToSwordsman:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[29];
            case HeroSkillsType.ImprovesTrebucheteerTroopsDamage:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[24];
            case HeroSkillsType.ImprovesSwordsmanTroopsDamage:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[28];
            case HeroSkillsType.ImprovesArcherTroopsDamage:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[20];
            case HeroSkillsType.ImprovesMan_at_armsTroopsDamage:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[22];
            case HeroSkillsType.ImprovesKnightTroopsDamage:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[26];
            case HeroSkillsType.ImprovesScoutsTroopsDamage:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[30];
            case HeroSkillsType.BoostWhenInDefense:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[31];
            // Troop HP skills take 12 to 18 in a run.
            case HeroSkillsType.Improve_Trebucheteer_HP:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[12];
            case HeroSkillsType.Improve_Archer_HP:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[13];
            case HeroSkillsType.Improve_Man_at_arms_HP:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[14];
            case HeroSkillsType.Improve_Swordsman_HP:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[15];
            case HeroSkillsType.Improve_Knight_HP:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[16];
            case HeroSkillsType.Improve_Scouts_HP:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[17];
            case HeroSkillsType.Improve_Cavalry_HP:
                return Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[18];
            // Invaders skills take indexes 1 to 6.
            case HeroSkillsType.DamageIncreasementHitAndRun:
                return Language.ReportsMoreDetailed_Dialogs.HeroInvadersBonusList[1];
            case HeroSkillsType.DecreaseRaidingPenalties:
                return Language.ReportsMoreDetailed_Dialogs.HeroInvadersBonusList[2];
            case HeroSkillsType.DamageIncreasementExhaust:
                return Language.ReportsMoreDetailed_Dialogs.HeroInvadersBonusList[3];
            case HeroSkillsType.MarchSpeedup:
                return Language.ReportsMoreDetailed_Dialogs.HeroInvadersBonusList[4];
            case HeroSkillsType.ExportAndLaborAdvantageForPrisoners:
                return Language.ReportsMoreDetailed_Dialogs.HeroInvadersBonusList[5];
            case HeroSkillsType.CountOfUnitsToRecruit:
                return Language.ReportsMoreDetailed_Dialogs.HeroInvadersBonusList[6];
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Gives the unit text shown after a skill's value: nothing for MarchSpeedup, a space and the
    /// localized units word for CountOfUnitsToRecruit, and a percent sign for every other skill.
    /// </summary>
    public static string GetHeroSkillSuffix(HeroSkillsType type)
    {
        switch (type)
        {
            case HeroSkillsType.MarchSpeedup:
                return string.Empty;
            case HeroSkillsType.CountOfUnitsToRecruit:
                return " " + Language.Common.Units;
            default:
                {
                    return "%";
                }
        }
    }

    /// <summary>
    /// Category numbers 0, 2 and 3 have names, while 1 and any other number give an empty string.
    /// Number 3 reads its text from the hero skills screen section, and the others read from the
    /// hero bonuses section.
    /// </summary>
    public static string GetLocalizedHeroSkillCategory(int category)
    {
        switch (category)
        {
            case 0:
                return Language.PalaceWarrior_HeroBonuses_Screen.Economic;
            case 2:
                return Language.PalaceWarrior_HeroBonuses_Screen.Military;
            case 3:
                return Language.PalaceWarrior_HeroSkills_Screen.TabInvadersSkills;
            default:
                return string.Empty;
        }
    }

    public static string GetDescriptionByBuildingBonusType(DictionaryInfo.BuildingBonusType type)
    {
        switch (type)
        {
            case DictionaryInfo.BuildingBonusType.UnitsTrainingSpeedUp:
                return Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_MilitaryBlock[1];
            case DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining:
                return Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_MilitaryBlock[2];
            case DictionaryInfo.BuildingBonusType.UnitsInMarch:
                return Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_MilitaryBlock[3];
            case DictionaryInfo.BuildingBonusType.MarchesNumber:
                return Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_MilitaryBlock[4];
            case DictionaryInfo.BuildingBonusType.HospitalCapacity:
                return Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_MilitaryBlock[5];
            case DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements:
                return Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_MilitaryBlock[6];
            case DictionaryInfo.BuildingBonusType.DefenceCityBonus:
                return Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_MilitaryBlock[7];
            case DictionaryInfo.BuildingBonusType.IncreasedRadarRange:
                return Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_MilitaryBlock[8];
            case DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp:
                return Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistics_ConvoysBlock[1];
            case DictionaryInfo.BuildingBonusType.MarchSpeedup:
                return Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistics_ConvoysBlock[2];
            case DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee:
                return Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistics_ConvoysBlock[3];
            case DictionaryInfo.BuildingBonusType.CraftSpeed:
                return Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_CommonBlock[1];
            case DictionaryInfo.BuildingBonusType.ResearchSpeed:
                return Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_CommonBlock[2];
            case DictionaryInfo.BuildingBonusType.HeroXpGainBonus:
                return Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_CommonBlock[3];
            case DictionaryInfo.BuildingBonusType.JewelryMaxQuality:
                return Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_CommonBlock[4];
            case DictionaryInfo.BuildingBonusType.JewelryGemFusingSpeed:
                return Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_CommonBlock[5];
            default:
                return string.Format("@{0}@", type);
        }
    }


    /// <summary>
    /// Splits a dotted key at its first dot, so "Common.Units" gives category "Common" and word
    /// "Units". A key with no dot leaves word empty and so returns an empty string. A key such as
    /// "A.B.C" gives word "B.C", which cannot name a method and also returns empty. A null value
    /// throws at IndexOf.
    /// </summary>
    public static string Translate(string value)
    {
        var dotIndex = value.IndexOf('.');
        string category = value;
        string word = string.Empty;
        if (dotIndex != -1)
        {
            category = value.Substring(0, dotIndex);
            word = value.Substring(dotIndex + 1);
        }
        return Translate(category, word);
    }

    /// <summary>
    /// Like GetLocalizationText, but only methods returning string are accepted and there is no
    /// list indexing; null or empty arguments return empty before any initialization.
    /// </summary>
    public static string Translate(string category, string word)
    {
        if (string.IsNullOrEmpty(category) || string.IsNullOrEmpty(word))
        {
            return string.Empty;
        }
        LanguageInitializer.Init(null);
        //Language constructor has been called after Init, otherwise it won't contain current language
        var lang = typeof(Language);
        // GetField(string) finds only public fields and matches the name with case, so category
        // must match the field name exactly.
        var menu = lang.GetField(category);
        if (menu == null || !menu.IsStatic)
        {
            return string.Empty;
        }
        var obj = menu.GetValue(null);
        if (obj == null)
        {
            return string.Empty;
        }
        var config = obj.GetType().GetMethod(word);
        // A JSONArray-returning word, which GetLocalizationText accepts, yields an empty string
        // here.
        if (config == null || config.ReturnType != typeof(string))
        {
            return string.Empty;
        }
        // Invoke passes no arguments, so the named method must be parameterless or Invoke throws.
        var result = (string)config.Invoke(obj, null);
        return result;
    }
}
