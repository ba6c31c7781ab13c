/*
 * Supplies the numbers for the current user's city statistics. Base statistics come from
 * PanelData; bonuses come from the live game state, such as skins, competitions, dignities, items,
 * armor, hero skills, research, buildings and VIP. Each value method adds one row, or several
 * rows, to a group through StatisticItemHelper.CreateValue and returns the updated running total,
 * so callers can chain calls to sum a head value. For example, starting at 0, a research bonus of
 * 10 and then a building bonus of 5 give 15; with plus false on the second call the total is 5.
 * When no bonus applies, a method adds no row and returns headValue unchanged, which leaves the
 * group's Counter at zero for hiding.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class UserCityStatisticHelper : ICityStatisticHelper
{
    #region Fields
    private readonly PanelData _data;
    /// <summary>
    /// Loaded lazily from the "userStatistic" entry of _data on first read, then reused.
    /// </summary>
    private Data.UserStatistic _userStatistic;
    #endregion

    public UserCityStatisticHelper(PanelData data)
    {
        _data = data;
    }

    public double GetStatisticValue(StatisticType statisticType)
    {
        if (_userStatistic == null)
            _userStatistic = _data.Get<Data.UserStatistic>("userStatistic");
        double value;
        // A missing statistic leaves value at 0, so a row still appears, showing zero.
        _userStatistic.Statistics.TryGetValue(statisticType, out value);
        return value;
    }

    public double StatisticValue(StatisticType statisticType, DetailTownStatisticsGroup group, string caption, ValueInfo valueInfo, double headValue = 0, bool plus = true)
    {
        // Unlike the bonus methods, this always adds a row, even when the value is zero.
        double value = GetStatisticValue(statisticType);
        return StatisticItemHelper.CreateValue(group, caption, value, valueInfo, headValue, plus);
    }
    public double CitySkinValue(BoostType citySkinBonusType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue, bool plus = true)
    {
        // A row is added only when the city has a boosted skin whose boosts contain this bonus
        // type. The caption inserts the boost name into the citySkin format.
        if (CoreBase.Game.User.CurrentCity.BoostSkin != null &&
            CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Boosts.ContainsKey((int)citySkinBonusType))
            return StatisticItemHelper.CreateValue(group, string.Format(Language.NewStrongholdStatistics.citySkin, Language.Boosts.BoostsName[(int)citySkinBonusType]),
                CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Boosts[(int)citySkinBonusType],
                valueInfo, headValue, plus);
        return headValue;
    }

    public double CompetitionValue(BonusType competitionBonusType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue, bool plus = true)
    {
        int value = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(competitionBonusType);
        // Only a positive competition bonus produces a row.
        if (value > 0)
            return StatisticItemHelper.CreateValue(group, Language.NewStrongholdStatistics.Bonus, value, valueInfo, headValue, plus);
        return headValue;
    }

    public double DignityValue(BoostType dignityType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue, bool plus = true)
    {
        // The check uses DataHelper.GetBoostBonus, while the row shows the value stored in
        // User.Boosts for this type.
        float boostValue = DataHelper.GetBoostBonus(dignityType);
        if (boostValue <= 0)
            return headValue;
        string name = null;
        // With an assigned dignity, the caption names its title. Without one, a warning is logged
        // and the boost name is used instead.
        if (CoreBase.Game.User.AssignedDignity != null)
            name = string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.TitleStatistics,
                Language.PlaceOfPower_Title_Dialog.Titles_Name[(int)CoreBase.Game.User.AssignedDignity.DignityId]);
        else
            CoreBase.LogWarning("User.AssignedDignity == null but Boost {0} exists", dignityType);
        // This also covers a formatted title that came out empty.
        if (string.IsNullOrEmpty(name))
            name = (string)Language.Boosts.BoostsName[(int)dignityType];
        return StatisticItemHelper.CreateValue(group, name, CoreBase.Game.User.Boosts[dignityType].Value, valueInfo, headValue, plus);
    }

    public double ItemValue(BoostType boostType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue, bool plus = true)
    {
        float boostValue = DataHelper.GetBoostBonus(boostType);
        if (boostValue <= 0)
            return headValue;
        // The caption names the item that granted the boost, looked up by BoostItemId.
        return StatisticItemHelper.CreateValue(group,
            string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.BoostStatistics, Language.Items.Name[CoreBase.Game.User.Boosts[boostType].BoostItemId]),
            CoreBase.Game.User.Boosts[boostType].Value, valueInfo, headValue, plus);
    }

    public double ArmorValues(CharacterType characterType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue, bool plus = true)
    {
        // Adds one row per armor that gives a bonus for this character type, and carries the total
        // through the loop.
        foreach (var armor in DataHelper.GetArmorsWithBonus(characterType))
            headValue = StatisticItemHelper.CreateValue(group,
                string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.ItemStatistics, Language.Armors.Armors_Name[armor.Key.Id]),
                armor.Value, valueInfo, headValue, plus);
        return headValue;
    }

    public double HeroSkillValues(HeroSkillsType heroSkillType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue = 0, bool plus = true)
    {
        // Skill rows are added only when the hero's total bonus for this skill type is positive
        // and a skill list exists.
        if (DataHelper.GetHeroBonusValue(heroSkillType) > 0)
        {
            var skillList = DataHelper.GetHeroSkillsBonusListByType(heroSkillType);
            if (skillList != null)
            {
                foreach (var skill in skillList)
                    headValue = StatisticItemHelper.CreateValue(group,
                        string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.HeroSkillsStatistics, Language.Hero_Skills.Name[skill.Key]),
                        skill.Value, valueInfo, headValue, plus);
            }
        }
        return headValue;
    }

    public double ResearchValue(ResearchType researchType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue = 0, bool plus = true)
    {

        // Builds the default caption from the research name and passes it to the overload that
        // adds the row.
        return ResearchValue(
            researchType,
            group,
            valueInfo,
            string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.KnowledgeStatistics, Language.Researches.Name[(int)researchType]),
            headValue,
            plus);
    }

    public double ResearchValue(ResearchType researchType, DetailTownStatisticsGroup group, ValueInfo valueInfo, string caption, double headValue = 0, bool plus = true)
    {
        // Only a positive research value produces a row.
        float level = DataHelper.GetUserResearchValue(researchType);
        if (level <= 0)
            return headValue;
        return StatisticItemHelper.CreateValue(group, caption, level, valueInfo, headValue, plus);
    }

    public double BuildingValue(DictionaryInfo.BuildingType buildingType, DictionaryInfo.BuildingBonusType bonusType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue = 0, bool plus = true)
    {
        // The default caption uses the building's name at level 0 from the City-type building
        // info.
        return BuildingValue(
            buildingType,
            bonusType,
            group,
            valueInfo,
            string.Format(Language.NewStrongholdStatistics.buildParams, DataHelper.GetBuildingName(DataHelper.GetBuildingInfo(buildingType, CityType.City), 0)),
            headValue,
            plus);
    }

    public double BuildingValue(DictionaryInfo.BuildingType buildingType, DictionaryInfo.BuildingBonusType bonusType, DetailTownStatisticsGroup group, ValueInfo valueInfo, string caption, double headValue = 0, bool plus = true)
    {
        // Reads the bonus for the city given in the panel data. The other methods read the current
        // user's state instead.
        int bonus = DataHelper.GetBuildingBonusType(_data.CityId, buildingType, bonusType);

        if (bonus <= 0)
            return headValue;
        return StatisticItemHelper.CreateValue(group, caption, bonus, valueInfo, headValue, plus);
    }

    public double VipValue(BoostType boostType, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue = 0, bool plus = true)
    {
        var value = DataHelper.GetBoostBonus(boostType);
        // A row needs all of these: an active VIP status, VIP data with a positive Id, and a
        // positive boost value.
        if (CoreBase.Game.User.VipStatus != VipStatusType.Active ||
            CoreBase.Game.User.VipStatusData == null ||
            CoreBase.Game.User.VipStatusData.Id <= 0 ||
            value <= 0)
            return headValue;
        return StatisticItemHelper.CreateValue(group,
            string.Format(Language.Stronghold_Statistics_Miscellaneous_Screen.VIPStatistics, Language.Vip_Bonuses_Screen.BonusList[(int)boostType]),
            value, valueInfo, headValue, plus);
    }
}
