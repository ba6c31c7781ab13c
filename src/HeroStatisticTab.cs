/*
 * Builds the hero tab of the city statistics: an experience bar, then groups for inventory counts,
 * inventory slots and hero stats such as energy reserve, energy cost and restoration, march speed,
 * attack, attack series, invader defense reduction and critical hits. The hero stat groups share
 * one pattern. A head row is created with a placeholder value, then each call on the statistic
 * helper adds a contribution row and returns the running total, and finally the head shows the
 * formatted total. After all groups are added, FillStatistics appends a spacer, runs the
 * visibility check and updates the scroll view.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class HeroStatisticTab : TownStatisticTab<UserCityStatisticHelper>
{

    public override void FillStatistics(UserCityStatisticHelper helper)
    {
        base.FillStatistics(helper);
        // The experience bar is resolved from the container rather than constructed here, and it
        // is added after the base content and before any group.
        Scroll.AddChild(IoCSetup.Resolve<HeroStatisticExpBarControl>());

        CreateBackpackStatistic(helper);
        CreateMaxArmorsStatistic(helper);
        CreateMaximumSpellStatistics(helper);
        CreateSpellPowerCostStatistics(helper);
        CreateRestoreSpellPowerStatistics(helper);
        CreateHeroMarchSpeedStatistics(helper);
        CreateHeroAttackStatistics(helper);
        CreateHeroAttackSeriesStatistics(helper);
        CreateMonstrDefenceStatistics(helper);
        CreateCriticalDamageStatistics(helper);

        // The spacer, the visibility check and the scroll update run only after every group has
        // been created, so they see the complete content.
        Scroll.AddChild(new VBorderSpacingControl(3));

        CheckVisibility();
        Scroll.Update();
    }

    #region Backpack

    public void CreateBackpackStatistic(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();

        // The item count adds the armor stored by the user to the armor held by the current city's
        // hero, for example 12 stored plus 5 held gives 17.
        StatisticItemHelper.CreateValue(group, Language.Stronghold_Statistics_Miscellaneous_Screen.AmountItemsStatistics, CoreBase.Game.User.Armor.Count + CoreBase.Game.User.CurrentCity.Hero.Armors.Count, Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.SimplePositive);
        StatisticItemHelper.CreateValue(group, Language.Stronghold_Statistics_Miscellaneous_Screen.AmountMaterialsStatistics, GetMaterialsQuantity(), Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.SimplePositive);
        StatisticItemHelper.CreateValue(group, Language.Stronghold_Statistics_Miscellaneous_Screen.AmountGemStatistics, GetJewelsQuantity(), Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.SimplePositive);
    }

    /// <summary>
    /// Sums the per-class quantities of every material the user owns. For example, one material
    /// with class counts 3 and 2 and another with 1 gives 6. With no materials the result is 0.
    /// </summary>
    private static int GetMaterialsQuantity()
    {
        int valueToReturn = 0;
        foreach (KeyValuePair<int, Data.MaterialData> entityById in CoreBase.Game.User.Materials)
        {
            foreach (KeyValuePair<MaterialClassType, int> classPair in entityById.Value.Classes)
            {
                valueToReturn += classPair.Value;
            }
        }

        return valueToReturn;
    }

    /// <summary>
    /// Uses the same nested summation as for materials, but over the user's jewels and their
    /// per-class counts, and returns 0 when there are none.
    /// </summary>
    private static int GetJewelsQuantity()
    {
        int valueToReturn = 0;
        foreach (KeyValuePair<int, JewelData> entityById in CoreBase.Game.User.Jewels)
        {
            foreach (KeyValuePair<MaterialClassType, int> classPair in entityById.Value.Classes)
            {
                valueToReturn += classPair.Value;
            }
        }

        return valueToReturn;
    }

    #endregion

    #region Feature 5 - Backpack

    private void CreateMaxArmorsStatistic(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();
        // The head shows the city's total slot count directly. This differs from the stat groups
        // below, whose heads are filled in only after their rows.
        StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.TotalSlotsInInventory, CoreBase.Game.User.CurrentCity.MaxArmors, Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.SimplePositive);
        StatisticItemHelper.CreateValue(group, Language.NewStrongholdStatistics.DefaultNumberSlots, CoreBase.Game.Dictionary.Commons[CommonConstants.DefaultMaxArmors].Value, Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.SimplePositive);
        // Extra slots are the total minus the default from the common constants, for example 40
        // total and 30 default give 10. The row is added only when the difference is positive, so
        // a city at or below the default shows no extra-slot row.
        var addValue = CoreBase.Game.User.CurrentCity.MaxArmors - CoreBase.Game.Dictionary.Commons[CommonConstants.DefaultMaxArmors].Value;
        if (addValue > 0) StatisticItemHelper.CreateValue(group, Language.NewStrongholdStatistics.AdditionalSlots, addValue, Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.SimplePositive);
    }

    #endregion

    #region Feature 3 - HeroStatistic

    private void CreateMaximumSpellStatistics(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();
        // value is the running total threaded through every call below. Each helper call receives
        // the current total and returns the updated one, so dropping the assignment from any call
        // would leave that source out of the head.
        double value = 0;
        var valueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.SimplePositiveWithUnits;
        // The head starts at 0 with no value format. It is overwritten after the last
        // contribution, once the total is known.
        var head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.HerosEnergyReserve, 0, null);
        // Unlike the other groups, this one starts from the base reserve in the common constants.
        // That base is shown as its own row, and the value returned by the call becomes the
        // starting total for the bonuses that follow.
        value = StatisticItemHelper.CreateValue(group, Language.NewStrongholdStatistics.MainEnergyReserve, CoreBase.Game.Dictionary.Commons[CommonConstants.MaxSpellPower].Value, valueInfo, value);
        value = helper.ResearchValue(ResearchType.ResearchIncreasedManaReservesDetail, group, valueInfo, value);
        value = helper.ResearchValue(ResearchType.ResearchIncreasedManaReservesI, group, valueInfo, value);
        value = helper.HeroSkillValues(HeroSkillsType.ManaReservesBonus, group, valueInfo, value);
        value = helper.ArmorValues(CharacterType.MaximumSpellPower, group, valueInfo, value);
        value = helper.CitySkinValue(BoostType.MaxSpellPowerBonus, group, valueInfo, value);
        head.Value = StatisticItemHelper.FormatValue(value, valueInfo);
    }

    private void CreateSpellPowerCostStatistics(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();
        double value = 0;
        // Energy cost reductions use the negative format with sign, and every contribution call in
        // this group passes false as its last argument.
        var valueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.PersentNegativeWithSign;
        var head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.HerosEnergyDepletion, 0, null);
        value = helper.ResearchValue(ResearchType.ResearchSpellCostDetail, group, valueInfo, value, false);
        value = helper.ResearchValue(ResearchType.ResearchSpellCostII, group, valueInfo, value, false);
        value = helper.HeroSkillValues(HeroSkillsType.ActAssaultSpellCostBonus, group, valueInfo, value, false);
        value = helper.ArmorValues(CharacterType.SpellCost, group, valueInfo, value, false);
        value = helper.CompetitionValue(Braredex.Vikings.Server.API.BonusType.SpellCostBonus, group, valueInfo, value, false);
        head.Value = StatisticItemHelper.FormatValue(value, valueInfo);
    }

    private void CreateRestoreSpellPowerStatistics(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();
        double value = 0;
        var valueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.PersentPositiveWithSign;
        // Restoration collects six sources: two researches, a hero skill, armor, the city skin and
        // an item boost, all added to the same running total.
        var head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.HerosEnergyRestoration, 0, null);
        value = helper.ResearchValue(ResearchType.ResearchIncreasedManaReservesCharge, group, valueInfo, value);
        value = helper.ResearchValue(ResearchType.RegenerationSpecResearch, group, valueInfo, value);
        value = helper.HeroSkillValues(HeroSkillsType.ManaReservesSpeed, group, valueInfo, value);
        value = helper.ArmorValues(CharacterType.SpellPowerRegenearationSpeed, group, valueInfo, value);
        value = helper.CitySkinValue(BoostType.SpellPowerRegenerationBonuses, group, valueInfo, value);
        value = helper.ItemValue(BoostType.SpellPowerRegenerationSpeedItem, group, valueInfo, value);
        head.Value = StatisticItemHelper.FormatValue(value, valueInfo);
    }

    private void CreateHeroMarchSpeedStatistics(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();
        double value = 0;
        var valueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.PersentPositiveWithSign;
        var head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.HerosSpeed, 0, null);
        // March speed has a single research source, so the head shows whatever total that one call
        // returns.
        value = helper.ResearchValue(ResearchType.ResearchHeroSpeedImprovement, group, valueInfo, value);
        head.Value = StatisticItemHelper.FormatValue(value, valueInfo);
    }

    private void CreateHeroAttackStatistics(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();
        double value = 0;
        var valueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.PersentPositiveWithSign;
        // Attack combines two researches, a hero skill, armor and an item boost in the signed
        // percent format.
        var head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.HerosOffense, 0, null);
        value = helper.ResearchValue(ResearchType.ResearchHeroAttackImprovement, group, valueInfo, value);
        value = helper.ResearchValue(ResearchType.ResearchHeroComboAttackImprovementBonus, group, valueInfo, value);
        value = helper.HeroSkillValues(HeroSkillsType.ActiveDefenseAttackBonus, group, valueInfo, value);
        value = helper.ArmorValues(CharacterType.HeroAttack, group, valueInfo, value);
        value = helper.ItemValue(BoostType.HeroAttackBonus, group, valueInfo, value);
        head.Value = StatisticItemHelper.FormatValue(value, valueInfo);
    }

    private void CreateHeroAttackSeriesStatistics(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();
        double value = 0;
        var valueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.SimplePositiveWithSign;
        var head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.NumberAttacksInSeries, 0, null);
        value = helper.ResearchValue(ResearchType.ResearchComboAttackImprovement, group, valueInfo, value);
        value = helper.ResearchValue(ResearchType.ResearchHeroComboAttackImprovementDetail, group, valueInfo, value);
        value = helper.HeroSkillValues(HeroSkillsType.ActiveDefenseComboAttackBonus, group, valueInfo, value);
        // The head reads as the base series length plus the bonus total, for example base 3 and
        // bonus 2 read as "3 + 2". The base comes from the common constants rounded to an int and
        // is not part of the summed rows. The bonus uses the plain SimplePositive format because
        // the literal " + " already supplies the sign.
        head.Value = string.Format("{0} + {1}", Mathf.RoundToInt(CoreBase.Game.Dictionary.Commons[CommonConstants.HeroComboAttackCount].Value), StatisticItemHelper.FormatValue(value, Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.SimplePositive));
    }

    private void CreateMonstrDefenceStatistics(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();
        double value = 0;
        // Invader defense reduction uses the unsigned percent format, unlike the signed formats
        // used by the groups above.
        var valueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.PersentPositive;
        var head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.ReducedInvaderDefense, 0, null);
        value = helper.ResearchValue(ResearchType.ResearchMonsterDefense, group, valueInfo, value);
        value = helper.HeroSkillValues(HeroSkillsType.ActiveDefenseMonsterDefenseBonus, group, valueInfo, value);
        value = helper.ArmorValues(CharacterType.MonsterDefense, group, valueInfo, value);
        head.Value = StatisticItemHelper.FormatValue(value, valueInfo);
    }

    private void CreateCriticalDamageStatistics(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();
        double value = 0;
        var valueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.PersentPositive;
        var head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.CriticalHit, 0, null);
        // Critical hit chance sums two research sources only, in the unsigned percent format.
        value = helper.ResearchValue(ResearchType.ResearchHeroCritImprovement, group, valueInfo, value);
        value = helper.ResearchValue(ResearchType.ResearchHeroCritImprovementTwo, group, valueInfo, value);
        head.Value = StatisticItemHelper.FormatValue(value, valueInfo);
    }

    #endregion

}
