/*
 * Fills the general economy details panel with groups for construction speed, research speed,
 * crafting speed, gem fusing speed, construction cost and research cost. Each group creates a head
 * with a placeholder, adds contribution rows through the statistic helper while threading a
 * running total from call to call, and then sets the head to the formatted total. FillStatistics
 * adds the groups in that order, then a spacer, runs the visibility check and updates the scroll
 * view. GetCaption supplies the panel's title.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class TotalEconomyDetailStatistics : StatisticDetails<UserCityStatisticHelper>
{
    #region Overrides of StatisticDetails

    public override void FillStatistics(UserCityStatisticHelper helper)
    {
        // The base fill runs before any group is created.
        base.FillStatistics(helper);
        CreateConstractionStatistics(helper);
        CreateReasearchStatistics(helper);
        CreateCraftStatistics(helper);
        CreateJewelryStatistics(helper);
        CreateConstractionCostStatistics(helper);
        CreateResearchCostStatistics(helper);
        // The spacer, the visibility check and the scroll update come last, so they apply to the
        // full set of groups.
        Scroll.AddChild(new VBorderSpacingControl(3));
        CheckVisibility();
        Scroll.Update();
    }

    public override string GetCaption()
    {
        return Language.NewStrongholdStatistics.generalInfo;
    }

    #endregion

    private void CreateConstractionStatistics(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();
        // value is the running total. Every helper call takes it and returns the updated total, so
        // dropping the assignment from any call would lose that source from the head.
        double value = 0;
        var valueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.PersentPositiveWithSign;
        var head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.ConstructionSpeed, 0, null);
        value = helper.ResearchValue(ResearchType.Construction, group, valueInfo, value);
        value = helper.HeroSkillValues(HeroSkillsType.SpeedConstructionBonus, group, valueInfo, value);
        value = helper.ArmorValues(CharacterType.BaseUpgradingSpeed, group, valueInfo, value);
        value = helper.ItemValue(BoostType.InstantUpgradingBonuses, group, valueInfo, value);
        value = helper.DignityValue(BoostType.ItemCraftSpeedBonus, group, valueInfo, value);
        // This dignity bonus is the only call in the group passed false as its last argument. It
        // still feeds the same running total.
        value = helper.DignityValue(BoostType.CraftRuniStoneBonus, group, valueInfo, value, false);
        value = helper.CompetitionValue(Braredex.Vikings.Server.API.BonusType.UpgradingSpeedBonus, group, valueInfo, value);
        value = helper.CitySkinValue(BoostType.UpgradingTimeBonuses, group, valueInfo, value);
        // The second craftsman checkbox is ticked when the queue boost bonus is above zero. It is
        // a separate row and does not change the speed total.
        StatisticItemHelper.CreateCheckbox(group, Language.NewStrongholdStatistics.SecondCraftsman, DataHelper.GetBoostBonus(BoostType.QueueBonus) > 0,null);
        head.Value = StatisticItemHelper.FormatValue(value, valueInfo);
    }

    private void CreateReasearchStatistics(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();
        double value = 0;
        var valueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.PersentPositiveWithSign;
        var head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.KnowledgeLearningSpeed, 0, null);
        // Research speed starts from the Academy building's research speed bonus, followed by hero
        // skill, armor, item, dignity, competition and city skin sources.
        value = helper.BuildingValue(DictionaryInfo.BuildingType.Academy, DictionaryInfo.BuildingBonusType.ResearchSpeed, group, valueInfo, value);
        value = helper.HeroSkillValues(HeroSkillsType.SpeedUnlockingTechnologiesBonus, group, valueInfo, value);
        value = helper.ArmorValues(CharacterType.ResearchSpeed, group, valueInfo, value);
        value = helper.ItemValue(BoostType.LearningSpeedBonus, group, valueInfo, value);
        value = helper.DignityValue(BoostType.UnsealingRuneSpeedBonus, group, valueInfo, value);
        value = helper.CompetitionValue(Braredex.Vikings.Server.API.BonusType.LearningSpeedBonus, group, valueInfo, value);
        value = helper.CitySkinValue(BoostType.LearningSpeedBonuses, group, valueInfo, value);

        // The Prophet checkbox is ticked when the free research boost bonus is above zero,
        // independent of the speed total.
        StatisticItemHelper.CreateCheckbox(group, Language.NewStrongholdStatistics.Prophet, DataHelper.GetBoostBonus(BoostType.FreeResearchOn) > 0, null);
        head.Value = StatisticItemHelper.FormatValue(value, valueInfo);
    }

    private void CreateCraftStatistics(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();
        double value = 0;
        var valueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.PersentPositiveWithSign;
        var head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.EquipmentCraftingSpeed, 0, null);
        // Crafting speed has only two sources: the Forge building's craft speed bonus and a VIP
        // bonus.
        value = helper.BuildingValue(DictionaryInfo.BuildingType.Forge, DictionaryInfo.BuildingBonusType.CraftSpeed, group, valueInfo, value);
        value = helper.VipValue(BoostType.InstantCraftingBonuses, group, valueInfo, value);
        head.Value = StatisticItemHelper.FormatValue(value, valueInfo);
    }

    private void CreateJewelryStatistics(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();
        double value = 0;
        var valueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.PersentPositiveWithSign;
        var head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.GemFusingSpeed, 0, null);
        // Gem fusing speed depends only on the Jewelry building's bonus, so the head equals what
        // that single call returns.
        value = helper.BuildingValue(DictionaryInfo.BuildingType.Jewelry, DictionaryInfo.BuildingBonusType.JewelryGemFusingSpeed, group, valueInfo, value);
        head.Value = StatisticItemHelper.FormatValue(value, valueInfo);
    }

    private void CreateConstractionCostStatistics(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();
        double value = 0;
        // Both cost groups use the negative format with sign. Each takes its only contribution
        // from a hero skill discount, passed false as the last argument.
        var valueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.PersentNegativeWithSign;
        var head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.ConstructionCost, 0, null);
        value = helper.HeroSkillValues(HeroSkillsType.ReduceResourcesResearchDiscounts, group, valueInfo, value, false);
        head.Value = StatisticItemHelper.FormatValue(value, valueInfo);
    }

    private void CreateResearchCostStatistics(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();
        double value = 0;
        var valueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.PersentNegativeWithSign;
        // The research cost group mirrors the construction cost group and differs only in the hero
        // skill it reads.
        var head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.KnowledgeLearningCost, 0, null);
        value = helper.HeroSkillValues(HeroSkillsType.ReduceResourcesSkillsDiscounts, group, valueInfo, value, false);
        head.Value = StatisticItemHelper.FormatValue(value, valueInfo);
    }

}
