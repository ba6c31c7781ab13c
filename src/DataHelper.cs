/*
 * Static lookups and calculations that turn the live game state under CoreBase.Game (user, cities,
 * heroes, boosts, researches) and the static game dictionary into values the client shows or
 * checks: bonuses, prices, times, counts, names and icon paths. Most methods resolve a city
 * through GetCity, where an id of zero or less means the user's current city, and then scan that
 * city's dictionaries. Bonus figures are percentages summed from several sources (buildings, hero
 * skills, armor and jewels, researches, boosts, dignity, city skins, competitions) and applied at
 * the end as multipliers or divisors. Upgrade checks all go through an Obtains record: its Virtual
 * condition supplies prices, requirements and time, and the IsProblem overloads reduce it to what
 * the user lacks. The class keeps no state except a lazily resolved colors helper, so every call
 * reads the current game data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using UnityEngine;

using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

using Veltelix.Framework;

using Data;


/// <summary>
/// Also holds extension methods on BuildingData, dictionary buildings and levels, units, heroes and
/// location types, so many members here are called elsewhere as if they were instance methods.
/// </summary>
public static class DataHelper
{
    #region Watchtowerkey
    /// <summary>
    /// Watchtower levels at which more detail of an incoming march may be shown; a caller passes
    /// one of these to CanShowMarchValue, which compares it with the level of the march city's
    /// highest-level watchtower.
    /// </summary>
    public const int WATCHTOWER_LEVEL_CAN_SHOW_MARCH = 0;
    public const int WATCHTOWER_LEVEL_MARCH_USER_NAME = 3;
    public const int WATCHTOWER_LEVEL_MARCH_ARRIVE_TIME = 5;
    public const int WATCHTOWER_LEVEL_MARCH_ARMY = 7;
    public const int WATCHTOWER_LEVEL_MARCH_ARMY_LOW_DETAIL = 9;
    public const int WATCHTOWER_LEVEL_MARCH_ARMY_MID_DETAIL = 11;
    public const int WATCHTOWER_LEVEL_CAN_SHOW_HERO = 13;
    public const int WATCHTOWER_LEVEL_MARCH_ARMY_HIGH_DETAIL = 15;
    public const int WATCHTOWER_LEVEL_MARCH_BONUSES = 17;
    #endregion

    /// <summary>
    /// Resolved from IoCSetup on the first GetPresentDescription call and then reused; no other
    /// member here assigns it.
    /// </summary>
    private static IColorsHelper colorsHelper;

    /// <summary>
    /// Both properties read through CoreBase.Game on every access, so they always reflect the
    /// currently loaded dictionary and user; nothing is cached here.
    /// </summary>
    public static DictionaryInfo.Dictionary Dictionary { get { return CoreBase.Game.Dictionary; } }
    public static User User { get { return CoreBase.Game.User; } }

    /// <summary>
    /// Resolves a city for most helpers below. An id of zero or less selects the user's current
    /// city, so callers passing a default of 0 or -1 get the current city, while a positive id goes
    /// straight to User.GetCity.
    /// </summary>
    public static CityData GetCity(int id = 0)
    {
        // With no game or user loaded, a CityData built with id -1 is returned instead of null, so
        // callers always receive an object.
        if (CoreBase.Game == null ||
            CoreBase.Game.User == null)
        {
            return new CityData(-1);
        }

        if (id <= 0)
        {
            id = CoreBase.Game.User.CurrentCityId;
        }

        return CoreBase.Game.User.GetCity(id);
    }

    /// <summary>
    /// Builds the display label of a reward from its type: fixed localized words for currencies and
    /// points, a localized item or unit name looked up by id, and for materials the name followed
    /// by a colored class label in parentheses. Present types not handled in the switch fall back
    /// to the enum name.
    /// </summary>
    public static string GetPresentDescription(PresentData present)
    {
        // Resolved here, on first use, because only the material branch needs the colors.
        if (colorsHelper == null)
        {
            colorsHelper = IoCSetup.Resolve<IColorsHelper>();
        }

        switch (present.Type)
        {
            case PresentType.Experience:
                return Language.Common.Experience;
            case PresentType.Gold:
                return Language.Common.Gold;
            case PresentType.Item:
                return Language.Items.Name[present.ItemId];
            case PresentType.Resource:
                switch (present.Resource)
                {
                    case ResourceType.Wood:
                        return Language.Common.Wood;
                    case ResourceType.Stone:
                        return Language.Common.Stone;
                    case ResourceType.Metal:
                        return Language.Common.Metal;
                    case ResourceType.Food:
                        return Language.Common.Food;
                    case ResourceType.Silver:
                        return Language.Common.Silver;
                }
                // A resource kind outside the five listed gives an empty label rather than the
                // enum name.
                return String.Empty;
            case PresentType.Unit:
                string unitName = GetUnitName((UnitId)present.UnitId);
                // When the localized unit name is null or empty, the name stored in the game
                // dictionary entry for that unit id is used instead.
                if (String.IsNullOrEmpty(unitName))
                {
                    unitName = CoreBase.Game.Dictionary.Units[present.UnitId].Name.ToString();
                }
                return unitName;
            case PresentType.Material:
                switch(present.MaterialClassType)
                {
                    case MaterialClassType.Legendary:
                        // Every material class builds the same string and differs only in which
                        // colors helper method supplies the color; the class label is indexed by
                        // the enum's integer value, giving name + "[-] " + color + "(" + label +
                        // ")".
                        return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetLegendaryColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
                    case MaterialClassType.Epic:
                        return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetEpicColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
                    case MaterialClassType.Magic:
                        return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetMagicColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
                    case MaterialClassType.Unusual:
                        return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetUnusualColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
                    case MaterialClassType.Usual:
                        return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetUsualColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
                    case MaterialClassType.Simple:
                        return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetSimpleColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
                }
                return String.Empty;
            case PresentType.VipPoints:
                return Language.Bank_Dialog.VipPoints;
            case PresentType.LoyaltyPoints:
                return Language.Common.PointsOfLoyalty;
            case PresentType.ValourPoints:
                return Language.Common.PointsOfValour;
        }

        return present.Type.ToString();
    }

    /// <summary>
    /// Picks the smallest item that covers a value: the list is sorted ascending by Value, the
    /// first item whose Value reaches the request is returned, and the largest item is returned
    /// when none does. With values 10, 50 and 100, a request of 40 returns the 50 item and a
    /// request of 500 returns the 100 item.
    /// </summary>
    public static DictionaryInfo.Item FindSuitableItem(List<DictionaryInfo.Item> list, float value)
    {
        // Sorts the caller's list in place, so the list stays reordered after the call returns.
        list.Sort(delegate(DictionaryInfo.Item it1, DictionaryInfo.Item it2) { return it1.Value - it2.Value; });

        for (int i = 0; i < list.Count; i++)
        {
            DictionaryInfo.Item item = list[i];
            if (item.Value < value)
            {
                continue;
            }

            return item;
        }

        // Reached only when every item is below the request; the list must be non-empty, since an
        // empty list makes this index -1.
        return list[list.Count - 1];
    }

    public static string GetLanguage()
    {
        return LanguageInitializer.currentLang;
    }

    #region Wonders
    /// <summary>
    /// Maps the kingdom to its wonder type through KingdomManager and then looks that wonder up;
    /// both lookups index directly, so the kingdom and its wonder type must be known.
    /// </summary>
    public static DictionaryInfo.Wonder GetWonderByKingdom(int kingdomId)
    {
        return CoreBase.Game.Dictionary.Wonders[CoreBase.Game.KingdomManager.KingdomsById[kingdomId].WonderType];
    }

    public static DictionaryInfo.Wonder GetWonderById(int wonderId)
    {
        return CoreBase.Game.Dictionary.Wonders[wonderId];
    }
    #endregion

    /// <summary>
    /// Parses a colon-separated coordinate message such as "12:34" or "12:34:2" into a Point. With
    /// only two parts the third coordinate is the kingdom of the user's current city; fewer than
    /// two parts gives null, and a non-numeric part makes Convert.ToInt32 throw a FormatException.
    /// </summary>
    public static Point GetPointFromMessage(object param)
    {
        string[] args = param.ToString().Split(':');

        if (args.Length < 2)
        {
            return null;
        }

        int x = Convert.ToInt32(args[0]);
        int y = Convert.ToInt32(args[1]);
        int z = args.Length > 2 ? Convert.ToInt32(args[2]) : CoreBase.Game.User.CurrentCity.KingdomId;

        return new Point(x, y, z);
    }

    #region Alliance
    /// <summary>
    /// Reads a crest string of four semicolon-separated indexes (background, style, color, opacity)
    /// and resolves an icon asset and a form asset. The stored indexes sit one below the dictionary
    /// keys, so "3;0;5;1" looks up icon key 4, color key 6, and form key 1 inside that color.
    /// Returns false on a missing, empty or unknown part; both outputs start null, and iconURL may
    /// already be filled when the later color or form lookup fails.
    /// </summary>
    public static bool GetAllianceCrest(string crest, out string iconURL, out string formURL)
    {
        iconURL = null;
        formURL = null;
        if (String.IsNullOrEmpty(crest))
        {
            return false;
        }

        string[] parts = crest.Split(';');
        if (parts.Length != 4)
        {
            return false;
        }

        // backgrounds
        string background  = parts[0];
        string backStyle   = parts[1];
        string backColor   = parts[2];
        string backOpacity = parts[3];
        // The opacity part is only checked for presence; its value feeds neither output.
        if (background.Length <= 0 || backStyle.Length <= 0 || backColor.Length <= 0 || backOpacity.Length <= 0)
        {
            return false;
        }

        // icon
        int backIconKey = Convert.ToInt32(background) + 1;
        if (!CoreBase.Game.Dictionary.AllianceCrestsIcons.ContainsKey(backIconKey))
        {
            CoreBase.LogWarning("Error - can't find icon key " + backIconKey + " in crests collections!");
            return false;
        }

        iconURL = CoreBase.Game.Dictionary.AllianceCrestsIcons[backIconKey].AssetId;

        // setup backgrounds.
        int backColorKey = Convert.ToInt32(backColor) + 1;
        if (!CoreBase.Game.Dictionary.AllianceCrestsColors.ContainsKey(backColorKey))
        {
            CoreBase.LogWarning("Error - can't find color key " + backColorKey + " in crests collections!");
            return false;
        }

        // The form is looked up inside the chosen color's entry, so the same style index can
        // resolve to a different asset for each color.
        CrestColor info = ((CrestColor)CoreBase.Game.Dictionary.AllianceCrestsColors[backColorKey]);

        int backStyleKey = Convert.ToInt32(backStyle) + 1;
        if (!info.Forms.ContainsKey(backStyleKey))
        {
            CoreBase.LogWarning("Error - can't find form key " + backStyleKey + " in crests collections!");
            return false;
        }

        formURL = info.Forms[backStyleKey].AssetId;

        return true;
    }
    #endregion

    #region Hero skills
    /// <summary>
    /// Sums the bonus of one character type over every armor the current city's hero wears, each
    /// armor contributing its own boost plus its jewels. Returns 0 when the current city has no
    /// hero or the hero wears no armor.
    /// </summary>
    public static float GetArmorBonus(CharacterType ct)
    {
        if (CoreBase.Game.User.CurrentCity.Hero == null ||
            CoreBase.Game.User.CurrentCity.Hero.Armors.Count == 0)
        {
            return 0;
        }

        float value = 0;

        List<ArmorData> armors = CoreBase.Game.User.CurrentCity.Hero.Armors.List;
        for (int i = 0; i < armors.Count; i++)
        {
            ArmorData data = armors[i];
            value += GetArmorBonus(data, ct);
        }
        return value;
    }

    /// <summary>
    /// Lazy iterator: the hero checks and the armor list are read only when the caller enumerates,
    /// and only armors whose bonus for the type is positive are yielded, each paired with that
    /// bonus.
    /// </summary>
    public static IEnumerable<KeyValuePair<ArmorData, float>> GetArmorsWithBonus(CharacterType ct)
    {
        if (CoreBase.Game.User.CurrentCity.Hero == null ||
            CoreBase.Game.User.CurrentCity.Hero.Armors.Count == 0)
        {
            yield break;
        }

        var armors = CoreBase.Game.User.CurrentCity.Hero.Armors.List;
        for (int i = 0; i < armors.Count; i++)
        {
            ArmorData armor = armors[i];
            var value = GetArmorBonus(armor, ct);
            if (value > 0)
            {
                yield return new KeyValuePair<ArmorData, float>(armor, value);
            }
        }
    }

    /// <summary>
    /// Per-armor total for one type: the dictionary armor's boost for the armor's material class,
    /// plus the matching boost of each jewel set in it.
    /// </summary>
    private static float GetArmorBonus(ArmorData armor, CharacterType ct)
    {
        float value = 0;

        DictionaryInfo.Armor info;
        if (!CoreBase.Game.Dictionary.Armors.TryGetValue(armor.Id, out info))
        {
            CoreBase.LogError("Failed to find armor in dictionary: {0}", armor.Key);
        }

        value += info.GetBoostsValue(armor.ClassType, ct);

        for (int i = 0; i < armor.Jewels.Count; i++)
        {
            ArmorJewelData jewel = armor.Jewels[i];
            value += GetJewelBonus(jewel, ct);
        }

        return value;
    }

    /// <summary>
    /// Returns the value of the first boost of the requested type in the jewel's class entry; a
    /// missing jewel, a missing class entry or no matching boost all give 0, and a second boost of
    /// the same type in the list is not added.
    /// </summary>
    private static float GetJewelBonus(ArmorJewelData data, CharacterType ct)
    {
        DictionaryInfo.Jewel jewelInfo;
        if(!CoreBase.Game.Dictionary.Jewels.TryGetValue(data.JewelryType, out jewelInfo))
        {
            return 0f;
        }

        if(!jewelInfo.JewelsBoosts.ContainsKey(data.ClassType))
        {
            return 0f;
        }

        List<JewelBoost> jewelBoost = jewelInfo.JewelsBoosts[data.ClassType];

        for (int i = 0; i < jewelBoost.Count; i++)
        {
            if (jewelBoost[i].Type == ct)
            {
                return jewelBoost[i].Value;
            }
        }

        return 0f;
    }

    /// <summary>
    /// Collects every character-type bonus of one armor into a new dictionary: material-class
    /// boosts first, then each jewel's boosts on top, adding values that share a type. An armor
    /// boost of 5 and a jewel boost of 3 for AttackBonus give AttackBonus 8.
    /// </summary>
    public static Dictionary<CharacterType, float> GetArmorBonuses(ArmorData armor)
    {
        Dictionary<CharacterType, float> values = new Dictionary<CharacterType, float>();

        DictionaryInfo.Armor info;
        if (!CoreBase.Game.Dictionary.Armors.TryGetValue(armor.Id, out info))
        {
            CoreBase.LogError("Failed to find armor in dictionary: {0}", armor.Key);
        }

        foreach (var materialInfo in info.GetBoostsByMaterialClassType(armor.ClassType))
        {
            if (values.ContainsKey(materialInfo.Type))
            {
                values[materialInfo.Type] += materialInfo.Value;
            }
            else
            {
                values[materialInfo.Type] = materialInfo.Value;
            }
        }

        for (int i = 0; i < armor.Jewels.Count; i++)
        {
            ArmorJewelData jewel = armor.Jewels[i];
            GetJewelBonuses(jewel, values);
        }

        return values;
    }

    /// <summary>
    /// Unlike GetJewelBonus, adds every boost in the class entry rather than the first of one type,
    /// accumulating into the caller's dictionary; a missing jewel or class entry leaves it
    /// unchanged.
    /// </summary>
    private static void GetJewelBonuses(ArmorJewelData data, Dictionary<CharacterType, float> dict)
    {
        DictionaryInfo.Jewel jewelInfo;
        if (!CoreBase.Game.Dictionary.Jewels.TryGetValue(data.JewelryType, out jewelInfo))
        {
            return;
        }

        if (!jewelInfo.JewelsBoosts.ContainsKey(data.ClassType))
        {
            return;
        }

        List<JewelBoost> jewelBoost = jewelInfo.JewelsBoosts[data.ClassType];

        for (int i = 0; i < jewelBoost.Count; i++)
        {
            JewelBoost boost = jewelBoost[i];
            if (dict.ContainsKey(boost.Type))
            {
                dict[boost.Type] += boost.Value;
            }
            else
            {
                dict[boost.Type] = boost.Value;
            }
        }
    }

    /// <summary>
    /// Converts by enum name: the two march-speed types are mapped explicitly, any other
    /// CharacterType whose name also exists in HeroSkillsType is parsed into that member, and the
    /// rest give Unknown. Renaming a member in either enum therefore changes the result to Unknown
    /// without any compile error.
    /// </summary>
    public static HeroSkillsType ToHeroSkill(this CharacterType type)
    {
        // In admin they are named differently
        if (type == CharacterType.HorsemenMarchSpeed)
        {
            return HeroSkillsType.HorsemenMarchSpeedBonus;
        }
        if (type == CharacterType.CavalryMarchSpeed)
        {
            return HeroSkillsType.CavalryMarchSpeedBonus;
        }

        // Some match, others don't.
        if (!Enum.IsDefined(typeof(HeroSkillsType), type.ToString()))
        {
            return HeroSkillsType.Unknown;
        }

        return (HeroSkillsType)Enum.Parse(typeof(HeroSkillsType), type.ToString());
    }
    #endregion

    #region Buildings
    /// <summary>
    /// Adds one bonus over all buildings of a type in the given city (0 or less means the current
    /// one), each at its current level. Unlike the GetBuildingBonus overload that takes a type,
    /// this works for any city.
    /// </summary>
    public static float GetBuildingBonusSum(DictionaryInfo.BuildingType type, DictionaryInfo.BuildingBonusType bonus, int cityId)
    {
        var buildings = GetBuildingsByType(type, cityId);

        float value = 0;
        foreach (var b in buildings)
        {
            value += GetBuildingBonus(b, bonus);
        }

        return value;
    }

    /// <summary>
    /// Reads one bonus from the building's current level entry; a null building, a missing level
    /// entry or a level without that bonus all give 0.
    /// </summary>
    public static float GetBuildingBonus(BuildingData building, DictionaryInfo.BuildingBonusType bonus)
    {
        if (building == null)
        {
            return 0;
        }

        DictionaryInfo.BuildingLevel level = building.CurrentLevelBuilding;
        if (level == null)
        {
            return 0;
        }

        return (float)(level.Bonuses.ContainsKey(bonus) ? level.Bonuses[bonus] : 0d);
    }

    /// <summary>
    /// Sums a bonus over buildings of the type in the current city only. A positive cityId that is
    /// not the current city returns 0 rather than looking that city up; 0 or the current city's id
    /// proceeds.
    /// </summary>
    public static float GetBuildingBonus(DictionaryInfo.BuildingType type, DictionaryInfo.BuildingBonusType bonus, int cityId = 0)
    {
        var city = CoreBase.Game.User.CurrentCity;
        if(cityId > 0 && city.Id != cityId)
        {
            return 0;
        }

        float bonusValue = 0f;
        foreach (var building in CoreBase.Game.User.CurrentCity.Buildings)
        {
            BuildingData b = building.Value;

            if (b.Building.Type != type)
            {
                continue;
            }

            DictionaryInfo.BuildingLevel level = b.CurrentLevelBuilding;
            if (level == null)
            {
                continue;
            }

            bonusValue += (float)(level.Bonuses.ContainsKey(bonus) ? level.Bonuses[bonus] : 0);
        }

        return bonusValue;
    }

    /// <summary>
    /// True only for the five hourly production bonuses.
    /// </summary>
    public static bool IsProductionBonus(DictionaryInfo.BuildingBonusType bonus)
    {
        switch (bonus)
        {
            case DictionaryInfo.BuildingBonusType.FoodProductionHour:
            case DictionaryInfo.BuildingBonusType.WoodProductionHour:
            case DictionaryInfo.BuildingBonusType.StoneProductionHour:
            case DictionaryInfo.BuildingBonusType.MetalProductionHour:
            case DictionaryInfo.BuildingBonusType.SilverProductionHour:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Value of the user's active boost of the type, or 0 when none is active.
    /// </summary>
    public static float GetBoostBonus(BoostType type)
    {
        BoostData data;
        if (!CoreBase.Game.User.Boosts.TryGetValue(type, out data))
        {
            return 0;
        }

        return (float)data.Value;
    }

    /// <summary>
    /// Sums active boosts for several types; a missing boost counts as 0, and an empty argument
    /// list gives 0.
    /// </summary>
    public static float GetBoostBonuses(params BoostType[] types)
    {
        float result = 0;
        foreach (var type in types)
        {
            BoostData data;
            if (!CoreBase.Game.User.Boosts.TryGetValue(type, out data))
            {
                result += 0;
                continue;
            }

            result += (float)data.Value;
        }

        return result;
    }

    /// <summary>
    /// Looks up the boost granted by the user's assigned dignity; no dignity, or no boost of that
    /// type in it, gives 0. The assigned dignity id is indexed directly, so it must exist in
    /// Dictionary.Dignities.
    /// </summary>
    public static float GetDignityBonus(BoostType type)
    {
        if (CoreBase.Game.User.AssignedDignity == null)
        {
            return 0;
        }

        VipLevelBoostData data;
        if (!CoreBase.Game.Dictionary.Dignities[CoreBase.Game.User.AssignedDignity.DignityId].Boosts.TryGetValue(type, out data))
        {
            return 0;
        }

        return data.BoostValue;
    }

    /// <summary>
    /// Adds three percentage sources for unit upkeep reduction, two boosts and the hero's upkeep
    /// skill; the caller applies the resulting percent.
    /// </summary>
    public static float GetUsageReduceFoodBonus()
    {
        float boostBonus =
            GetBoostBonus(BoostType.UnitUpkeepDecrease) +
            GetBoostBonus(BoostType.UnitUpkeepDecreaseAll) +
            GetHeroBonusValue(HeroSkillsType.UpkeepDecrease);

        return boostBonus;

    }

    /// <summary>
    /// Maximum number of simultaneous marches: the command center's march-count bonus plus two
    /// research values, each truncated to int before adding. 3 from buildings and research values 1
    /// and 1 give 5.
    /// </summary>
    public static int GetMaxMarch(int cityId = 0)
    {
        // Buildings
        int bonus = (int)GetBuildingBonus(DictionaryInfo.BuildingType.CommandCenter, DictionaryInfo.BuildingBonusType.MarchesNumber, cityId);

        // Researches
        int researchBonus = (int)GetUserResearchValue(ResearchType.MarchesCount1);
        researchBonus += (int)GetUserResearchValue(ResearchType.MarchesCount2);
        return bonus + researchBonus;
    }

    /// <summary>
    /// For an Assault march the limit is the room left in the assault (MaxUnits minus
    /// CurrentUnits); for any other type it is the military block's base capacity raised by the
    /// hero, armor and research percentages, so 5000 with 20 percent gives 6000. Either value is
    /// rounded and then capped by GetMaxMarchUnit for an assault carriage.
    /// </summary>
    public static int GetMaxAssaultParty(AssaultData assaultData, MarchType marchType, int cityId = 0)
    {
        float value;

        if (marchType == MarchType.Assault)
        {
            value = (assaultData.MaxUnits - assaultData.CurrentUnits);
        }
        else
        {
            // Reads the current city explicitly, so cityId affects only the cap applied below.
            value = GetBuildingBonus(DictionaryInfo.BuildingType.MilitaryBlock, DictionaryInfo.BuildingBonusType.AssaultMaxUnits, CoreBase.Game.User.CurrentCity.Id);

            float bonus = GetHeroBonusValue(HeroSkillsType.AssaultDonations);
            bonus += GetArmorBonus(CharacterType.AssaultDonations);
            bonus += GetUserResearchValue(ResearchType.AssaultCreator);

            value *= 1 + bonus * 0.01f;
        }

        return Math.Min(GetMaxMarchUnit(MarchType.AssaultCarriage, cityId), Mathf.RoundToInt(value));
    }

    /// <summary>
    /// March unit capacity: the command center's units-in-march bonus scaled by the two march
    /// capacity boosts. 1000 with boosts of 10 and 15 gives 1000 × 1.25 = 1250, rounded to int; the
    /// marchType argument does not change the result.
    /// </summary>
    public static int GetMaxMarchUnit(MarchType marchType, int cityId = 0)
    {
        float bonus;

        // Boosts
        bonus = GetBoostBonus(BoostType.MarchCapacityBonus) + GetBoostBonus(BoostType.MarchCapacityBonusAll);

        float value = GetBuildingBonus(DictionaryInfo.BuildingType.CommandCenter, DictionaryInfo.BuildingBonusType.UnitsInMarch, cityId);
        return Mathf.RoundToInt(value * (1 + (bonus * 0.01f)));
    }

    /// <summary>
    /// A city without a castle allows no residential buildings.
    /// </summary>
    public static int GetMaxResidentalBuildingsCount(int cityId = 0)
    {
        CityData city = GetCity(cityId);
        if (city.Castle == null)
        {
            return 0;
        }

        int count = 0;

        return count != 0 ? count : 99;
    }

    /// <summary>
    /// Multiplier applied to a unit's training cost: the hero's cost skill plus the research
    /// matching the unit's type and tier, turned into 1 / (1 + percent / 100). 10 from the hero and
    /// 15 from research give 1 / 1.25 = 0.8; types or tiers outside the switch use the hero part
    /// alone.
    /// </summary>
    public static float GetTrainCostBonus(DictionaryInfo.Unit unit)
    {
        // Hero
        float bonus = GetHeroBonusValue(HeroSkillsType.TrainCostBonus);

        // Research
        switch(unit.Type)
        {
            case UnitType.Spearman:
                switch(unit.Tier)
                {
                    case UnitTier.T1:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostSpearmanT1);
                        break;
                    case UnitTier.T2:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostSpearmanT2);
                        break;
                    case UnitTier.T3:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostSpearmanT3);
                        break;
                    case UnitTier.T4:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostSpearmanT4);
                        break;
                }
                break;
            case UnitType.Swordsman:
                switch (unit.Tier)
                {
                    case UnitTier.T1:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostSwordsmenT1);
                        break;
                    case UnitTier.T2:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostSwordsmenT2);
                        break;
                    case UnitTier.T3:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostSwordsmenT3);
                        break;
                    case UnitTier.T4:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostSwordsmenT4);
                        break;
                }
                break;
            case UnitType.Archer:
                switch (unit.Tier)
                {
                    case UnitTier.T1:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostArcherT1);
                        break;
                    case UnitTier.T2:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostArcherT2);
                        break;
                    case UnitTier.T3:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostArcherT3);
                        break;
                    case UnitTier.T4:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostArcherT4);
                        break;
                }
                break;
            case UnitType.Scout:
                switch (unit.Tier)
                {
                    case UnitTier.T1:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostScoutT1);
                        break;
                    case UnitTier.T2:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostScoutT2);
                        break;
                    case UnitTier.T3:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostScoutT3);
                        break;
                    case UnitTier.T4:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostScoutT4);
                        break;
                }
                break;
            case UnitType.Cavalry:
                switch (unit.Tier)
                {
                    case UnitTier.T1:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostCavalryT1);
                        break;
                    case UnitTier.T2:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostCavalryT2);
                        break;
                    case UnitTier.T3:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostCavalryT3);
                        break;
                    case UnitTier.T4:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostCavalryT4);
                        break;
                }
                break;
            case UnitType.Ram:
                switch (unit.Tier)
                {
                    case UnitTier.T1:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostRamT1);
                        break;
                    case UnitTier.T2:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostRamT2);
                        break;
                    case UnitTier.T3:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostRamT3);
                        break;
                    case UnitTier.T4:
                        bonus += GetUserResearchValue(ResearchType.ReduceTrainingCostRamT4);
                        break;
                }
                break;
        }

        // Dividing instead of subtracting keeps the multiplier above 0 for any positive bonus: 100
        // percent halves the cost rather than making it free.
        return 1 / (1 + bonus * 0.01f);
    }

    /// <summary>
    /// Bookmark stored for exactly this point, or null when there is no user or no bookmark there.
    /// </summary>
    public static BookmarkData GetBookmark(Point point)
    {
        if (User == null)
        {
            return null;
        }

        BookmarkData result;
        User.BookmarksByPoint.TryGetValue(point, out result);
        return result;
    }

    /// <summary>
    /// Resolves the city's type and then finds the dictionary building of that type for it; the
    /// city is fetched directly, so cityId must belong to the user.
    /// </summary>
    public static DictionaryInfo.Building GetBuildingInfo(DictionaryInfo.BuildingType type, int cityId)
    {
        CityData city = CoreBase.Game.User.GetCity(cityId);
        return GetBuildingInfo(type, city.Type);
    }

    /// <summary>
    /// Scans all dictionary buildings and returns the first whose city type and building type both
    /// match, or null; the default city type is the stronghold.
    /// </summary>
    public static DictionaryInfo.Building GetBuildingInfo(DictionaryInfo.BuildingType type, CityType cityType = CityType.CityType_Stronghold)
    {
        foreach (var kvp in Dictionary.Buildings)
        {
            if (kvp.Value.CityType != cityType)
            {
                continue;
            }

            if (kvp.Value.Type != type)
            {
                continue;
            }

            return kvp.Value;
        }

        return null;
    }

    /// <summary>
    /// True only when the city's building under this key is the same object as the argument, so a
    /// copy or a queued entry with the same key counts as not built.
    /// </summary>
    public static bool IsBuilded(BuildingData building)
    {
        if (building == null)
        {
            return false;
        }

        CityData city = GetCity(building.CityId);

        if (!city.Buildings.ContainsKey(building.Key))
        {
            return false;
        }

        return city.Buildings[building.Key] == building;
    }

    /// <summary>
    /// Direct lookup by key in the city's built buildings; the construction-queue and
    /// demolition-queue getters below do the same on their dictionaries. A missing key gives null,
    /// and the default cityId of -1 selects the current city.
    /// </summary>
    public static BuildingData GetBuildingData(string key, int cityId = -1, bool forAllianceCity = false)
    {
        CityData city = GetCity(cityId);

        return city.Buildings.ContainsKey(key) ? city.Buildings[key] : null;
    }

    public static BuildingData GetBuildingQueueData(string queueKey, int cityId = -1, bool forAllianceCity = false)
    {
        CityData city = GetCity(cityId);

        return city.BuildingsQueue.ContainsKey(queueKey) ? city.BuildingsQueue[queueKey] : null;
    }

    public static BuildingData GetBuildingDestroyData(string destroyKey, int cityId = -1)
    {
        CityData city = GetCity(cityId);

        return city.DestroyQueue.ContainsKey(destroyKey) ? city.DestroyQueue[destroyKey] : null;
    }

    /// <summary>
    /// Unlike GetBuildingQueueData, which looks up by queue key, this scans the construction queue
    /// for an entry whose building key matches and returns the first.
    /// </summary>
    public static BuildingData GetQueueBuilding(string buildingKey, int cityId = -1, bool forAllianceCity = false)
    {
        CityData city = GetCity(cityId);
        foreach (var building in city.BuildingsQueue)
        {
            if (building.Value.Key != buildingKey)
            {
                continue;
            }

            return building.Value;
        }

        return null;
    }

    /// <summary>
    /// Same search as GetQueueBuilding, over the demolition queue.
    /// </summary>
    public static BuildingData GetDestroyBuilding(string buildingKey, int cityId = -1)
    {
        CityData city = GetCity(cityId);

        foreach (var building in city.DestroyQueue)
        {
            if (building.Value.Key != buildingKey)
            {
                continue;
            }

            return building.Value;
        }

        return null;
    }

    /// <summary>
    /// Collects the city's buildings with the given dictionary id and sorts them by level, highest
    /// first, so index 0 is the highest-level copy. The default cityId is 1, a concrete city id
    /// rather than the current city.
    /// </summary>
    public static List<BuildingData> GetBuildingsById(int id, int cityId = 1)
    {
        List<BuildingData> list = new List<BuildingData>();

        CityData city = GetCity(cityId);

        foreach (var building in city.Buildings)
        {
            if (building.Value.Id != id)
            {
                continue;
            }

            list.Add(building.Value);
        }

        list.Sort(delegate(BuildingData it1, BuildingData it2) { return it2.Level - it1.Level; });

        return list;
    }

    /// <summary>
    /// First building standing at the placement id, or null.
    /// </summary>
    public static BuildingData GetBuildingByPlacementId(int placementId, int cityId = 1)
    {
        CityData city = GetCity(cityId);

        foreach (var building in city.Buildings)
        {
            if (building.Value.PlacementId != placementId)
            {
                continue;
            }

            return building.Value;
        }

        return null;
    }

    /// <summary>
    /// Highest-level building with the id, relying on the descending sort in GetBuildingsById.
    /// </summary>
    public static BuildingData GetBuildingById(int id, int cityId = 1)
    {
        List<BuildingData> list = GetBuildingsById(id, cityId);

        return list.Count > 0 ? list[0] : null;
    }

    /// <summary>
    /// True as soon as any building in the city (default current) has the id.
    /// </summary>
    public static bool IsBuildingIdExists(int id, int cityId = 0)
    {
        CityData city = GetCity(cityId);

        foreach (var building in city.Buildings)
        {
            if (building.Value.Id != id)
            {
                continue;
            }

            return true;
        }

        return false;
    }

    public static bool IsUserLevelSatisfy(int cityId, int level, DictionaryInfo.Building b)
    {
        return true;
    }

    /// <summary>
    /// Like GetBuildingsById but matches on the dictionary building type, skipping buildings
    /// without dictionary info; also sorted by level, highest first.
    /// </summary>
    public static List<BuildingData> GetBuildingsByType(DictionaryInfo.BuildingType type, int cityId = 0)
    {
        CityData city = GetCity(cityId);

        List<BuildingData> list = new List<BuildingData>();

        foreach (var building in city.Buildings)
        {
            DictionaryInfo.Building info = building.Value.Building;
            if (info == null)
            {
                continue;
            }

            if (info.Type != type)
            {
                continue;
            }

            list.Add(building.Value);
        }

        list.Sort(delegate(BuildingData it1, BuildingData it2) { return it2.Level - it1.Level; });

        return list;
    }

    /// <summary>
    /// First foreign march of the type headed to the current city's coordinates; the city argument
    /// only supplies the collection that is scanned.
    /// </summary>
    public static ForeignMarchData GetMarchByType(CityData city, MarchType type)
    {
        foreach (KeyValuePair<string, ForeignMarchData> p in city.ForeignMarch)
        {
            if (!IsForeignMarchComeToMe(p.Value))
            {
                continue;
            }

            if (p.Value.Type != type)
            {
                continue;
            }

            return p.Value;
        }

        return null;
    }

    /// <summary>
    /// Highest-level building of the type, or null when there is none.
    /// </summary>
    public static BuildingData GetBuildingByType(DictionaryInfo.BuildingType type, int cityId = 0)
    {
        var list = GetBuildingsByType(type, cityId);
        if(list == null)
        {
            return null;
        }

        return list.Count > 0 ? list[0] : null;
    }

    /// <summary>
    /// True when the building key appears in the city's construction queue.
    /// </summary>
    public static bool IsBuildingInQueue(string buildingKey, int cityId = 0)
    {
        return GetQueueBuilding(buildingKey, cityId) != null;
    }

    /// <summary>
    /// Resource buildings and barracks share one pool: the maximum residential count minus all
    /// food, wood, metal, stone and barracks buildings, so a maximum of 20 with 4 food, 3 wood, 2
    /// stone, 1 metal and 2 barracks leaves 8. Any other type is limited to one, so the result is 1
    /// minus its count: 1 when absent, 0 when built.
    /// </summary>
    public static int AvailableBuildingsForType(DictionaryInfo.BuildingType type, int cityId)
    {
        switch (type)
        {
            case DictionaryInfo.BuildingType.Barracks:
            case DictionaryInfo.BuildingType.Food:
            case DictionaryInfo.BuildingType.Wood:
            case DictionaryInfo.BuildingType.Stone:
            case DictionaryInfo.BuildingType.Metal:
                int limit = GetMaxResidentalBuildingsCount(cityId);

                limit -= GetBuildingsByType(DictionaryInfo.BuildingType.Food, cityId).Count;
                limit -= GetBuildingsByType(DictionaryInfo.BuildingType.Wood, cityId).Count;
                limit -= GetBuildingsByType(DictionaryInfo.BuildingType.Metal, cityId).Count;
                limit -= GetBuildingsByType(DictionaryInfo.BuildingType.Stone, cityId).Count;
                limit -= GetBuildingsByType(DictionaryInfo.BuildingType.Barracks, cityId).Count;

                return limit;
            default:
                return 1 - GetBuildingsByType(type, cityId).Count;
        }
    }

    /// <summary>
    /// Lists which bonus types to show for a building type at a level. Watchtowers add the defence
    /// bonus from level 20 upward, the warrior palace adds hero points only at exactly 20 and 25,
    /// and storage lists either the per-resource capacities or robbery protection depending on
    /// storageDetails; types not in the switch give an empty list.
    /// </summary>
    public static List<DictionaryInfo.BuildingBonusType> GetBuildingBonuses(DictionaryInfo.BuildingType building, int level, bool storageDetails = true)
    {
        List<DictionaryInfo.BuildingBonusType> result = new List<DictionaryInfo.BuildingBonusType>();
        switch (building)
        {
            case DictionaryInfo.BuildingType.Castle:
                break;
            case DictionaryInfo.BuildingType.Academy:
                result.Add(DictionaryInfo.BuildingBonusType.ResearchSpeed);
                break;
            case DictionaryInfo.BuildingType.CommandCenter:
                result.Add(DictionaryInfo.BuildingBonusType.UnitsInMarch);
                result.Add(DictionaryInfo.BuildingBonusType.MarchesNumber);
                break;
            case DictionaryInfo.BuildingType.Embassy:
                result.Add(DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements);
                break;
            case DictionaryInfo.BuildingType.Watchtower:
                if (level >= 20)
                {
                    result.Add(DictionaryInfo.BuildingBonusType.WatchtowerDefenceIncrease);
                }
                result.Add(DictionaryInfo.BuildingBonusType.IncreasedRadarRange);
                break;
            case DictionaryInfo.BuildingType.Storage:
                if (storageDetails)
                {
                    result.Add(DictionaryInfo.BuildingBonusType.ResourceCapacityFood);
                    result.Add(DictionaryInfo.BuildingBonusType.ResourceCapacityWood);
                    result.Add(DictionaryInfo.BuildingBonusType.ResourceCapacityStone);
                    result.Add(DictionaryInfo.BuildingBonusType.ResourceCapacityMetal);
                    result.Add(DictionaryInfo.BuildingBonusType.ResourceCapacitySilver);
                }
                else
                {
                    result.Add(DictionaryInfo.BuildingBonusType.ProtectFromResourcesRobbery);
                }
                break;
            case DictionaryInfo.BuildingType.Wall:
                result.Add(DictionaryInfo.BuildingBonusType.DefenceCityBonus);
                break;
            case DictionaryInfo.BuildingType.Forge:
                result.Add(DictionaryInfo.BuildingBonusType.CraftSpeed);
                break;
            case DictionaryInfo.BuildingType.Market:
                result.Add(DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp);
                result.Add(DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee);
                result.Add(DictionaryInfo.BuildingBonusType.MarchSpeedup);
                break;
            case DictionaryInfo.BuildingType.Barracks:
                result.Add(DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining);
                break;
            case DictionaryInfo.BuildingType.Manor:
                result.Add(DictionaryInfo.BuildingBonusType.SilverProductionHour);
                result.Add(DictionaryInfo.BuildingBonusType.SilverCapacity);
                result.Add(DictionaryInfo.BuildingBonusType.UnitsTrainingSpeedUp);
                break;
            case DictionaryInfo.BuildingType.PalaceWarrior:
                result.Add(DictionaryInfo.BuildingBonusType.HeroXpGainBonus);
                if (level == 20 || level == 25)
                {
                    result.Add(DictionaryInfo.BuildingBonusType.HeroPoints);
                }
                break;
            case DictionaryInfo.BuildingType.Hospital:
                result.Add(DictionaryInfo.BuildingBonusType.HospitalCapacity);
                break;
            case DictionaryInfo.BuildingType.MilitaryBlock:
                result.Add(DictionaryInfo.BuildingBonusType.AssaultMaxUnits);
                break;
            case DictionaryInfo.BuildingType.Food:
                result.Add(DictionaryInfo.BuildingBonusType.FoodProductionHour);
                result.Add(DictionaryInfo.BuildingBonusType.FoodCapacity);
                break;
            case DictionaryInfo.BuildingType.Wood:
                result.Add(DictionaryInfo.BuildingBonusType.WoodProductionHour);
                result.Add(DictionaryInfo.BuildingBonusType.WoodCapacity);
                break;
            case DictionaryInfo.BuildingType.Stone:
                result.Add(DictionaryInfo.BuildingBonusType.StoneProductionHour);
                result.Add(DictionaryInfo.BuildingBonusType.StoneCapacity);
                break;
            case DictionaryInfo.BuildingType.Metal:
                result.Add(DictionaryInfo.BuildingBonusType.MetalProductionHour);
                result.Add(DictionaryInfo.BuildingBonusType.MetalCapacity);
                break;
            case DictionaryInfo.BuildingType.Projection:
                break;
            case DictionaryInfo.BuildingType.Jewelry:
                result.Add(DictionaryInfo.BuildingBonusType.JewelryMaxQuality);
                result.Add(DictionaryInfo.BuildingBonusType.JewelryGemFusingSpeed);
                break;
        }
        return result;
    }

    /// <summary>
    /// Sums one bonus over the city's buildings of a type, truncating each building's value to int
    /// before adding, so 1.6 and 1.6 give 2, not 3. Buildings without a current level entry or
    /// without bonuses are skipped.
    /// </summary>
    public static int GetBuildingBonusType(int cityId, DictionaryInfo.BuildingType type, DictionaryInfo.BuildingBonusType bonusType)
    {
        int count = 0;
        foreach (KeyValuePair<string, BuildingData> pair in CoreBase.Game.User.GetCity(cityId).Buildings)
        {
            if (pair.Value.Building.Type != (DictionaryInfo.BuildingType)type)
            {
                continue;
            }

            if (pair.Value.CurrentLevelBuilding == null)
            {
                continue;
            }

            if (pair.Value.CurrentLevelBuilding.Bonuses == null)
            {
                continue;
            }

            Dictionary<DictionaryInfo.BuildingBonusType, double> bonuses = pair.Value.CurrentLevelBuilding.Bonuses;
            count += bonuses.ContainsKey((DictionaryInfo.BuildingBonusType)bonusType) ? (int)bonuses[(DictionaryInfo.BuildingBonusType)bonusType] : 0;
        }
        return count;
    }

    /// <summary>
    /// The level is clamped to 1 through the configured maximum building level before indexing, so
    /// a level-0 building shows the level-1 icon.
    /// </summary>
    public static string GetBuildingLevelIcon(this BuildingData building)
    {
        if (building == null)
        {
            return null;
        }

        var level = Mathf.Clamp(building.Level, 1, CoreBase.Game.Dictionary.ClientSettings.MaxBuildingLevel);

        return GetBuildingLevelIcon(building.Building, level);
    }

    /// <summary>
    /// Levels is indexed directly, so the level must exist there; the fraction is passed on to
    /// GetLevelIcon.
    /// </summary>
    public static string GetBuildingLevelIcon(this DictionaryInfo.Building building, int level, int fraction = 0)
    {
        if (building == null)
        {
            return null;
        }

        return GetLevelIcon(building.Levels[level], fraction);
    }

    /// <summary>
    /// Icon of the requested faction for this level, defaulting to the user's faction when fraction
    /// is 0 or less; null when the level or that faction's entry is missing.
    /// </summary>
    public static string GetLevelIcon(this DictionaryInfo.Level level, int fraction = 0)
    {
        if (level == null)
        {
            return null;
        }

        if (fraction <= 0)
        {
            fraction = CoreBase.Game.User.Fraction;
        }

        DictionaryInfo.Level.Fraction levelFraction;
        if (!level.Fractions.TryGetValue(fraction, out levelFraction))
        {
            return null;
        }

        return levelFraction.Icon;
    }

    /// <summary>
    /// Same clamping as GetBuildingLevelIcon, for the skin.
    /// </summary>
    public static string GetBuildingLevelSkin(this BuildingData building, int fraction = 0)
    {
        if (building == null)
        {
            return null;
        }

        var level = Mathf.Clamp(building.Level, 1, CoreBase.Game.Dictionary.ClientSettings.MaxBuildingLevel);

        return GetBuildingLevelSkin(building.Building, level, fraction);
    }

    public static string GetBuildingLevelSkin(this DictionaryInfo.Building building, int level, int fraction = 0)
    {
        if (building == null)
        {
            return null;
        }
        return GetLevelSkin(building.Levels[level], fraction);
    }

    /// <summary>
    /// Skin counterpart of GetLevelIcon, with the same faction fallback and null results.
    /// </summary>
    public static string GetLevelSkin(this DictionaryInfo.Level level, int fraction = 0)
    {
        if(level == null)
        {
            return null;
        }

        if (fraction <= 0)
        {
            fraction = CoreBase.Game.User.Fraction;
        }

        DictionaryInfo.Level.Fraction levelFraction;
        if(!level.Fractions.TryGetValue(fraction, out levelFraction))
        {
            return null;
        }

        return levelFraction.Skin;
    }

    public static string GetBuildingStoreIcon(this BuildingData building, int fraction = 0)
    {
        if (building == null)
        {
            return null;
        }

        return GetBuildingStoreIcon(building.Building, fraction);
    }

    /// <summary>
    /// Store icon for the requested faction, or for the user's own when fraction is 0 or less; null
    /// when that faction has none.
    /// </summary>
    public static string GetBuildingStoreIcon(this DictionaryInfo.Building building, int fraction = 0)
    {
        if (building == null)
        {
            return null;
        }

        if (fraction <= 0)
        {
            fraction = CoreBase.Game.User.Fraction;
        }

        string imagePath;
        if (!building.StoreIcons.TryGetValue(fraction, out imagePath))
        {
            return null;
        }

        return imagePath;
    }

    /// <summary>
    /// Always uses the user's faction; null when the research has no icon for it.
    /// </summary>
    public static string GetResearchIcon(this DictionaryInfo.Research research)
    {
        if (research == null)
        {
            return null;
        }

        string iconPath;
        if (!research.Icons.TryGetValue(CoreBase.Game.User.Fraction, out iconPath))
        {
            return null;
        }

        return iconPath;
    }

    /// <summary>
    /// Entry of the user's research queue under the queue key, or null.
    /// </summary>
    public static ResearchData GetResearchQueueData(string queueKey , bool forAllianceCity = false)
    {
        return CoreBase.Game.User.ResearchQueue.ContainsKey(queueKey) ? CoreBase.Game.User.ResearchQueue[queueKey] : null;
    }

    /// <summary>
    /// Building cost multiplier from the hero's cost skill, 1 / (1 + percent / 100), so 25 percent
    /// gives 0.8.
    /// </summary>
    public static float GetBuildingCostBonus()
    {
        float value = GetHeroBonusValue(HeroSkillsType.CostBonus);

        return 1 / (1 + value * 0.01f);
    }

    /// <summary>
    /// Checks the building's next level against its city's resources and requirements.
    /// </summary>
    public static DictionaryInfo.Condition GetUpgradeProblems(BuildingData b)
    {
        return GetUpgradeProblems(b.CityId, b.Level + 1, b.Building);
    }

    /// <summary>
    /// Applies the building cost multiplier to resource prices; null when the level has no obtains
    /// entry.
    /// </summary>
    public static DictionaryInfo.Condition GetUpgradeProblems(int cityId, int level, DictionaryInfo.Building b)
    {
        DictionaryInfo.Obtains o = GetUpgradeObtains(b, level);

        DictionaryInfo.Condition condition = null;

        if (o != null)
        {
            condition = GetUpgradeProblems(cityId, o, 1, GetBuildingCostBonus(), false);
        }

        return condition;
    }

    /// <summary>
    /// Price of one resource for reaching the level, or -1 when the level is not defined.
    /// </summary>
    public static long GetUpgradePrice(DictionaryInfo.Building b, ResourceType resource, int level)
    {
        DictionaryInfo.Obtains o = GetUpgradeObtains(b, level);

        if (o == null)
        {
            return -1L;
        }

        return GetUpgradePrice(o, resource);
    }

    /// <summary>
    /// Null both above MaxLevel and for a level missing from Levels.
    /// </summary>
    public static DictionaryInfo.Obtains GetUpgradeObtains(DictionaryInfo.Building b, int level)
    {
        if (level > b.MaxLevel)
        {
            return null;
        }

        return b.Levels.ContainsKey(level) ? b.Levels[level].Obtains : null;
    }

    public static int GetUpgradeTime(DictionaryInfo.Building b, int level)
    {
        DictionaryInfo.Obtains o = GetUpgradeObtains(b, level);

        if (o == null)
        {
            return -1;
        }

        return GetUpgradeTime(o);
    }

    /// <summary>
    /// Demolition time based on the build time of the building's current level. Research, hero and
    /// armor percentages divide it; the boost and the dignity difference each multiply by (1 -
    /// percent / 100) with the percent capped at 100; the competition bonus multiplies uncapped;
    /// the rounded result is halved. 1000 with a 25 percent divisor gives 800, a 10 percent boost
    /// then gives 720, and halving gives 360.
    /// </summary>
    public static int GetDisassembleTime(BuildingData b)
    {
        int time = GetUpgradeTime(b.Building, b.Level);
        
        float competitionBonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.BuildingDemolitionBonus);
        float researchBonus = GetUserResearchValue(ResearchType.ReducedDemolitionTime);
        float heroBonus = GetHeroBonusValue(HeroSkillsType.ReduceDemolitionTime);
        float armorBonus = GetArmorBonus(CharacterType.ReduceDemolitionTime);
        float boostBonus = GetBoostBonus(BoostType.DemolitionTimeBonus) + GetCitySkinBoost(BoostType.DeconstructSpeedupCitySkin);
        // The buffed increase is subtracted from the dignity decrease, so when it is larger the
        // factor exceeds 1 and demolition takes longer.
        float dignityBonus = GetBoostBonus(BoostType.DignityDecreaseBuildingDestroyTime) - GetBoostBonus(BoostType.BuildingDestroyTimeIncreaseBuffed);

        int divider = Mathf.RoundToInt(time / (1.0f + (researchBonus + heroBonus + armorBonus) / 100.0f) * (1.0f - Mathf.Min(100.0f, boostBonus) / 100.0f) * (1.0f - Mathf.Min(100.0f, dignityBonus) / 100.0f) * (1.0f - (competitionBonus / 100.0f)));

        // Integer division, so an odd rounded value drops the half: 721 gives 360.
        return divider / 2;
    }

    /// <summary>
    /// Money cost of the level from its Real prices, or -1 when the level is not defined.
    /// </summary>
    public static long GetUpgradeMoney(DictionaryInfo.Building b, int level)
    {
        DictionaryInfo.Obtains o = GetUpgradeObtains(b, level);

        if (o == null)
        {
            return -1L;
        }

        return GetUpgradeMoney(o);
    }

    public static int GetUpgradePopulation(DictionaryInfo.Building b, int level)
    {
        DictionaryInfo.Obtains o = GetUpgradeObtains(b, level);

        if (o == null)
        {
            return -1;
        }

        return GetUpgradePopulation(o);
    }

    /// <summary>
    /// Null-safe entry point that dispatches on the dictionary building.
    /// </summary>
    public static string GetBuildingName(this BuildingData building, int fraction = 0)
    {
        return building != null ? building.Building.GetBuildingName(fraction) : null;
    }

    /// <summary>
    /// Alliance buildings whose AllianceBuildingType is not Nothing take the alliance naming path;
    /// an alliance building of type Nothing leaves the switch and gets null. Every other type uses
    /// the localized name indexed by building id.
    /// </summary>
    public static string GetBuildingName(this DictionaryInfo.Building building, int fraction = 0)
    {
        if (building != null)
        {
            switch (building.Type)
            {
                case DictionaryInfo.BuildingType.Allliance:
                    if (building.AllianceBuildingType != AllianceBuildingType.Nothing)
                    {
                        return GetAllianceBuildingName(building.Id);
                    }
                    break;
                default:
                    return GetBuildingName(building.Id, fraction);
            }
        }

        return null;
    }

    public static string GetAllianceBuildingName(int building)
    {
        return "@Noname@";
    }

    /// <summary>
    /// The fraction does not change the result; the name comes from the localized table by building
    /// id.
    /// </summary>
    public static string GetBuildingName(int building, int fraction = 0)
    {
        return Language.Buildings.Name[building];
    }

    public static string GetBuildingDescription(this BuildingData building, int fraction = 0)
    {
        return building != null ? building.Building.GetBuildingDescription(fraction) : null;
    }

    /// <summary>
    /// Same dispatch as GetBuildingName, including the null result for alliance buildings of type
    /// Nothing.
    /// </summary>
    public static string GetBuildingDescription(this DictionaryInfo.Building building, int fraction = 0)
    {
        if (building != null)
        {
            switch (building.Type)
            {
                case DictionaryInfo.BuildingType.Allliance:
                    if (building.AllianceBuildingType != AllianceBuildingType.Nothing)
                    {
                        return GetAllianceCityBuildingDescription(building.Id);
                    }
                    break;
                default:
                    return GetCityBuildingDescription(building.Id, fraction);
            }
        }

        return null;
    }

    private static string GetAllianceCityBuildingDescription(int building)
    {
        return "@Description@";
    }

    private static string GetAllianceCityBuildingDescriptionShort(int building)
    {
        return "@Short Description@";
    }

    private static string GetCityBuildingDescription(int building, int fraction = 0)
    {
        return Language.Buildings.Description_full[building];
        
    }

    public static string GetBuildingDescriptionShort(this BuildingData building, int fraction = 0)
    {
        return building != null ? building.Building.GetBuildingDescriptionShort(fraction) : null;
    }

    /// <summary>
    /// Unlike the name and the full description, every alliance building takes the alliance path
    /// here whatever its alliance building type.
    /// </summary>
    public static string GetBuildingDescriptionShort(this DictionaryInfo.Building building, int fraction = 0)
    {
        if (building != null)
        {
            switch (building.Type)
            {
                case DictionaryInfo.BuildingType.Allliance:
                    return GetAllianceCityBuildingDescriptionShort(building.Id);
                default:
                    return GetBuildingDescriptionShort(building.Id, fraction);
            }
        }

        return null;
    }

    public static string GetBuildingDescriptionShort(int building, int fraction = 0)
    {
        return Language.Buildings.Description_short[building];
    }

    /// <summary>
    /// Null-safe name with a fixed placeholder for a missing user.
    /// </summary>
    public static string GetUserName(UserData user)
    {
        return user != null ? user.Name : "<UNKOWN>";
    }

    /// <summary>
    /// False when the user has no alliance; otherwise compares the leader's id with the user's id.
    /// </summary>
    public static bool IsUserAllianceLeader()
    {
        return CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Leader.Id == CoreBase.Game.User.Id;
    }

    /// <summary>
    /// Prefixes a non-empty alliance tag in brackets, giving "[ABC] Name"; without an alliance or
    /// tag the bare name is returned.
    /// </summary>
    public static string GetUserNameWithAllianceTag(UserData user)
    {
        if (user == null)
        {
            return "<UNKOWN>";
        }

        if (user.Alliance == null || String.IsNullOrEmpty(user.Alliance.Tag))
        {
            return user.Name;
        }

        return String.Format("[{0}] {1}", user.Alliance.Tag, user.Name);
    }
    #endregion

    #region City Skin
    /// <summary>
    /// Value of the first boost of the type in the current city's skin, or 0 with no skin or no
    /// match; skin boost keys are integers cast to BoostType for the comparison.
    /// </summary>
    public static float GetCitySkinBoost(BoostType boostType)
    {
        if (CoreBase.Game.User.CurrentCity.BoostSkin != null)
        {
            foreach (KeyValuePair<int, double> boost in CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Boosts)
            {
                if ((BoostType) boost.Key == boostType)
                {
                    return (float) boost.Value;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// True for the listed boosts only; every other boost gives false.
    /// </summary>
    public static bool IsVipBoost(BoostType id)
    {
        switch (id)
        {
            case BoostType.HeroXpGainBonusBuffed:
            case BoostType.CompetitionPointsEvent:
            case BoostType.UnitsXpGainMarchIncreaseBuffed:
            case BoostType.UnitsXpGainDefenceIncreaseBuffed:
            case BoostType.AvailableJobSlotsDecrease:
            case BoostType.AllianceMemberJabsIncrease:
            case BoostType.SpeedUp:
            case BoostType.ReduceUnitsRecoveryCostBuffed:
            case BoostType.LootBonusPlunderBuffed:
            case BoostType.FaithDecrease:
            case BoostType.LootBonusPlunderSharBuffed:
            case BoostType.ReduceUnitsResurrectionCostBuffed:
            case BoostType.ResourceCapacityBonusBuffed:
            case BoostType.ResourceCapacityBonusSharBuffed:
            case BoostType.MarchSpeedBonus:
            case BoostType.MarchCapacityBonus:
            case BoostType.SpeedUpTrainHospitalBuffed:
            case BoostType.JewelryHonourIncreaseBuffed:
            case BoostType.UnitUpkeepDecreaseAll:
            case BoostType.BuffVipIncreaseBuffed:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Hospital capacity from a skin is an absolute unit count, so it shows as "+N" followed by the
    /// units word; every other skin boost is formatted as a percent.
    /// </summary>
    public static string FormatCitySkinBonusValue(BoostType boost, double value)
    {
        if (boost == BoostType.HospitalCapacityBonusCitySkin)
        {
            return "+" + value + " " + Language.Common.Units;
        }

        return "+" + Helper.FormatPercent(value.ToString());
    }
    #endregion

    #region Shop
    /// <summary>
    /// True when the boost is already active, when any dictionary item of the matching item type is
    /// not marked NotForSale, or when the user owns an item of that type. With no dictionary loaded
    /// only the active-boost check applies.
    /// </summary>
    public static bool UserCanBuyItemOrHaveActiveBoost(BoostType boostType)
    {
        BoostData boost;
        if (CoreBase.Game.User.Boosts.TryGetValue(boostType, out boost))
        {
            return true;
        }

        if (CoreBase.Game.Dictionary != null)
        {
            // A boost without a mapping converts to ItemType.Unknown and then matches only items
            // of that type.
            IEnumerable<DictionaryInfo.Item> filteredItemsCollection = CoreBase.Game.Dictionary.Items.Select(i => i.Value).Where(i => i.Type == BoostTypeToItemType(boostType));
            foreach (DictionaryInfo.Item filteredItem in filteredItemsCollection)
            {
                if (filteredItem.AccessType != ItemAccessTypes.NotForSale)
                {
                    return true;
                }
            }

            foreach (var kvp in CoreBase.Game.User.Items)
            {
                if (!CoreBase.Game.Dictionary.Items.ContainsKey(kvp.Key))
                {
                    continue;
                }

                DictionaryInfo.Item source = CoreBase.Game.Dictionary.Items[kvp.Key];
                if (source.Type != BoostTypeToItemType(boostType))
                {
                    continue;
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when the boost this item grants is active with a different value, so using the item
    /// would replace the current boost; false when no such boost is active.
    /// </summary>
    public static bool HasToReActiveBoost(DictionaryInfo.Item item)
    {
        if (!CoreBase.Game.User.Boosts.ContainsKey(ItemTypeToBoostType(item.Type)))
        {
            return false;
        }

        return !(CoreBase.Game.User.Boosts[ItemTypeToBoostType(item.Type)].Value == item.Value);
    }

    /// <summary>
    /// Pairs each boost type with the item type that grants it; ItemTypeToBoostType holds the same
    /// pairs reversed, so a new pair has to be added to both. Unlisted boosts give
    /// ItemType.Unknown.
    /// </summary>
    public static ItemType BoostTypeToItemType(BoostType type)
    {
        switch (type)
        {
            case BoostType.BooksBonus:
                return ItemType.BookBonus1;
            case BoostType.FinishTrainingMarch:
                return ItemType.QuickTrain1;
            case BoostType.ReduceBuildingConstruction:
                return ItemType.QuickBuild1;
            case BoostType.ReduceResearch:
                return ItemType.QuickResearch1;
            case BoostType.ReduceDemolitionTime:
                return ItemType.QuickDemolition1;
            case BoostType.ReduceCrafting:
                return ItemType.QuickCrafting1;
            case BoostType.MarchCapacityBonusAll:
                return ItemType.MarchCapacityIncrease1;
            case BoostType.VipPointsIncrease:
                return ItemType.VIPpointsIncrease1;
            case BoostType.ProcessOfFeeding:
                return ItemType.SpeedUpFoodDistribution1;
            case BoostType.SpeedupProductionFood:
                return ItemType.FoodProductionIncrease1;
            case BoostType.SpeedupProductionWood:
                return ItemType.WoodProductionIncrease1;
            case BoostType.SpeedupProductionStone:
                return ItemType.StoneProductionIncrease1;
            case BoostType.SpeedupProductionMetal:
                return ItemType.MetalProductionIncrease1;
            case BoostType.SpeedupProductionSilver:
                return ItemType.SilverProductionIncrease1;
            case BoostType.UpkeepDecreaseAll:
                return ItemType.UpkeepDecrease1;
            case BoostType.ForgeryBonus:
                return ItemType.AnvilOfTheForge;
            case BoostType.CraftSpeedForgeryBonus:
                return ItemType.CraftSpeedForgeryBonus;
            case BoostType.HospitalBonus:
                return ItemType.HospitalBonus;
            case BoostType.DisbandmentUnitMerits:
                return ItemType.UnitDestroyIncrease1;
            case BoostType.SpeedUpMerits:
                return ItemType.SpeedUpExpBonus;
            case BoostType.TrainingSpeedIncrease:
                return ItemType.TrainingSpeedIncrease1;
            case BoostType.MarketBonus:
                return ItemType.MarketBonus;
            case BoostType.ReduceArmorForgingCost:
                return ItemType.QuickForging1;
            case BoostType.BuildingDestroyTimeDecrease:
                return ItemType.ReducedTimeForDismantlingBuildings1;
        }
        return ItemType.Unknown;
    }

    /// <summary>
    /// Reverse of BoostTypeToItemType; unlisted item types give BoostType.Unknown.
    /// </summary>
    public static BoostType ItemTypeToBoostType(ItemType type)
    {
        switch (type)
        {
            case ItemType.BookBonus1:
                return BoostType.BooksBonus;
            case ItemType.QuickTrain1:
                return BoostType.FinishTrainingMarch;
            case ItemType.QuickBuild1:
                return BoostType.ReduceBuildingConstruction;
            case ItemType.QuickResearch1:
                return BoostType.ReduceResearch;
            case ItemType.QuickDemolition1:
                return BoostType.ReduceDemolitionTime;
            case ItemType.QuickCrafting1:
                return BoostType.ReduceCrafting;
            case ItemType.MarchCapacityIncrease1:
                return BoostType.MarchCapacityBonusAll;
            case ItemType.VIPpointsIncrease1:
                return BoostType.VipPointsIncrease;
            case ItemType.SpeedUpFoodDistribution1:
                return BoostType.ProcessOfFeeding;
            case ItemType.FoodProductionIncrease1:
                return BoostType.SpeedupProductionFood;
            case ItemType.WoodProductionIncrease1:
                return BoostType.SpeedupProductionWood;
            case ItemType.StoneProductionIncrease1:
                return BoostType.SpeedupProductionStone;
            case ItemType.MetalProductionIncrease1:
                return BoostType.SpeedupProductionMetal;
            case ItemType.SilverProductionIncrease1:
                return BoostType.SpeedupProductionSilver;
            case ItemType.UpkeepDecrease1:
                return BoostType.UpkeepDecreaseAll;
            case ItemType.AnvilOfTheForge:
                return BoostType.ForgeryBonus;
            case ItemType.CraftSpeedForgeryBonus:
                return BoostType.CraftSpeedForgeryBonus;
            case ItemType.HospitalBonus:
                return BoostType.HospitalBonus;
            case ItemType.UnitDestroyIncrease1:
                return BoostType.DisbandmentUnitMerits;
            case ItemType.SpeedUpExpBonus:
                return BoostType.SpeedUpMerits;
            case ItemType.TrainingSpeedIncrease1:
                return BoostType.TrainingSpeedIncrease;
            case ItemType.MarketBonus:
                return BoostType.MarketBonus;
            case ItemType.QuickForging1:
                return BoostType.ReduceArmorForgingCost;
            case ItemType.ReducedTimeForDismantlingBuildings1:
                return BoostType.BuildingDestroyTimeDecrease;
        }

        return BoostType.Unknown;
    }

    #endregion

    #region HEROES

    /// <summary>
    /// Obtains of a hero skill level, or null when there is no dictionary, no such skill, or the
    /// level is above MaxLevel or absent.
    /// </summary>
    public static DictionaryInfo.Obtains GetHeroSkillObtains(int skillId, int level)
    {
        if (Dictionary == null)
        {
            return null;
        }

        DictionaryInfo.HeroSkill skill;
        if (!Dictionary.HeroSkills.TryGetValue(skillId, out skill))
        {
            return null;
        }

        if (level > skill.MaxLevel || !skill.Levels.ContainsKey(level))
        {
            return null;
        }

        return skill.Levels[level].Obtains;
    }

    /// <summary>
    /// True means something blocks learning the level: a research below its required level, a
    /// required skill the hero lacks, or a skill below its level. A missing obtains or condition
    /// gives false, while a condition without a requirement list gives true; requirement kinds
    /// other than research and hero skill are ignored.
    /// </summary>
    public static bool GetHeroSkillRequirementProblems(int skillId, int level, HeroData hero)
    {
        DictionaryInfo.Obtains o = GetHeroSkillObtains(skillId, level);

        if (o == null)
        {
            return false;
        }

        DictionaryInfo.Condition c = o.Virtual;
        if (c == null)
        {
            return false;
        }

        if (c.Requirements == null)
        {
            return true;
        }

        for (int i = 0; i < c.Requirements.Count; ++i)
        {
            DictionaryInfo.RequirementBase item = c.Requirements[i];
            switch (item.Type)
            {
                case DictionaryInfo.RequirementType.Research:
                    DictionaryInfo.ResearchRequirement researchRequirement = item as DictionaryInfo.ResearchRequirement;
                    if (GetUserResearchLevel(researchRequirement.ResearchType) < researchRequirement.Level)
                    {
                        return true;
                    }
                    break;
                case DictionaryInfo.RequirementType.HeroSkill:
                    DictionaryInfo.HeroSkillRequirement skillRequirement = item as DictionaryInfo.HeroSkillRequirement;
                    int skillLevel;
                    if (!hero.Skills.TryGetValue(skillRequirement.SkillId, out skillLevel))
                    {
                        return true;
                    }
                    if (skillLevel < skillRequirement.Level)
                    {
                        return true;
                    }
                    break;
            }
        }

        return false;
    }

    /// <summary>
    /// Same checks as GetHeroSkillRequirementProblems, except that hero-skill requirements are read
    /// from the skill set at setId, which must exist in hero.Sets.
    /// </summary>
    public static bool GetHeroSetSkillRequirementProblems(int skillId, int level, HeroData hero, int setId)
    {
        DictionaryInfo.Obtains o = GetHeroSkillObtains(skillId, level);

        if (o == null)
        {
            return false;
        }

        DictionaryInfo.Condition c = o.Virtual;
        if (c == null)
        {
            return false;
        }

        if (c.Requirements == null)
        {
            return true;
        }

        for (int i = 0; i < c.Requirements.Count; ++i)
        {
            DictionaryInfo.RequirementBase item = c.Requirements[i];
            switch (item.Type)
            {
                case DictionaryInfo.RequirementType.Research:
                    DictionaryInfo.ResearchRequirement researchRequirement = item as DictionaryInfo.ResearchRequirement;
                    if (GetUserResearchLevel(researchRequirement.ResearchType) < researchRequirement.Level)
                    {
                        return true;
                    }
                    break;
                case DictionaryInfo.RequirementType.HeroSkill:
                    DictionaryInfo.HeroSkillRequirement skillRequirement = item as DictionaryInfo.HeroSkillRequirement;
                    int skillLevel;
                    Dictionary<int, int> skills = hero.Sets[setId].Skills;
                    if (!skills.TryGetValue(skillRequirement.SkillId, out skillLevel))
                    {
                        return true;
                    }
                    if (skillLevel < skillRequirement.Level)
                    {
                        return true;
                    }
                    break;
            }
        }

        return false;
    }

    /// <summary>
    /// Builds a Condition holding only the unmet requirements, with an empty price list and a time
    /// of 0; null when there is no obtains, condition or requirement list.
    /// </summary>
    public static DictionaryInfo.Condition GetHeroSkillUpgradeProblems(int skillId, int level, int cityId = -1)
    {
        DictionaryInfo.Obtains o = GetHeroSkillObtains(skillId, level);

        if (o == null)
        {
            return null;
        }

        DictionaryInfo.Condition c = o.Virtual;
        if (c == null)
        {
            return null;
        }

        if (c.Requirements == null)
        {
            return null;
        }

        List<DictionaryInfo.PriceBase> prices = new List<DictionaryInfo.PriceBase>();

        List<DictionaryInfo.RequirementBase> requirements = GetRequirementProblems(cityId, o);

        return new DictionaryInfo.Condition(0, prices, requirements);
    }

    /// <summary>
    /// Sums the level value of every hero skill of the type, defaulting to the current city's hero
    /// and giving 0 when there is none. Skills missing from the dictionary, and levels missing from
    /// a skill, add nothing.
    /// </summary>
    public static float GetHeroBonusValue(HeroSkillsType type, HeroData hero = null)
    {
        if (hero == null)
        {
            hero = User.CurrentCity.Hero;
        }
        if (hero == null)
        {
            return 0;
        }

        float bonus = 0;
        foreach (KeyValuePair<int, int> p in hero.Skills)
        {
            if (!CoreBase.Game.Dictionary.HeroSkills.ContainsKey(p.Key))
            {
                continue;
            }

            DictionaryInfo.HeroSkill skill = CoreBase.Game.Dictionary.HeroSkills[p.Key];
            if (skill.Type != type)
            {
                continue;
            }

            bonus += skill.Levels.ContainsKey(p.Value) ? skill.Levels[p.Value].Value : 0;
        }

        return bonus;
    }

    /// <summary>
    /// Per-skill values of the type keyed by skill id; returns null both without a hero and when no
    /// skill matches, so callers never receive an empty dictionary.
    /// </summary>
    public static Dictionary<int, float> GetHeroSkillsBonusListByType(HeroSkillsType type, HeroData hero = null)
    {
        if (hero == null)
        {
            hero = User.CurrentCity.Hero;
        }
        if (hero == null)
        {
            return null;
        }

        Dictionary<int, float> bonusesBySkillsId = null;
        foreach (KeyValuePair<int, int> p in hero.Skills)
        {
            if (!CoreBase.Game.Dictionary.HeroSkills.ContainsKey(p.Key))
            {
                continue;
            }

            DictionaryInfo.HeroSkill skill = CoreBase.Game.Dictionary.HeroSkills[p.Key];
            if (skill.Type != type)
            {
                continue;
            }

            if (bonusesBySkillsId == null)
            {
                bonusesBySkillsId = new Dictionary<int, float>();
            }

            bonusesBySkillsId.Add(p.Key, 
                skill.Levels.ContainsKey(p.Value) ? skill.Levels[p.Value].Value : 0);
        }

        return bonusesBySkillsId;
    }

    /// <summary>
    /// Id of the first skill of the type on the current city's hero, or 0 when none matches; the
    /// current city must have a hero.
    /// </summary>
    public static int GetHeroSkillId(HeroSkillsType type)
    {
        HeroData hero = User.CurrentCity.Hero;
        foreach (var p in hero.Skills)
        {
            if (!CoreBase.Game.Dictionary.HeroSkills.ContainsKey(p.Key))
            {
                continue;
            }

            DictionaryInfo.HeroSkill skill = CoreBase.Game.Dictionary.HeroSkills[p.Key];
            if (skill.Type != type)
            {
                continue;
            }
            return p.Key;
        }
        return 0;
    }

    /// <summary>
    /// Monster HitPower divided by 1 plus the summed percentages of two researches, the hero attack
    /// skill, armor attack and the competition damage bonus, truncated to int. HitPower 1000 with
    /// 25 percent gives 800; unknown monster data gives 0.
    /// </summary>
    public static int GetHeroPowerPerHit(WorldLocationData locationData)
    {
        CompetitionMonsterData monsterInfo = CoreBase.Game.CompetitionsManager.GetMonsterInformation(locationData.Data.MonsterId, locationData.Data.MonsterTimeId);
        if (monsterInfo == null)
        {
            return 0;
        }

        int result = (int)(monsterInfo.HitPower / (1 + (GetUserResearchValue(ResearchType.BossHitBonus) + GetUserResearchValue(ResearchType.MonsterHitBonus) + GetHeroBonusValue(HeroSkillsType.AttackBonus) + GetArmorBonus(CharacterType.AttackBonus) + CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.DamageBossMonsterToMonsterZombie)) * 0.01));
        return result;
    }

    /// <summary>
    /// Performs the same division as GetHeroPowerPerHit and then adds the competition percentage of
    /// that quotient. HitPower 1000 with 15 percent from other sources and 10 from competition:
    /// 1000 / 1.25 = 800, plus 80, gives 880.
    /// </summary>
    public static int GetHeroPowerPerHitWithoutCompetiotionBonus(WorldLocationData locationData)
    {
        CompetitionMonsterData monsterInfo = CoreBase.Game.CompetitionsManager.GetMonsterInformation(locationData.Data.MonsterId, locationData.Data.MonsterTimeId);
        if (monsterInfo == null)
        {
            return 0;
        }

        var value = monsterInfo.HitPower / (1 + ((GetUserResearchValue(ResearchType.BossHitBonus) + GetUserResearchValue(ResearchType.MonsterHitBonus) + GetHeroBonusValue(HeroSkillsType.AttackBonus) + GetArmorBonus(CharacterType.AttackBonus) + CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.DamageBossMonsterToMonsterZombie)) * 0.01));
        int result = (int)(value + 0.01 * value * CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.DamageBossMonsterToMonsterZombie));
        return result;
    }

    /// <summary>
    /// True while the current hero's spell power is below the dictionary cap; the current city must
    /// have a hero.
    /// </summary>
    public static bool IsEnableBuySpellPower()
    {
        HeroData hero = CoreBase.Game.User.CurrentCity.Hero;
        var maxSpellPowerCap = CoreBase.Game.Dictionary.Commons[CommonConstants.MaxSpellPowerCap].Value;
        return hero.SpellPower < maxSpellPowerCap;
    }

    public static float GetHeroMarchSpeedBonus(HeroData hero)
    {
        return GetHeroBonusValue(HeroSkillsType.MarchSpeedBonus, hero);
    }

    /// <summary>
    /// Icon of the hero's skin, or null when the hero or skin is missing; GetHeroSkinModel does the
    /// same for the model.
    /// </summary>
    public static string GetHeroSkinIcon(this HeroData hero, int fractionId = 0)
    {
        DictionaryInfo.HeroSkin skin = GetHeroSkin(hero, fractionId);

        return skin != null ? skin.Icon : null;
    }

    public static string GetHeroSkinModel(this HeroData hero, int fractionId = 0)
    {
        DictionaryInfo.HeroSkin skin = GetHeroSkin(hero, fractionId);
        return skin != null ? skin.Model : null;
    }

    /// <summary>
    /// Null for a missing hero; otherwise resolves by the hero's skin id.
    /// </summary>
    public static DictionaryInfo.HeroSkin GetHeroSkin(HeroData hero, int fractionId = 0)
    {
        if (hero == null)
        {
            return null;
        }

        return GetHeroSkin(hero.SkinId, fractionId);
    }

    /// <summary>
    /// Skins are grouped by faction and then by skin id; a fractionId of 0 means the user's
    /// faction, and a missing faction or skin gives null.
    /// </summary>
    public static DictionaryInfo.HeroSkin GetHeroSkin(int skinId, int fractionId = 0)
    {
        if (fractionId == 0)
        {
            fractionId = CoreBase.Game.User.Fraction;
        }

        Dictionary<int, DictionaryInfo.HeroSkin> skins;
        if (!CoreBase.Game.Dictionary.HeroSkins.TryGetValue(fractionId, out skins))
        {
            return null;
        }

        DictionaryInfo.HeroSkin skin;
        if (!skins.TryGetValue(skinId, out skin))
        {
            return null;
        }

        return skin;
    }

    /// <summary>
    /// Sums the values of skills of the type for the hero of the given city; each skill's current
    /// level is indexed directly, so it must exist in that skill's Levels.
    /// </summary>
    public static float GetHeroSkillValue(HeroSkillsType type, int cityId)
    {
        var hero = CoreBase.Game.User.GetCity(cityId).Hero;
        float result = 0;

        foreach (var heroSkillDic in hero.Skills)
        {
            DictionaryInfo.HeroSkill heroSkill;
            if (CoreBase.Game.Dictionary.HeroSkills.TryGetValue(heroSkillDic.Key, out heroSkill) && heroSkill.Type == type)
            {
                result += heroSkill.Levels[heroSkillDic.Value].Value;
            }
        }

        return result;
    }

    /// <summary>
    /// Adds each skill value of the city's hero onto the entry keyed by its skill type. The indexer
    /// reads before it writes, so the caller must pre-fill every type key that can occur, or the
    /// addition throws; this overload stores the type boxed as Enum.
    /// </summary>
    public static void AppendHeroSkillValues(IDictionary<Enum, double> dic, int cityId)
    {
        var hero = CoreBase.Game.User.GetCity(cityId).Hero;

        foreach (var heroSkillDic in hero.Skills)
        {
            DictionaryInfo.HeroSkill heroSkill;

            if (CoreBase.Game.Dictionary.HeroSkills.TryGetValue(heroSkillDic.Key, out heroSkill))
            {
                dic[heroSkill.Type] += heroSkill.Levels[heroSkillDic.Value].Value;

            }
        }
    }

    /// <summary>
    /// Same accumulation into a HeroSkillsType-keyed dictionary, with the same need for pre-filled
    /// keys.
    /// </summary>
    public static void AppendHeroSkillValues(IDictionary<HeroSkillsType, double> dic, int cityId)
    {
        var hero = CoreBase.Game.User.GetCity(cityId).Hero;

        foreach (var heroSkillDic in hero.Skills)
        {
            DictionaryInfo.HeroSkill heroSkill;

            if (CoreBase.Game.Dictionary.HeroSkills.TryGetValue(heroSkillDic.Key, out heroSkill))
            {
                dic[heroSkill.Type] += heroSkill.Levels[heroSkillDic.Value].Value;

            }
        }
    }

    /// <summary>
    /// False for the listed skill types, true for all others.
    /// </summary>
    public static bool IsPositiveHeroSkillValue(HeroSkillsType type)
    {
        switch (type)
        {
            case HeroSkillsType.UpkeepDecrease:
            case HeroSkillsType.CostBonus:
            case HeroSkillsType.ResearchCostBonus:
            case HeroSkillsType.TrainCostBonus:
            case HeroSkillsType.HeroDeathProbability:
            case HeroSkillsType.ReportsHaltProbability:
            case HeroSkillsType.ReportsDelayProbability:
            case HeroSkillsType.AttackBonus:
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// Magic resistance types map to category 2; everything else, the skill damage type included,
    /// maps to 0.
    /// </summary>
    public static int GetHeroSkillCategoryByCharacterType(CharacterType ct)
    {
        switch (ct)
        {
            case CharacterType.HeroSkillDamageBonus:
                return 0;

            case CharacterType.MagicResist:
            case CharacterType.ResistDunpstersMagic:
            case CharacterType.ResistSlaversM:
            case CharacterType.ResistChaotsM:
            case CharacterType.ResistHolyMertepMagic:
            case CharacterType.ResistLocustsMagic:
                return 2;

            default:
                return 0;
        }
    }

    /// <summary>
    /// Explicit table from CharacterType to HeroSkillsType, independent of the name matching in
    /// ToHeroSkill; unlisted types give Unknown.
    /// </summary>
    public static HeroSkillsType ConvertCharacterTypeToHeroSkillsType(CharacterType ct)
    {
        switch (ct)
        {
            case CharacterType.Archers:
                return HeroSkillsType.ArcherAttackBonus;
            case CharacterType.Cavalry:
                return HeroSkillsType.CavalryAttackBonus;
            case CharacterType.Rider:
                return HeroSkillsType.RiderAttackBonus;
            case CharacterType.Swordsmen:
                return HeroSkillsType.SwordsmanAttackBonus;
            case CharacterType.HorsemenMarchSpeed:
                return HeroSkillsType.HorsemenMarchSpeedBonus;
            case CharacterType.Horsemen:
                return HeroSkillsType.HorsemenAttackBonus;
            case CharacterType.Spearmen:
                return HeroSkillsType.SpearmanAttackBonus;
            case CharacterType.Slingers:
                return HeroSkillsType.SlingerAttackBonus;
            case CharacterType.Scout:
                return HeroSkillsType.ScoutAttackBonus;
            case CharacterType.Ram:
                return HeroSkillsType.RamAttackBonus;
            case CharacterType.CavalryDefence:
                return HeroSkillsType.CavalryDefenceBonus;
            case CharacterType.RiderDefence:
                return HeroSkillsType.RiderDefenceBonus;
            case CharacterType.HorsemenDefence:
                return HeroSkillsType.HorsemenDefenceBonus;
            case CharacterType.SpearmenDefence:
                return HeroSkillsType.SpearmanDefenceBonus;
            case CharacterType.SwordsmenDefence:
                return HeroSkillsType.SwordsmanDefenceBonus;
            case CharacterType.ArchersDefence:
                return HeroSkillsType.ArcherDefenceBonus;
            case CharacterType.SlingersDefence:
                return HeroSkillsType.SlingerDefenceBonus;
            case CharacterType.ScoutDefence:
                return HeroSkillsType.ScoutDefenceBonus;
            case CharacterType.ReduceDemolitionTime:
                return HeroSkillsType.ReduceDemolitionTime;
            case CharacterType.WatchtowerDefenceIncrease:
                return HeroSkillsType.WatchtowerDefenceIncrease;
            case CharacterType.HeroXpGainBonus:
                return HeroSkillsType.HeroXpGainBonus;
            case CharacterType.ReduceAllUnitsTrainteime:
                return HeroSkillsType.ReduceAllUnitsTrainteime;
            case CharacterType.MarchCapacityBonus:
                return HeroSkillsType.MarchCapacityBonus;
            case CharacterType.MarchCapacityBonusArmor:
                return HeroSkillsType.MarchCapacityBonusArmor;
            case CharacterType.MarchSpeedBonus:
                return HeroSkillsType.MarchSpeedBonus;
            case CharacterType.CavalryMarchSpeed:
                return HeroSkillsType.CavalryMarchSpeedBonus;
            case CharacterType.ResourceCapacityBonusFood:
                return HeroSkillsType.ResourceCapacityBonusFood;
            case CharacterType.ResourceCapacityBonusWood:
                return HeroSkillsType.ResourceCapacityBonusWood;
            case CharacterType.ResourceCapacityBonusMetal:
                return HeroSkillsType.ResourceCapacityBonusMetal;
            case CharacterType.ResourceCapacityBonusStone:
                return HeroSkillsType.ResourceCapacityBonusStone;
            case CharacterType.ResourceProductionBonus:
                return HeroSkillsType.ResourceProductionBonus;
            case CharacterType.JewelryForgeryQualityBonus:
                return HeroSkillsType.JewelryForgeryQuality;
            case CharacterType.JewelryExtractionQualityBonus:
                return HeroSkillsType.JewelryExtractionQuality;
            case CharacterType.ReduceMarchTime:
                return HeroSkillsType.ReduceMarchTime;
            case CharacterType.HealthPointBonus:
                return HeroSkillsType.HealthPointBonus;
            case CharacterType.DefenceBonus:
                return HeroSkillsType.DefenceBonus;
            case CharacterType.AttackBonus:
                return HeroSkillsType.AttackBonus;
            case CharacterType.AssaultDonations:
                return HeroSkillsType.AssaultDonations;
            default:
                return HeroSkillsType.Unknown;
        }
    }
    #endregion

    #region ITEMS

    /// <summary>
    /// Dictionary item by id, or null.
    /// </summary>
    public static DictionaryInfo.Item GetItemInfo(int id)
    {
        DictionaryInfo.Item item;
        return CoreBase.Game.Dictionary.Items.TryGetValue(id, out item) ? item : null;
    }

    /// <summary>
    /// First dictionary item of the type whose Value is at most 1, or of any Value when
    /// skipValueCheck is set; which one comes first follows the dictionary's enumeration order.
    /// Null when the game or dictionary is not loaded.
    /// </summary>
    public static DictionaryInfo.Item GetItemInfo(ItemType type, bool skipValueCheck = false)
    {
        if (CoreBase.Game == null || CoreBase.Game.Dictionary == null)
        {
            return null;
        }

        foreach (var p in CoreBase.Game.Dictionary.Items)
        {
            if (p.Value.Type != type)
            {
                continue;
            }

            if (!skipValueCheck && p.Value.Value > 1)
            {
                continue;
            }

            return p.Value;
        }

        return null;
    }

    /// <summary>
    /// Owned item by id, or null.
    /// </summary>
    public static ItemData GetUserItem(int id)
    {
        return User.Items.ContainsKey(id) ? User.Items[id] : null;
    }

    /// <summary>
    /// First owned item of the type, or null when the user owns none.
    /// </summary>
    public static ItemData GetUserItem(ItemType type)
    {
        var items = GetUserItems(type);
        return items.Count > 0 ? items[0] : null;
    }

    /// <summary>
    /// Dictionary Value of the first owned item of the type, or 0 when the user owns none.
    /// </summary>
    public static int GetUserItemValue(ItemType type)
    {
        var userItem = GetUserItem(type);
        return userItem == null ? 0 : CoreBase.Game.Dictionary.Items[userItem.Id].Value;
    }

    /// <summary>
    /// Owned items whose dictionary entry has the type; owned ids missing from the dictionary are
    /// skipped.
    /// </summary>
    public static List<ItemData> GetUserItems(ItemType type)
    {
        List<ItemData> d = new List<ItemData>();
        foreach (var p in User.Items)
        {
            if (!CoreBase.Game.Dictionary.Items.ContainsKey(p.Key))
            {
                continue;
            }

            DictionaryInfo.Item item = CoreBase.Game.Dictionary.Items[p.Key];
            if (item.Type != type)
            {
                continue;
            }

            d.Add(p.Value);
        }

        return d;
    }

    /// <summary>
    /// Hex color string without a leading # for a material class; a class outside the switch keeps
    /// the initial default.
    /// </summary>
    public static string GetMaterialClassTypeColor(MaterialClassType material)
    {
        var hex = "FFFFFF";

        switch (material)
        {
            case MaterialClassType.Legendary:
                hex = "efba00";
                break;
            case MaterialClassType.Epic:
                hex = "84268f";
                break;
            case MaterialClassType.Magic:
                hex = "1860aa";
                break;
            case MaterialClassType.Unusual:
                hex = "46870d";
                break;
            case MaterialClassType.Usual:
                hex = "ffffff";
                break;
            case MaterialClassType.Simple:
                hex = "7d7d7d";
                break;
        }

        return hex;
    }

    /// <summary>
    /// The path is a fixed prefix followed by the enum's integer value.
    /// </summary>
    public static string GetMaterialBackgroundPath(MaterialClassType material)
    {
        return "materialClassBackground/material_background" + (int)material;
    }
    #endregion

    #region March
    /// <summary>
    /// Resource help and garrison marches count as support.
    /// </summary>
    public static bool IsSupportMarch(MarchType marchType)
    {
        return marchType == MarchType.HelpResources || marchType == MarchType.Garrison;
    }

    /// <summary>
    /// March in the city under the queue key, or null; GetForeignMarchData does the same for
    /// foreign marches.
    /// </summary>
    public static MarchData GetMarchData(int cityId, string queueKey)
    {
        CityData city = GetCity(cityId);
        return city.March.ContainsKey(queueKey) ? city.March[queueKey] : null;
    }

    public static ForeignMarchData GetForeignMarchData(int cityId, string queueKey)
    {
        CityData city = GetCity(cityId);
        return city.ForeignMarch.ContainsKey(queueKey) ? city.ForeignMarch[queueKey] : null;
    }

    /// <summary>
    /// A location counts as owned when it has data with a user.
    /// </summary>
    public static bool IsAnyPlayerOwnLocation(WorldLocationData location)
    {
        return location.Data != null && location.Data.User != null;
    }

    /// <summary>
    /// Owned by the current user.
    /// </summary>
    public static bool IsMyResourceLocation(WorldLocationData location)
    {
        return IsAnyPlayerOwnLocation(location) && location.Data.User.Id == CoreBase.Game.User.Id;
    }

    /// <summary>
    /// Owned by someone who is neither the current user nor a member of the user's alliance.
    /// </summary>
    public static bool IsEnemyPlayerOwnLocation(WorldLocationData location)
    {
        if (!IsAnyPlayerOwnLocation(location))
        {
            return false;
        }
        return !location.IsMyLocation && !IsAllianceMember(location);
    }

    /// <summary>
    /// First own march whose location point equals p; MarchDirection.Unknown accepts any direction,
    /// otherwise the direction must match. Marches without a location are skipped.
    /// </summary>
    public static MarchData GetMarchByPoint(Point p, int cityId = 0, MarchDirection direction = MarchDirection.Unknown)
    {
        CityData city = GetCity(cityId);
        foreach (KeyValuePair<string, MarchData> kvp in city.March)
        {
            if (kvp.Value.Location == null)
            {
                continue;
            }
            if (kvp.Value.Location.Point != p)
            {
                continue;
            }

            if (direction == MarchDirection.Unknown)
            {
                return kvp.Value;
            }

            MarchData d = kvp.Value;
            if (d.Direction != direction)
            {
                continue;
            }

            return d;
        }

        return null;
    }

    /// <summary>
    /// Decides whether a march's figures may be shown. Own marches always may, watchtower spies
    /// never, foreign non-attack marches always, and incoming attacks only when the march's city
    /// has a watchtower at or above watchTowerLevel; with the default 0 any watchtower is enough,
    /// but having none hides the values.
    /// </summary>
    public static bool CanShowMarchValue(MarchBaseData march, int watchTowerLevel = 0)
    {
        if (march is MarchData)
        {
            return true;
        }

        if (march.Type == MarchType.WatchtowerSpy)
        {
            return false;
        }

        if (!IsIncomingAttackMarch(march.Type))
        {
            return true;
        }

        var watchtower = GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, march.CityId);

        return watchtower != null && watchtower.Level >= watchTowerLevel;
    }

    /// <summary>
    /// Plain and assault attacks count as incoming attacks.
    /// </summary>
    public static bool IsIncomingAttackMarch(MarchType marchType)
    {
        return marchType == MarchType.Attack || marchType == MarchType.AssaultAttack;
    }

    /// <summary>
    /// Travel time: the straight-line distance from the origin city to the destination, divided by
    /// slowestSpeed scaled by 1 + total bonus / 100, floored and at least 1. Points 3 and 4 apart
    /// give a distance of 5; with speed 0.001 and 25 percent that is 5 / 0.00125 = 4000. Garrison
    /// marches get no bonus, and study-quest marches return a fixed time before any of this runs.
    /// </summary>
    public static int CalculateMarchTime(int cityId, Point destination, double slowestSpeed, MarchType marchType, HeroData hero, LocationType locationType, bool isStudyQuestMarch = false, bool isSpy = false, bool withCompetitionBonuse = true)
    {
        // The origin city is indexed directly, so cityId must be one of the user's cities.
        CityData originCity = CoreBase.Game.User.Cities[cityId];

        if (isStudyQuestMarch)
        {
            return Constants.AttackEnemyStudyQuestMarchTime;
        }

        var distance = Math.Sqrt(Math.Pow(originCity.Point.X - destination.X, 2) + Math.Pow(originCity.Point.Y - destination.Y, 2));

        double bonus = 0;

        // The armor and hero skill parts count only when a hero is passed; the armor part reads
        // the current city's hero and the skill part the origin city's hero, not the hero argument
        // itself.
        if (marchType != MarchType.Garrison)
        {
            // Armor
            bonus += (hero == null ? 0f : GetArmorBonus(CharacterType.MarchSpeedBonus));

            // Hero
            bonus += (hero == null ? 0f : GetHeroSkillValue(HeroSkillsType.MarchSpeedBonus, cityId));

            // Scanning marches take only the low-level watchtower research; every other type takes
            // the general march researches plus, by type, the market and spy extras.
            if (marchType == MarchType.Scanning)
            {
                bonus += GetUserResearchValue(ResearchType.MarchSpeedBonusLowLevelWatchtower);
            }
            else
            {
                // Researches
                bonus += GetUserResearchValue(ResearchType.MarchForceIncrease);
                bonus += GetUserResearchValue(ResearchType.MarchSpeedBonus);

                // Market
                if (marchType == MarchType.HelpResources)
                {
                    bonus += GetBuildingBonusSum(DictionaryInfo.BuildingType.Market, DictionaryInfo.BuildingBonusType.MarchSpeedup, cityId);
                }

                // Spy
                if (isSpy && marchType == MarchType.WatchtowerSpy)
                {
                    // Added only when isSpy is set and the march is a watchtower spy.
                    bonus += GetUserResearchValuesSum(ResearchType.ImproveUpkeep, ResearchType.SpyBonusImprove);
                }
            }

            bonus += GetBoostBonus(BoostType.MarchSpeedBonus);
            bonus += GetBoostBonus(BoostType.SpySpeedBonus);

            // The skin bonus comes from the current city, not from the origin city.
            CityBoostSkinData boostSkin = CoreBase.Game.User.CurrentCity.BoostSkin;

            if (boostSkin != null)
            {
                foreach (KeyValuePair<int, double> boost in boostSkin.Skin.Boosts)
                {
                    if ((BoostType)boost.Key == BoostType.MarchSpeedSkin)
                    {
                        bonus += boost.Value;
                    }
                }
            }

            if (withCompetitionBonuse)
            { 
               bonus += CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.UnitsMarchSpeedIncrease);
            }

            bonus += GetDignityBonus(BoostType.DignityMarchSpeedBonus);
            // The dignity penalty is subtracted, so the total bonus can go below zero and lengthen
            // the march.
            bonus -= GetDignityBonus(BoostType.DignityDecreaseMarchSpeed);
        }

        // Math.Max keeps even a zero distance at a time of 1.
        return Math.Max(1, (int)Math.Floor(distance / (slowestSpeed * (1 + bonus / 100f))));
    }

    /// <summary>
    /// Soonest-arriving foreign march of the type headed to the current city, taken from the sorted
    /// list.
    /// </summary>
    public static ForeignMarchData GetForeignMarch(MarchType type, int cityId = 0)
    {
        List<KeyValuePair<string, ForeignMarchData>> sorted = GetSortedForeignMarches(cityId);
        for (int i = 0; i < sorted.Count; i++)
        {
            KeyValuePair<string, ForeignMarchData> p = sorted[i];
            if (p.Value.Type != type)
            {
                continue;
            }

            return p.Value;
        }

        return null;
    }

    public static ForeignMarchData GetForeignAttack(int cityId = 0)
    {
        return GetForeignMarch(MarchType.Attack, cityId);
    }

    public static ForeignMarchData GetForeignReinforce(int cityId = 0)
    {
        return GetForeignMarch(MarchType.Reinforcement, cityId);
    }

    public static ForeignMarchData GetForeignSupport(int cityId = 0)
    {
        return GetForeignMarch(MarchType.HelpResources, cityId);
    }

    /// <summary>
    /// Copies the city's foreign marches, drops those not headed to the current city's coordinates,
    /// and sorts the rest by remaining time, shortest first. Removing from the end keeps earlier
    /// indexes valid while the loop runs, and working on a copy leaves the city's dictionary
    /// untouched.
    /// </summary>
    public static List<KeyValuePair<string, ForeignMarchData>> GetSortedForeignMarches(int cityId = 0)
    {
        CityData city = GetCity(cityId);
        List<KeyValuePair<string, ForeignMarchData>> copy = city.ForeignMarch.ToList();
        for (int i = copy.Count - 1; i >= 0; i--)
        {
            if (!IsForeignMarchComeToMe(copy[i].Value))
            {
                // Remove if not our
                copy.RemoveAt(i);
            }
        }

        copy.Sort(delegate (KeyValuePair<string, ForeignMarchData> p1, KeyValuePair<string, ForeignMarchData> p2)
                  {
                      return (int)(p1.Value.RemainingTime - p2.Value.RemainingTime);
                  });
        return copy;
    }

    /// <summary>
    /// Outgoing own march that belongs to the assault, or null.
    /// </summary>
    public static MarchData GetAssaultForwardMarch(string assaultId, int cityId = 0)
    {
        CityData city = GetCity(cityId);
        foreach (var kvp in city.March)
        {
            if (kvp.Value.AssaultId != assaultId)
            {
                continue;
            }

            if (kvp.Value.Direction != MarchDirection.Outgoing)
            {
                continue;
            }

            return kvp.Value;
        }

        return null;
    }

    /// <summary>
    /// Reinforcement in the city that belongs to the assault, or null.
    /// </summary>
    public static ReinforceData GetAssaultReinforce(string assaultId, int cityId = 0)
    {
        CityData city = GetCity(cityId);
        foreach (var kvp in city.ReinforceMarch)
        {
            if (kvp.Value.AssaultId == assaultId)
            {
                return kvp.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Linear search of the alliance member list for the march owner's id; false with no march or
    /// no alliance.
    /// </summary>
    public static bool IsUserAllianceMarch(ForeignMarchData march)
    {
        bool result = false;
        if (march != null && CoreBase.Game.User.Alliance != null)
        {
            foreach (AllianceMemberData memberData in CoreBase.Game.User.AllianceMembers.List)
            {
                if (memberData.User.Id == march.User.Id)
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Counts marches that take a march slot: own marches passing IsCommonMarch, plus foreign
    /// marches aimed at the current city that pass it too, except attacks sent by alliance members.
    /// </summary>
    public static int CountMarches(int cityId)
    {
        CityData city = CoreBase.Game.User.GetCity(cityId);
        int result = 0;

        foreach (var m in city.March)
        {
            result += (IsCommonMarch(m.Value) ? 1 : 0);
        }

        foreach (var m in city.ForeignMarch)
        {
            if (m.Value.Type == MarchType.Attack && IsUserAllianceMarch(m.Value))
            {
                continue;
            }

            if (!IsForeignMarchComeToMe(m.Value))
            {
                continue;
            }

            result += (IsCommonMarch(m.Value) ? 1 : 0);
        }

        return result;
    }

    /// <summary>
    /// Own assault carriage marches that block relocating the city.
    /// </summary>
    public static int CountAssaultMarchBlockedCityRelocation(int cityId)
    {
        CityData city = CoreBase.Game.User.GetCity(cityId);
        int result = 0;

        foreach (var m in city.March)
        {
            if (!m.Value.IsAssault)
            {
                continue;
            }

            if (m.Value.Type != MarchType.AssaultCarriage)
            {
                continue;
            }

            result += (IsMarchBlockedCityRelocation(m.Value) ? 1 : 0);
        }

        return result;
    }

    /// <summary>
    /// Counts defence entries that belong to an assault team.
    /// </summary>
    public static int CountAssaultJoinBlockedCityRelocation(int cityId)
    {
        CityData city = CoreBase.Game.User.GetCity(cityId);
        int result = 0;

        foreach (var d in city.DefenceMarch)
        {
            if (!d.Value.IsAssaultTeam)
            {
                continue;
            }

            result++;
        }

        return result;
    }

    /// <summary>
    /// Own marches that block relocation, plus foreign marches aimed at the current city, excluding
    /// alliance attacks and reinforcement or assault types.
    /// </summary>
    public static int CountMarchBlockedCityRelocation(int cityId)
    {
        CityData city = CoreBase.Game.User.GetCity(cityId);
        int result = 0;

        foreach (var m in city.March)
        {
            result += (IsMarchBlockedCityRelocation(m.Value) ? 1 : 0);
        }

        foreach (var m in city.ForeignMarch)
        {
            if (m.Value.Type == MarchType.Attack && IsUserAllianceMarch(m.Value))
            {
                continue;
            }

            if (!IsForeignMarchComeToMe(m.Value))
            {
                continue;
            }

            if (m.Value.Type == MarchType.Reinforcement || m.Value.Type == MarchType.Assault || m.Value.Type == MarchType.AssaultCarriage)
            {
                continue;
            }

            result += (IsMarchBlockedCityRelocation(m.Value) ? 1 : 0);
        }

        return result;
    }

    /// <summary>
    /// Units away from the current city: its own non-incoming marches except assault carriages,
    /// plus foreign marches owned by the user that started from the current city, are not headed to
    /// it, and whose figures CanShowMarchValue allows at watchtower level 5.
    /// </summary>
    public static int TotalUnitsInMarch()
    {
        CityData city = CoreBase.Game.User.CurrentCity;

        int result = 0;

        // Count current player marches
        foreach (var p in city.March)
        {
            // Exclude garisson marches from count
            if (p.Value.Direction == MarchDirection.Incoming)
            {
                continue;
            }

            if (p.Value.CityId != CoreBase.Game.User.CurrentCityId)
            {
                continue;
            }

            // Exclude assault
            if (p.Value.Type == MarchType.AssaultCarriage)
            {
                continue;
            }

            result += p.Value.SurvivedUnitCount;
        }

        // Count foreign marches
        foreach (var p in city.ForeignMarch)
        {
            // Exclude garisson marches from count
            if (p.Value.Direction == MarchDirection.Incoming)
            {
                continue;
            }

            if (p.Value.CityId != CoreBase.Game.User.CurrentCityId)
            {
                continue;
            }

            if (p.Value.User.Id != CoreBase.Game.User.Id)
            {
                continue;
            }

            if (IsForeignMarchComeToMe(p.Value))
            {
                continue;
            }
            
            if (CanShowMarchValue(p.Value, 5))
            {
                result += p.Value.SurvivedUnitCount;
            }
        }

        return result;
    }

    /// <summary>
    /// A march that takes a slot must be showable, and a foreign one must also target the current
    /// city; then only outgoing and support directions count.
    /// </summary>
    public static bool IsCommonMarch(MarchBaseData data)
    {
        if (!CanShowMarchValue(data, 0))
        {
            return false;
        }

        if (!(data is ForeignMarchData))
        {
            return data.Direction == MarchDirection.Outgoing || data.Direction == MarchDirection.Support;
        }

        if (!IsForeignMarchComeToMe(data))
        {
            return false;
        }

        return data.Direction == MarchDirection.Outgoing || data.Direction == MarchDirection.Support;
    }
    
    /// <summary>
    /// Foreign attack, assault attack and watchtower spy marches never block relocation. An own
    /// march blocks when it is an assault carriage or goes outgoing, as support or as resettlement
    /// out; a foreign march blocks only when it targets the current city and goes outgoing or as
    /// support.
    /// </summary>
    public static bool IsMarchBlockedCityRelocation(MarchBaseData data)
    {
        if (data is ForeignMarchData)
        {
            if (data.Type == MarchType.AssaultAttack || data.Type == MarchType.Attack || data.Type == MarchType.WatchtowerSpy)
            {
                return false;
            }
        }

        if (!(data is ForeignMarchData))
        {
            return data.Type == MarchType.AssaultCarriage || data.Direction == MarchDirection.Outgoing || data.Direction == MarchDirection.Support || data.Direction == MarchDirection.Resettlement_Out;
        }

        if (!IsForeignMarchComeToMe(data))
        {
            return false;
        }

        return data.Direction == MarchDirection.Outgoing || data.Direction == MarchDirection.Support;
    }

    /// <summary>
    /// A showable march coming in counts as a garrison.
    /// </summary>
    public static bool IsGarrison(MarchBaseData data)
    {
        if (!CanShowMarchValue(data, 0))
        {
            return false;
        }

        return data.Direction == MarchDirection.Incoming;
    }

    /// <summary>
    /// Own incoming garrisons plus every reinforcement entry of the city.
    /// </summary>
    public static int CountGarissons(int cityId)
    {
        CityData city = CoreBase.Game.User.GetCity(cityId);
        int result = 0;

        foreach (var kvp in city.March)
        {
            result += (IsGarrison(kvp.Value) ? 1 : 0);
        }

        result += city.ReinforceMarch.Count;

        return result;
    }

    /// <summary>
    /// Survived units of the current city's incoming marches plus all of its reinforcements.
    /// </summary>
    public static int TotalUnitsInGarrison()
    {
        CityData city = CoreBase.Game.User.CurrentCity;

        int result = 0;

        // Count current player marches
        foreach (var kvp in city.March)
        {
            // Count only garisson marches
            if (kvp.Value.Direction != MarchDirection.Incoming)
            {
                continue;
            }

            result += kvp.Value.SurvivedUnitCount;
        }

        // Count foreign marches
        foreach (var kvp in city.ReinforceMarch)
        {
            result += kvp.Value.SurvivedUnitCount;
        }
        return result;
    }

    /// <summary>
    /// Percentage total for march carrying capacity: the research, the hero skill and armor when a
    /// hero is selected, the competition bonus when included, and the active capacity boost.
    /// </summary>
    public static float GetUnitsCapacityBonus(bool isHeroSelected, bool includeCompetitionBonus = true)
    {
        float boostBonus = 0f;

        boostBonus += GetUserResearchValue(ResearchType.UnitCapacity);

        if (isHeroSelected)
        {
            boostBonus += GetHeroBonusValue(HeroSkillsType.MarchCapacityBonus) + GetArmorBonus(CharacterType.MarchCapacityBonus);
        }

        if (includeCompetitionBonus)
        {
            boostBonus += CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.EventMarchCapacityUpIncrease);
        }

        boostBonus += GetActiveBoostValue(BoostType.ActiveMarchCapacityIncrease);

        return boostBonus;
    }

    /// <summary>
    /// Same lookup as GetBoostBonus, made through the User property.
    /// </summary>
    private static float GetActiveBoostValue(BoostType boostType)
    {
        float result = 0;
        BoostData tempBoostData = null;
        if(User.Boosts.TryGetValue(boostType, out tempBoostData))
        {
            result = tempBoostData.Value;
        }
        return result;
    }

    /// <summary>
    /// Compares only X and Y of the current city and the march's location; the kingdom coordinate
    /// is not checked, and the march must have a location.
    /// </summary>
    public static bool IsForeignMarchComeToMe(MarchBaseData march)
    {
        return march != null
            && CoreBase.Game != null
            && CoreBase.Game.User != null
            && CoreBase.Game.User.CurrentCity.Point.X == march.Location.Point.X
            && CoreBase.Game.User.CurrentCity.Point.Y == march.Location.Point.Y;
    }

    public static bool IsNewOpened(int newId)
    {
        return false;
    }

    /// <summary>
    /// Checks one price against what the user holds. Items pass when one is owned at all, money
    /// compares against Value × count, resources against Value × count × costBonus, and materials
    /// against the amount held of the price's class; a resource price of 1000 with count 2 and cost
    /// bonus 0.8 needs 1600. Price types not in the switch never report a problem.
    /// </summary>
    public static bool IsProblem(DictionaryInfo.PriceBase item, int cityId, int count = 1, float costBonus = 1f, bool allianceCity = false)
    {
        switch (item.Type)
        {
            case PriceType.Item:

                DictionaryInfo.ItemPrice ip = item as DictionaryInfo.ItemPrice;
                if (GetUserItem(ip.ItemId) == null)
                {
                    return true;
                }
                break;

            case PriceType.Money:

                if (CoreBase.Game.User.Money < item.Value * count)
                {
                    return true;
                }
                break;

            case PriceType.Resource:

                DictionaryInfo.ResourcePrice rp = (DictionaryInfo.ResourcePrice)item;
                Data.CityResourceData res = GetResource(rp.ResourceType);

                if (res == null)
                {
                    return true;
                }

                if (res.Value < (rp.Value * count * costBonus))
                {
                    return true;
                }

                break;

            case PriceType.Material:

                DictionaryInfo.MaterialPrice mp = (DictionaryInfo.MaterialPrice)item;
                if (!User.Materials.ContainsKey(mp.MaterialId))
                {
                    return true;
                }

                Data.MaterialData md = User.Materials[mp.MaterialId];
                if (!md.Classes.ContainsKey(mp.Class))
                {
                    return true;
                }

                return md.Classes[mp.Class] < (mp.Value * count);

        }

        return false;
    }

    /// <summary>
    /// Checks one requirement. A building requirement fails when the city's type differs or the
    /// highest-level building with that id is missing or below the level; research compares the
    /// user's level; hero skill reads the current city's hero, where a missing skill fails. Other
    /// kinds pass.
    /// </summary>
    public static bool IsProblem(DictionaryInfo.RequirementBase item, int cityId)
    {
        switch (item.Type)
        {
            case DictionaryInfo.RequirementType.Building:
                DictionaryInfo.BuildingRequirement br = (DictionaryInfo.BuildingRequirement)item;
                CityData city = GetCity(cityId);
                if (br.CityType != city.Type)
                {
                    return true;
                }

                Data.BuildingData b = GetBuildingById(br.BuildingId, cityId);

                return b == null || b.Level < br.Level;

            case DictionaryInfo.RequirementType.Research:
                DictionaryInfo.ResearchRequirement r = (DictionaryInfo.ResearchRequirement)item;
                return GetUserResearchLevel(r.ResearchType) < r.Level;

            case DictionaryInfo.RequirementType.HeroSkill:
                DictionaryInfo.HeroSkillRequirement hs = (DictionaryInfo.HeroSkillRequirement)item;
                HeroData hd = CoreBase.Game.User.CurrentCity.Hero;
                return hd.Skills.ContainsKey(hs.SkillId) ? hs.Level > hd.Skills[hs.SkillId] : true;
        }

        return false;
    }

    /// <summary>
    /// Prices from the Virtual condition that IsProblem flags; an empty list when none fail or the
    /// condition has no prices. The Virtual condition itself must be non-null.
    /// </summary>
    public static List<DictionaryInfo.PriceBase> GetPriceProblems(int cityId, DictionaryInfo.Obtains obtains, int count = 1, float costBonus = 1f, bool allianceCity = false)
    {
        List<DictionaryInfo.PriceBase> ps = new List<DictionaryInfo.PriceBase>();
        DictionaryInfo.Condition c = obtains.Virtual;
        if (c.Prices == null)
        {
            return ps;
        }

        for (int i = 0, n = c.Prices.Count; i < n; ++i)
        {
            DictionaryInfo.PriceBase item = c.Prices[i];
            if (IsProblem(item, cityId, count, costBonus, allianceCity))
            {
                ps.Add(item);
            }
        }

        return ps;
    }

    /// <summary>
    /// Requirement counterpart of GetPriceProblems, with the same empty-list results.
    /// </summary>
    public static List<DictionaryInfo.RequirementBase> GetRequirementProblems(int cityId, DictionaryInfo.Obtains obtains)
    {
        List<DictionaryInfo.RequirementBase> rs = new List<DictionaryInfo.RequirementBase>();
        DictionaryInfo.Condition c = obtains.Virtual;
        if (c.Requirements == null)
        {
            return rs;
        }

        for (int i = 0, n = c.Requirements.Count; i < n; ++i)
        {
            DictionaryInfo.RequirementBase item = c.Requirements[i];
            if (IsProblem(item, cityId))
            {
                rs.Add(item);
            }
        }

        return rs;
    }

    /// <summary>
    /// Null when there is nothing to check; otherwise a new Condition with time 0 listing only the
    /// failing prices and requirements, so two empty lists mean the upgrade can go ahead.
    /// </summary>
    public static DictionaryInfo.Condition GetUpgradeProblems(int cityId, DictionaryInfo.Obtains obtains, int count = 1, float costBonus = 1f, bool allianceCity = false)
    {
        DictionaryInfo.Condition c = obtains.Virtual;
        if (c == null)
        {
            return null;
        }

        if (c.Prices == null && c.Requirements == null)
        {
            return null;
        }

        List<DictionaryInfo.PriceBase> prices = GetPriceProblems(cityId, obtains, count, costBonus, allianceCity);

        List<DictionaryInfo.RequirementBase> requirements = GetRequirementProblems(cityId, obtains);

        return new DictionaryInfo.Condition(0, prices, requirements);
    }

    /// <summary>
    /// Reads the first money price of the Real condition, unlike the other price helpers, which
    /// read Virtual; -1 when there is none.
    /// </summary>
    public static long GetUpgradeMoney(DictionaryInfo.Obtains obtains)
    {
        if (obtains == null ||
            obtains.Real == null ||
            obtains.Real.Prices == null)
        {
            return -1L;
        }

        foreach (DictionaryInfo.PriceBase p in obtains.Real.Prices)
        {
            if (p.Type != PriceType.Money)
            {
                continue;
            }

            DictionaryInfo.MoneyPrice money = p as DictionaryInfo.MoneyPrice;
            if (money != null)
            {
                return money.Value;
            }
        }

        return -1L;
    }

    /// <summary>
    /// First price of the resource type in the Virtual condition, or -1 when absent; -1 is also
    /// returned when the condition has no requirement list, even if it has prices.
    /// </summary>
    public static long GetUpgradePrice(DictionaryInfo.Obtains obtains, ResourceType type)
    {
        DictionaryInfo.Condition c = obtains.Virtual;
        if (c.Prices == null || c.Requirements == null)
        {
            return -1L;
        }

        foreach (DictionaryInfo.PriceBase p in c.Prices)
        {
            if (p.Type != PriceType.Resource)
            {
                continue;
            }

            DictionaryInfo.ResourcePrice rp = p as DictionaryInfo.ResourcePrice;
            if (rp != null)
            {
                if (type != rp.ResourceType)
                {
                    continue;
                }

                return rp.Value;
            }
        }

        return -1L;
    }

    /// <summary>
    /// Time of the Virtual condition, or -1 when the condition has no price list.
    /// </summary>
    public static int GetUpgradeTime(DictionaryInfo.Obtains obtains)
    {
        DictionaryInfo.Condition c = obtains.Virtual;
        if (c.Prices == null)
        {
            return -1;
        }

        return c.Time;
    }

    public static int GetUpgradePopulation(DictionaryInfo.Obtains obtains)
    {
        return -1;
    }

    #endregion

    #region QUESTS
    public static string GetQuestIconPath(DictionaryInfo.QuestBase quest)
    {
        return quest.Icon;
    }

    public static string GetQuestName(DictionaryInfo.QuestBase quest)
    {
        return GetQuestName(quest.Id);
    }

    public static string GetQuestDescription(DictionaryInfo.QuestBase quest)
    {
        return GetQuestDescription(quest.Id);
    }

    public static string GetQuestScreenName(DictionaryInfo.QuestBase quest)
    {
        return GetQuestName(quest.Id);
    }

    /// <summary>
    /// Localized quest name passed through Helper.LocalizedToNGUIString; a missing node gives an
    /// empty string. The description and screen-name lookups below work the same way.
    /// </summary>
    public static string GetQuestName(int questId)
    {
        if (Language.Quests.QuestsName[questId] == null)
        {
            return String.Empty;
        }

        SimpleJson.JSONNode node = Language.Quests.QuestsName[questId];

        return Helper.LocalizedToNGUIString((string)node);
    }

    public static string GetQuestDescription(int questId)
    {
        if (Language.Quests.Quests_Description[questId] == null)
        {
            return String.Empty;
        }

        SimpleJson.JSONNode node = Language.Quests.Quests_Description[questId];

        return Helper.LocalizedToNGUIString((string)node);
    }

    public static string GetQuestScreenName(int questId)
    {
        if (Language.Quests.Screen_QuestsName[questId] == null)
        {
            return String.Empty;
        }
        SimpleJson.JSONNode node = Language.Quests.Screen_QuestsName[questId];

        return Helper.LocalizedToNGUIString((string)node);
    }

    #endregion

    /// <summary>
    /// Label of the form "Name(12)", with " (level 3)" appended once the research has a level; the
    /// research must exist in the dictionary.
    /// </summary>
    public static string ResearchNameWithLevel(ResearchType researchType)
    {
        DictionaryInfo.Research research = GetResearch(researchType);
        int level = GetUserResearchLevel(researchType);

        string result = string.Format("{0}({1})", research.Name, (int)researchType);
        if (level > 0)
        {
            result += string.Format(" (level {0})", level);
        }

        return result;
    }

    /// <summary>
    /// ResearchClass.Unknown acts as a wildcard returning every research; null when no dictionary
    /// or research table is loaded.
    /// </summary>
    public static List<DictionaryInfo.Research> GetResearchByClass(ResearchClass researchClass, bool allianceResearches = false)
    {
        if (Dictionary == null)
        {
            return null;
        }

        if (Dictionary.Research == null)
        {
            return null;
        }

        List<DictionaryInfo.Research> result = new List<DictionaryInfo.Research>();

        foreach (var p in Dictionary.Research)
        {
            if (researchClass != ResearchClass.Unknown && researchClass != p.Value.Class)
            {
                continue;
            }

            result.Add(p.Value);
        }

        return result;
    }

    /// <summary>
    /// Research types the user has, filtered by class the same way; user entries missing from the
    /// dictionary are skipped.
    /// </summary>
    public static List<ResearchType> GetUserResearchByClass(ResearchClass researchClass)
    {
        if (User == null)
        {
            return null;
        }

        if (User.Research == null)
        {
            return null;
        }

        List<ResearchType> result = new List<ResearchType>();

        foreach (var p in User.Research)
        {
            DictionaryInfo.Research d = CoreBase.Game.Dictionary.Research.ContainsKey(p.Key) ? CoreBase.Game.Dictionary.Research[p.Key] : null;
            if (d == null)
            {
                continue;
            }

            if (researchClass != ResearchClass.Unknown && researchClass != d.Class)
            {
                continue;
            }

            result.Add(p.Key);
        }

        return result;
    }

    public static DictionaryInfo.Research GetResearch(ResearchType type)
    {
        return Dictionary.Research.ContainsKey(type) ? CoreBase.Game.Dictionary.Research[type] : null;
    }

    /// <summary>
    /// User's level of the research, 0 when not researched.
    /// </summary>
    public static int GetUserResearchLevel(ResearchType type)
    {
        return CoreBase.Game.User.Research.ContainsKey(type) ? CoreBase.Game.User.Research[type] : 0;
    }

    /// <summary>
    /// Value of the user's current level of the research; 0 when unresearched, unknown to the
    /// dictionary, or the level has no entry.
    /// </summary>
    public static float GetUserResearchValue(ResearchType type)
    {
        int level = GetUserResearchLevel(type);
        if (level == 0)
        {
            return 0;
        }
        DictionaryInfo.Research research = GetResearch(type);
        if (research == null)
        {
            return 0;
        }
        return research.Levels.ContainsKey(level) ? (float)research.Levels[level].Value : 0;
    }

    public static float GetUserResearchValuesSum(params ResearchType[] types)
    {
        float result = 0;

        for (int i = 0; i < types.Length; i++)
        {
            result += GetUserResearchValue(types[i]);
        }

        return result;
    }

    /// <summary>
    /// Research cost multiplier from the hero's research cost skill, 1 / (1 + percent / 100).
    /// </summary>
    public static float GetResearchCostBonus()
    {
        float value = GetHeroBonusValue(HeroSkillsType.ResearchCostBonus);

        return 1 / (1 + value * 0.01f);
    }

    /// <summary>
    /// Null without a dictionary, for an unknown research, or for a level above MaxLevel or absent.
    /// </summary>
    public static DictionaryInfo.Obtains GetUpgradeObtains(ResearchType type, int level)
    {
        if (Dictionary == null)
        {
            return null;
        }

        if (!Dictionary.Research.ContainsKey(type))
        {
            return null;
        }

        DictionaryInfo.Research r = Dictionary.Research[type];
        if (level > r.MaxLevel || !r.Levels.ContainsKey(level))
        {
            return null;
        }

        return r.Levels[level].Obtains;
    }

    public static long GetUpgradePrice(ResearchType type, int level, ResourceType resourceType)
    {
        DictionaryInfo.Obtains o = GetUpgradeObtains(type, level);

        if (o == null)
        {
            return -1L;
        }

        return GetUpgradePrice(o, resourceType);
    }

    public static long GetUpgradeMoney(ResearchType type, int level)
    {
        DictionaryInfo.Obtains o = GetUpgradeObtains(type, level);

        if (o == null)
        {
            return -1L;
        }

        return GetUpgradeMoney(o);
    }

    public static int GetUpgradeTime(ResearchType type, int level)
    {
        DictionaryInfo.Obtains o = GetUpgradeObtains(type, level);

        if (o == null)
        {
            return -1;
        }
        return GetUpgradeTime(o);
    }

    /// <summary>
    /// Checks the research level with the research cost multiplier applied; a cityId below 0 means
    /// the current city.
    /// </summary>
    public static DictionaryInfo.Condition GetUpgradeProblems(ResearchType type, int level, int cityId = -1)
    {
        DictionaryInfo.Obtains o = GetUpgradeObtains(type, level);

        if (o == null)
        {
            return null;
        }

        if (cityId < 0)
        {
            cityId = User.CurrentCityId;
        }

        return GetUpgradeProblems(cityId, o, 1, GetResearchCostBonus(), false);
    }

    /// <summary>
    /// True when a research requirement of the level is unmet, and also when the level has no
    /// obtains or no requirement list; other requirement kinds are ignored.
    /// </summary>
    public static bool GetUpgradeResearchesRequirementProblems(ResearchType type, int level, int cityId = -1)
    {
        DictionaryInfo.Obtains o = GetUpgradeObtains(type, level);

        if (o == null)
        {
            return true;
        }

        DictionaryInfo.Condition c = o.Virtual;
        if (c.Requirements == null)
        {
            return true;
        }

        foreach (DictionaryInfo.RequirementBase item in c.Requirements)
        {
            switch (item.Type)
            {
                case DictionaryInfo.RequirementType.Research:
                    DictionaryInfo.ResearchRequirement researchRequirement = item as DictionaryInfo.ResearchRequirement;
                    if (GetUserResearchLevel(researchRequirement.ResearchType) < researchRequirement.Level)
                    {
                        return true;
                    }
                    break;

            }
        }
        return false;
    }

    #region RESOURCE

    /// <summary>
    /// Casts the int to ResourceType and delegates.
    /// </summary>
    public static Data.CityResourceData GetResource(int type, int cityId = 0)
    {
        return GetResource((ResourceType)type, cityId);
    }


    public static Data.CityResourceData GetResource(ResourceType type, int cityId = 0)
    {
        CityData city = GetCity(cityId);
        return city.Resources.ContainsKey(type) ? city.Resources[type] : null;
    }

    /// <summary>
    /// Truncates the stored double to long; a missing resource counts as 0.
    /// </summary>
    public static long GetResourceCount(ResourceType type, int cityId = 0)
    {
        CityResourceData resource = GetResource(type, cityId);
        return resource != null ? (long)resource.Value : 0;
    }

    public static double GetResourceCountInDouble(ResourceType type, int cityId = 0)
    {
        CityResourceData resource = GetResource(type, cityId);
        return resource != null ? resource.Value : 0;
    }

    /// <summary>
    /// True when count does not exceed the truncated stock.
    /// </summary>
    public static bool IsResourcesEnough(ResourceType type, long count, int cityId = 0)
    {
        return count <= DataHelper.GetResourceCount(type, cityId);
    }

    #endregion

    #region EVENTS
    /// <summary>
    /// User task by id, or null.
    /// </summary>
    public static TaskData GetTaskData(string taskId)
    {
        return User.Tasks.ContainsKey(taskId) ? User.Tasks[taskId] : null;
    }

    public static int GetCompletedTasksCount()
    {
        return CoreBase.Game.TaskManager.CompletedTasksCount;
    }

    public static int GetAvailableTasksCount()
    {
        return CoreBase.Game.TaskManager.AvailableTasksCount;
    }

    public static float GetNotCompletedCompetitions()
    {
        return CoreBase.Game.CompetitionsManager.GetNotCompletedCompetitions;
    }

    public static string GetTownLevelLabel(int fraction = 0)
    {
        return Language.Stronghold_Dialog.LevelOfStronghold;
    }

    #endregion

    #region UNITS


    /// <summary>
    /// Serializes unit counts as a JSON array of objects with "uid" for the unit id and "c" for the
    /// count, so {5: 10} becomes [{"uid":5,"c":10}].
    /// </summary>
    public static SimpleJson.JSONArray CreateUnitsJson(Dictionary<UnitId, int> units)
    {
        SimpleJson.JSONArray array = new SimpleJson.JSONArray();
        foreach (var pair in units)
        {
            SimpleJson.JSONClass tmpObj = new SimpleJson.JSONClass();
            tmpObj["uid"] = (int)pair.Key;
            tmpObj["c"] = pair.Value;
            array.Add(tmpObj);
        }

        return array;
    }

    public static UnitData GetUnitQueueData(int cityId, string queueKey)
    {
        CityData city = GetCity(cityId);

        return city.UnitsQueue.ContainsKey(queueKey) ? city.UnitsQueue[queueKey] : null;
    }

    /// <summary>
    /// First queued training entry for the unit id in the city, or null.
    /// </summary>
    public static UnitData GetUnitQueueData(int cityId, UnitId id)
    {
        CityData city = GetCity(cityId);
        foreach (var queue in city.UnitsQueue)
        {
            if (queue.Value.Id == id)
            {
                return queue.Value;
            }
        }


        return null;
    }

    /// <summary>
    /// First recovery queue entry of the user for the city, or null; GetResurrectionQueueData works
    /// the same way on the resurrection queue.
    /// </summary>
    public static RecoveryData GetRecoveryQueueData(int cityId)
    {
        foreach (var data in CoreBase.Game.User.RecoveryQueue)
        {
            if (data.Value.CityId == cityId)
            {
                return data.Value;
            }
        }

        return null;
    }

    public static RecoveryData GetResurrectionQueueData(int cityId)
    {
        foreach (var data in CoreBase.Game.User.ResurrectionQueue)
        {
            if (data.Value.CityId == cityId)
            {
                return data.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Sums the queued units for the city; an entry for the city must exist, since the lookup's
    /// result is enumerated directly.
    /// </summary>
    public static int GetRecoveryQueueUnitsNumber(int cityId)
    {
        int count = 0;
        foreach (var unit in GetRecoveryQueueData(cityId).Units)
        {
            count += unit.Value;
        }
        return count;
    }

    public static int GetResurrectionQueueUnitsNumber(int cityId)
    {
        int count = 0;
        foreach (var unit in GetResurrectionQueueData(cityId).Units)
        {
            count += unit.Value;
        }
        return count;
    }

    /// <summary>
    /// Adds recovery and resurrection units together; GetResurrectionUnitsNumber gives the
    /// resurrection part alone.
    /// </summary>
    public static int GetRecoveryUnitsNumber()
    {
        int count = 0;
        foreach (var unit in CoreBase.Game.User.RecoveryUnits)
        {
            count += unit.Value;
        }

        foreach (var unit in CoreBase.Game.User.ResurrectionUnits)
        {
            count += unit.Value;
        }

        return count;
    }

    public static int GetResurrectionUnitsNumber()
    {
        int count = 0;
        foreach (var unit in CoreBase.Game.User.ResurrectionUnits)
        {
            count += unit.Value;
        }

        return count;
    }

    /// <summary>
    /// For each unit type in the dictionary, adds the current city's count of that type.
    /// </summary>
    public static int GetTotalUnitInCity(int cityId = 0)
    {
        CityData city = CoreBase.Game.User.CurrentCity;
        int count = 0;
        foreach (var p in CoreBase.Game.Dictionary.Units)
        {
            if (city.Units.ContainsKey(p.Key))
            {
                count += city.Units[p.Key].Count;
            }
        }

        return count;
    }

    public static UnitData GetUnitById(UnitId id, int cityId = 0)
    {
        CityData city = GetCity(cityId);
        return city.Units.ContainsKey(id) ? city.Units[id] : null;
    }

    /// <summary>
    /// Units of the id away from the city: survivors in its own marches plus survivors in its
    /// reinforcements, with every null level along the way skipped.
    /// </summary>
    public static int GetOutOfCityUnitCount(UnitId id, int cityId = 0)
    {
        CityData city = GetCity(cityId);
        if (city == null)
        {
            return 0;
        }

        int count = 0;
        if (city.March != null)
        {
            foreach (var pair in city.March)
            {
                if (pair.Value == null)
                {
                    continue;
                }

                if (pair.Value.UnitList == null)
                {
                    continue;
                }

                foreach (var arg in pair.Value.UnitList)
                {
                    if (arg.Id == id)
                    {
                        count += arg.Survived;
                    }
                }
            }
        }

        if (city.ReinforceMarch != null)
        {
            foreach (var p in city.ReinforceMarch)
            {
                if (p.Value == null)
                {
                    continue;
                }

                if (p.Value.Units == null)
                {
                    continue;
                }

                if (p.Value.Units.List == null)
                {
                    continue;
                }

                foreach (var q in p.Value.Units.List)
                {
                    if (q.Id == id)
                    {
                        count += q.Survived;
                    }
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Units of the id at home plus those away from the city.
    /// </summary>
    public static int GetAllUnitsCount(UnitId id, int cityId = 0)
    {
        int result = 0;

        CityData city = GetCity(cityId);
        if (city.Units.ContainsKey(id))
        {
            result = city.Units[id].Count;
        }

        result += GetOutOfCityUnitCount(id, cityId);

        return result;
    }

    public static int GetUnitsInCityCount(int cityId = 0)
    {
        int count = 0;; 
        CityData city = GetCity(cityId);
        foreach (var p in city.Units)
        {
            count += p.Value.Count;
        }

        return count;
    }

    public static int GetUnitsInCityCountByUnitClass(UnitClass unitClass, int cityId = 0)
    {
        int count = 0; ;
        CityData city = GetCity(cityId);
        foreach (var p in city.Units)
        {
            if (p.Value.Unit.Class != unitClass)
            {
                continue;
            }

            count += p.Value.Count;
        }

        return count;

    }

    /// <summary>
    /// Attack needs an offensive unit, watchtower spy needs a scout, and any other march type
    /// accepts any unit; true as soon as a qualifying unit has a positive count.
    /// </summary>
    public static bool HasUnits(MarchType type, int cityId = 0)
    {
        CityData city = GetCity(cityId);

        foreach (var p in city.Units)
        {
            UnitData d = p.Value;

            if (type == MarchType.Attack && d.Unit.Class != UnitClass.Offensive)
            {
                continue;
            }

            if (type == MarchType.WatchtowerSpy && d.Unit.Class != UnitClass.Scout)
            {
                continue;
            }

            if (d.Count > 0)
            {
                return true;
            }
        }

        return false;
    }

    public static bool HasAnyUnits(int cityId = 0)
    {
        CityData city = GetCity(cityId);
        foreach (var p in city.Units)
        {
            if (p.Value.Count > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// False as soon as any resource of the city has negative gain.
    /// </summary>
    public static bool CheckUnitResourceGain(int cityId = 0)
    {
        CityData city = GetCity(cityId);
        foreach (var p in city.Resources)
        {
            if (p.Value.Gain < 0f)
            {
                return false;
            }
        }

        return true;
    }

    public static long GetUpgradePrice(DictionaryInfo.Unit u, ResourceType resource)
    {
        return GetUpgradePrice(u.Obtains, resource);
    }

    public static int GetTrainTime(DictionaryInfo.Unit u)
    {
        return GetUpgradeTime(u.Obtains);
    }

    /// <summary>
    /// Hospital time and money come from the unit's LazaretCosts obtains rather than its training
    /// obtains.
    /// </summary>
    public static int GetTrainTimeForHospital(DictionaryInfo.Unit u)
    {
        return GetUpgradeTime(u.LazaretCosts);
    }

    public static long GetUpgradeMoney(DictionaryInfo.Unit u)
    {
        return GetUpgradeMoney(u.Obtains);
    }

    /// <summary>
    /// Resurrection costs half of the training money.
    /// </summary>
    public static double GetUpgradeMoneyForResurrection(DictionaryInfo.Unit u)
    {
        return GetUpgradeMoney(u.Obtains)*0.5;
    }

    /// <summary>
    /// Half the training money less the competition percent: 1000 gives 500, and a 20 percent bonus
    /// leaves 400.
    /// </summary>
    public static double GetUpgradeMoneyForResurrectionWithBonuses(DictionaryInfo.Unit u)
    {
        int bonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.ReduceMerits);
        double price = GetUpgradeMoney(u.Obtains) * 0.5;
        return price - (price*bonus/100);
    }

    public static long GetUpgradeMoneyForHospital(DictionaryInfo.Unit u)
    {
        return GetUpgradeMoney(u.LazaretCosts);
    }

    public static DictionaryInfo.Condition GetUpgradeProblems(int cityId, DictionaryInfo.Unit u, int count = 1, float costBonus = 1f)
    {
        return GetUpgradeProblems(cityId, u.Obtains, count, costBonus, false);
    }

    /// <summary>
    /// Carrying load: each unit's capacity × total, truncated per unit and summed, then raised by
    /// the unit capacity research percent and truncated again. Capacity 2.5 × 3 = 7.5 adds 7; with
    /// 10 percent research, 7 × 1.1 = 7.7 gives 7.
    /// </summary>
    public static int CalculateUnitsLoad(List<UnitData> units)
    {
        int load = 0;
        for (int i = 0; i < units.Count; i++)
        {
            UnitData d = units[i];
            load += (int)(d.Unit.Capacity * d.Total);
        }
        return (int)(load*(1f + GetUserResearchValue(ResearchType.UnitCapacity)/100f));
    }

    /// <summary>
    /// Same load computed from survivors instead of totals.
    /// </summary>
    public static int CalculateSurvivedUnitsLoad(List<UnitData> units)
    {
        int load = 0;
        for (int i = 0; i < units.Count; i++)
        {
            UnitData d = units[i];
            load += (int)(d.Unit.Capacity * d.Survived);
        }
        return (int)(load * (1f + GetUserResearchValue(ResearchType.UnitCapacity)/100f));
    }

    public static string GetUnitIcon(this UnitData unit, int fractionId = 0)
    {
        if (unit == null)
        {
            return null;
        }

        return unit.Unit.GetUnitIcon(fractionId);
    }

    public static string GetUnitSkin(this UnitData unit, int fractionId = 0)
    {
        if (unit == null)
        {
            return null;
        }

        return unit.Unit.GetUnitSkin(fractionId);
    }

    /// <summary>
    /// Icon for a faction, defaulting to the user's faction when fractionId is 0; null when that
    /// faction's entry is missing. The round icon and the skin use the same lookup.
    /// </summary>
    public static string GetUnitIcon(this DictionaryInfo.Unit unit, int fractionId = 0)
    {
        if (unit == null)
        {
            return null;
        }

        if (fractionId == 0)
        {
            fractionId = CoreBase.Game.User.Fraction;
        }

        DictionaryInfo.Unit.Fraction fraction;
        if (!unit.Fractions.TryGetValue(fractionId, out fraction))
        {
            return null;
        }

        return fraction.Icon;
    }

    public static string GetUnitRoundIcon(this DictionaryInfo.Unit unit, int fractionId = 0)
    {
        if (unit == null)
        {
            return null;
        }

        if (fractionId == 0)
        {
            fractionId = CoreBase.Game.User.Fraction;
        }

        DictionaryInfo.Unit.Fraction fraction;
        if (!unit.Fractions.TryGetValue(fractionId, out fraction))
        {
            return null;
        }

        return fraction.LargeIcon;
    }

    public static string GetUnitSkin(this DictionaryInfo.Unit unit, int fractionId = 0)
    {
        if (unit == null)
        {
            return null;
        }

        if (fractionId == 0)
        {
            fractionId = CoreBase.Game.User.Fraction;
        }

        DictionaryInfo.Unit.Fraction fraction;
        if (!unit.Fractions.TryGetValue(fractionId, out fraction))
        {
            return null;
        }

        return fraction.Skin;
    }

    public static string GetUnitName(this UnitData unit, int fraction = 0)
    {
        return unit != null ? unit.Unit.GetUnitName(fraction) : null;
    }

    public static string GetUnitName(this DictionaryInfo.Unit unit, int fraction = 0)
    {
        return unit != null ? GetUnitName((int)unit.Id, fraction) : null;
    }

    public static string GetUnitName(this Braredex.Vikings.Server.API.Dictionary.UnitId unit, int fraction = 0)
    {
        return GetUnitName((int)unit, fraction);
    }

    /// <summary>
    /// Every GetUnitName overload ends here; the name comes from the localized table by unit id,
    /// and the fraction does not change it.
    /// </summary>
    public static string GetUnitName(int unit, int fraction = 0)
    {
        return Language.Units.Name[unit];
    }

    public static string GetUnitDescription(this UnitData unit, int fraction = 0)
    {
        return unit != null ? unit.Unit.GetUnitDescription(fraction) : null;
    }

    public static string GetUnitDescription(this DictionaryInfo.Unit unit, int fraction = 0)
    {
        return unit != null ? unit.Id.GetUnitDescription(fraction) : null;
    }

    public static string GetUnitDescription(this Braredex.Vikings.Server.API.Dictionary.UnitId unit, int fraction = 0)
    {
        return GetUnitDescription((int)unit, fraction);
    }

    public static string GetUnitDescription(int unit, int fraction = 0)
    {
        return Language.Units.Description_full[unit];
    }

    public static string GetUnitDescriptionShort(this UnitData unit, int fraction = 0)
    {
        return unit != null ? unit.Unit.GetUnitDescriptionShort(fraction) : null;
    }

    public static string GetUnitDescriptionShort(this DictionaryInfo.Unit unit, int fraction = 0)
    {
        return unit != null ? unit.Id.GetUnitDescriptionShort(fraction) : null;
    }

    public static string GetUnitDescriptionShort(this Braredex.Vikings.Server.API.Dictionary.UnitId unit, int fraction = 0)
    {
        return GetUnitDescriptionShort((int)unit, fraction);
    }

    public static string GetUnitDescriptionShort(int unit, int fraction = 0)
    {
        return Language.Units.Description_short[unit];
    }

    #endregion

    #region VIP SLIDER

    /// <summary>
    /// Sum of points over all VIP levels.
    /// </summary>
    public static int GetAllLevelsVipPointsNumber()
    {
        int vipPoints = 0;
        foreach (KeyValuePair<int, VipLevel> keyValuePair in CoreBase.Game.Dictionary.VipLevels)
        {
            vipPoints += keyValuePair.Value.Points;
        }
        return vipPoints;
    }

    /// <summary>
    /// Points of all VIP levels up to and including the user's current level; the early return
    /// assumes the levels enumerate in ascending key order.
    /// </summary>
    public static int GetVipPointsToCurrentLevel()
    {
        int vipPoints = 0;
        foreach (KeyValuePair<int, VipLevel> keyValuePair in CoreBase.Game.Dictionary.VipLevels)
        {
            if (keyValuePair.Key > CoreBase.Game.User.VipStatusData.Id)
            {
                return vipPoints;
            }
            vipPoints += keyValuePair.Value.Points;
        }
        return vipPoints;
    }

    /// <summary>
    /// Points of the levels above the current one up to id inclusive: with current level 2 and id
    /// 4, levels 3 and 4 are added.
    /// </summary>
    public static int GetVipPointsToLevel(int id)
    {
        int vipPoints = 0;
        foreach (KeyValuePair<int, VipLevel> keyValuePair in CoreBase.Game.Dictionary.VipLevels)
        {

            if (keyValuePair.Key > CoreBase.Game.User.VipStatusData.Id && keyValuePair.Key <= id)
            {
                vipPoints += keyValuePair.Value.Points;
            }
        }
        return vipPoints;
    }

    /// <summary>
    /// Overall slider position: the user's points plus the points of levels already reached, over
    /// all points; 50 + 300 over 1000 gives 0.35.
    /// </summary>
    public static float GetPositionOnMainVipSlider()
    {
        return (CoreBase.Game.User.VipPoints + GetVipPointsToCurrentLevel()) / (float)GetAllLevelsVipPointsNumber();
    }

    /// <summary>
    /// Share of the level's points the user holds, or 1 when the level is unknown.
    /// </summary>
    public static float GetPositionOnCurrentVipSlider(int id)
    {
        if (CoreBase.Game.Dictionary.VipLevels.ContainsKey(id))
        {
            return CoreBase.Game.User.VipPoints / (float)CoreBase.Game.Dictionary.VipLevels[id].Points;
        }
        return 1f;
    }

    /// <summary>
    /// Value of the first boost of the type in the user's current VIP level, 0 if absent; the level
    /// must exist in the dictionary.
    /// </summary>
    public static float GetCurrentVipBonus(BoostType type)
    {
        int currentLevel = CoreBase.Game.User.VipStatusData.Id;
        Dictionary<BoostType, VipLevelBoostData> boosts = CoreBase.Game.Dictionary.VipLevels[currentLevel].Boosts;
        foreach (KeyValuePair<BoostType, VipLevelBoostData> pair in boosts)
        {
            if (pair.Value.BoostType == type)
            {
                return pair.Value.BoostValue;
            }
        }

        return 0;
    }

    /// <summary>
    /// Active VIP uses the level's speedup boost truncated to int; otherwise the dictionary's free
    /// speedup constant applies. 0 when the user or dictionary is missing.
    /// </summary>
    public static float GetFreeSpeedupSeconds()
    {
        if (CoreBase.Game.User == null || CoreBase.Game.Dictionary == null)
        {
            return 0;
        }
        float value = CoreBase.Game.User.VipStatus == VipStatusType.Active ? (int)GetCurrentVipBonus(BoostType.SpeedUp) : CoreBase.Game.Dictionary.GetConstant(CommonConstants.FreeSpeedupBonus);

        return value;
    }

    /// <summary>
    /// Largest VIP level key, 0 when there are none.
    /// </summary>
    public static int GetMaxVipLevel()
    {
        int max = 0;
        foreach (int id in CoreBase.Game.Dictionary.VipLevels.Keys)
        {
            if (id > max)
            {
                max = id;
            }
        }
        return max;
    }
    #endregion
    #region VELTELIX

    /// <summary>
    /// Known world location at the point, or null.
    /// </summary>
    public static WorldLocationData GetLocationData(Point pt)
    {
        if (CoreBase.Game.User == null)
        {
            return null;
        }

        WorldLocationData result;
        CoreBase.Game.User.WorldLocations.TryGetValue(pt, out result);
        return result;
    }

    /// <summary>
    /// Reads location.Data.Type directly, so the location and its data must be present.
    /// </summary>
    public static bool IsResourceLocation(WorldLocationData location)
    {
        return IsResourceLocation(location.Data.Type);
    }

    /// <summary>
    /// Empty locations are rejected first, so Data is never read when it is missing.
    /// </summary>
    public static bool IsMonsterResourceLocation(WorldLocationData location)
    {
        if (IsEmptyLocation(location))
        {
            return false;
        }

        return IsMonsterResourceLocation(location.Data.Type);
    }

    /// <summary>
    /// True only for a monster zone whose monster has competition information.
    /// </summary>
    public static bool IsMonsterIsEnabledInCompetition(LocationData location)
    {
        if (location.Type != LocationType.MonsterZone)
        {
            return false;
        }

        var monsterInfo = CoreBase.Game.CompetitionsManager.GetMonsterInformation(location.MonsterId, location.MonsterTimeId);
        if (monsterInfo == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A resource location at level 7; a null location gives false.
    /// </summary>
    public static bool IsSpecialRevengeLocation(LocationData location)
    {
        if (location == null)
        {
            return false;
        }

        return IsResourceLocation(location.Type) && location.Level == 7;
    }

    /// <summary>
    /// Human and monster resource types, gold ones included.
    /// </summary>
    public static bool IsResourceLocation(LocationType type)
    {
        switch (type)
        {
            case LocationType.HumanGoldResource:
            case LocationType.HumanResourceField:
            case LocationType.HumanResourceForest:
            case LocationType.HumanResourceMeadow:
            case LocationType.HumanResourceMine:
            case LocationType.HumanResourceMountain:
            case LocationType.MonsterGoldResource:
            case LocationType.MonsterResource1:
            case LocationType.MonsterResource2:
            case LocationType.MonsterResource3:
            case LocationType.MonsterResource4:
            case LocationType.MonsterResource5:
            case LocationType.MonsterGoldResource2:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Monster resource types only, a subset of IsResourceLocation.
    /// </summary>
    public static bool IsMonsterResourceLocation(LocationType type)
    {
        switch(type)
        {
            case LocationType.MonsterResource1:
            case LocationType.MonsterResource2:
            case LocationType.MonsterResource3:
            case LocationType.MonsterResource4:
            case LocationType.MonsterResource5:
            case LocationType.MonsterGoldResource2:
                return true;
            default:
                return false;
        }
    }

    public static bool IsGoldLocation(LocationType type)
    {
        switch (type)
        {
            case LocationType.MonsterGoldResource2:
            case LocationType.HumanGoldResource:
            case LocationType.MonsterGoldResource:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// A null location, missing data or the standard type all count as empty.
    /// </summary>
    public static bool IsEmptyLocation(WorldLocationData location)
    {
        return location == null || location.Data == null || location.Data.Type == LocationType.Standart;
    }

    /// <summary>
    /// True when the location's owner is in the same alliance as the user; any missing link in the
    /// chain gives false.
    /// </summary>
    public static bool IsAllianceMember(WorldLocationData location)
    {
        if (CoreBase.Game.User.Alliance == null)
        {
            return false;
        }

        if (location == null)
        {
            return false;
        }

        if (location.Data == null)
        {
            return false;
        }

        UserData user = location.Data.User;
        if (user == null)
        {
            return false;
        }

        AllianceData alliance = user.Alliance;
        if (alliance == null)
        {
            return false;
        }

        return CoreBase.Game.User.Alliance.Id == alliance.Id;
    }

    /// <summary>
    /// Icon for a bookmarked location: the standard icon without a user, the wonder's small icon
    /// for wonders with Point.Z used as the kingdom id, the skin preview when a city skin is set,
    /// and otherwise the type's icon at the resource or city level.
    /// </summary>
    public static string GetLocationIconPath(BookmarkData bookmark)
    {
        if (bookmark.User == null)
        {
            return DataHelper.GetLocationIconPath(LocationType.Standart, 0);
        }

        int level;
        switch (bookmark.User.Location.Type)
        {
            case LocationType.HumanGoldResource:
            case LocationType.HumanResourceField:
            case LocationType.HumanResourceForest:
            case LocationType.HumanResourceMeadow:
            case LocationType.HumanResourceMine:
            case LocationType.HumanResourceMountain:
            case LocationType.MonsterGoldResource:
                level = bookmark.User.Location.Level;
                break;
            case LocationType.Wonder:
                var wonder = DataHelper.GetWonderByKingdom(bookmark.Point.Z);
                return wonder.EmailIconSmall;
            default:
                level = bookmark.User.CityLevel;
                break;
        }

        if (bookmark.User.Location.CitySkinId != 0)
        {
            return GetCityIconPathBySkinId(bookmark.User.Location.CitySkinId);
        }

        return DataHelper.GetLocationIconPath(bookmark.User.Location.Type, level);
    }

    /// <summary>
    /// Model of a city skin, or an empty string for an unknown skin id; GetCityIconPathBySkinId
    /// returns the preview the same way.
    /// </summary>
    public static string GetCityModelBySkinId(int citySkinId)
    {
        DictionaryInfo.CityBoostSkin skin;
        if (CoreBase.Game.Dictionary.CitySkins.TryGetValue(citySkinId, out skin))
        {
            return skin.Model;
        }

        return String.Empty;
    }

    public static string GetCityIconPathBySkinId(int citySkinId)
    {
        DictionaryInfo.CityBoostSkin skin;
        if (CoreBase.Game.Dictionary.CitySkins.TryGetValue(citySkinId, out skin))
        {
            return skin.Preview;
        }

        return String.Empty;
    }

    /// <summary>
    /// Resource and monster locations use their own level, others the owner's city level, or 1
    /// without an owner. A city skin overrides the icon, and the owner's faction is passed only for
    /// city types.
    /// </summary>
    public static string GetLocationIconPath(WorldLocationData location)
    {
        if (IsEmptyLocation(location) || location.Data.Type == LocationType.Standart)
        {
            return DataHelper.GetLocationIconPath(LocationType.Standart, 0);
        }

        int level;
        switch (location.Data.Type)
        {
            case LocationType.HumanGoldResource:
            case LocationType.HumanResourceField:
            case LocationType.HumanResourceForest:
            case LocationType.HumanResourceMeadow:
            case LocationType.HumanResourceMine:
            case LocationType.HumanResourceMountain:
            case LocationType.MonsterResource1:
            case LocationType.MonsterResource2:
            case LocationType.MonsterResource3:
            case LocationType.MonsterResource4:
            case LocationType.MonsterResource5:
            case LocationType.MonsterGoldResource:
            case LocationType.MonsterGoldResource2:
            case LocationType.Monster:
                level = location.Data.Level;
                break;
            default:
                level = location.Data.User != null ? location.Data.User.CityLevel : 1;
                break;
        }

        if (location.Data.CitySkinId != 0)
        {
            return GetCityIconPathBySkinId(location.Data.CitySkinId);
        }
        int fraction = IsCity(location.Data.Type) && location.Data.User != null ? location.Data.User.Fraction : 0;
        return DataHelper.GetLocationIconPath(location.Data.Type, level, 0, fraction);
    }

    /// <summary>
    /// Resolves a location icon: a skin id wins, the tutorial citadel is shown as a stronghold, and
    /// the standard type uses its empty-location icon. Other levels are clamped to 1 through a
    /// maximum, the resource maximum for resource types, 1 for monsters and the building maximum
    /// otherwise, so level 30 with a maximum of 25 uses 25; a clamped level missing from Levels
    /// gives an empty string.
    /// </summary>
    public static string GetLocationIconPath(LocationType locationType, int locationLevel, int skinID = 0, int fraction = 0)
    {
        // City skin.
        if (skinID != 0)
        {
            return GetCityIconPathBySkinId(skinID);
        }

        // tutorial citadel => stronghold
        if (locationType == LocationType.TutorialCitadel)
        {
            locationType = LocationType.Stronghold;
        }

        DictionaryInfo.Location location;
        Dictionary.Location.TryGetValue(locationType , out location);

        if (location == null)
        {
            return null;
        }

        if (locationType == LocationType.Standart)
        {
            return location.GetLocationIcon();
        }
        
        int maxLevel;
        switch (locationType)
        {
            case LocationType.HumanGoldResource:
            case LocationType.HumanResourceField:
            case LocationType.HumanResourceForest:
            case LocationType.HumanResourceMeadow:
            case LocationType.HumanResourceMine:
            case LocationType.HumanResourceMountain:
            case LocationType.MonsterResource1:
            case LocationType.MonsterResource2:
            case LocationType.MonsterResource3:
            case LocationType.MonsterResource4:
            case LocationType.MonsterResource5:
            case LocationType.MonsterGoldResource:
            case LocationType.MonsterGoldResource2:
                maxLevel = Convert.ToInt32(CoreBase.Game.Dictionary.ClientSettings.MaxResiurceLocationLevel);
                break;
            case LocationType.Monster:
                maxLevel = 1;
                break;
            default:
                maxLevel = CoreBase.Game.Dictionary.ClientSettings.MaxBuildingLevel;
                break;
        }

        locationLevel = Mathf.Clamp(locationLevel, 1, maxLevel);
        
        if (!location.Levels.ContainsKey(locationLevel))
        {
            return String.Empty;
        }

        return GetLevelIcon(location.Levels[locationLevel], fraction);
    }

    /// <summary>
    /// Only the default level -1 yields a value, the empty-location icon for the user's faction;
    /// any other level gives null.
    /// </summary>
    public static string GetLocationIcon(this DictionaryInfo.Location location, int level = -1)
    {
        if (location == null)
        {
            return null;
        }

        if (level == -1)
        {
            string locationIcon;
            if (!location.EmptyLocationIcons.TryGetValue(CoreBase.Game.User.Fraction, out locationIcon))
            {
                return null;
            }

            return locationIcon;
        }

        return null;
    }

    /// <summary>
    /// Stronghold and tutorial citadel are the city types.
    /// </summary>
    public static bool IsCity(this LocationType type)
    {
        return type == LocationType.Stronghold || type == LocationType.TutorialCitadel;
    }
    #endregion
}
