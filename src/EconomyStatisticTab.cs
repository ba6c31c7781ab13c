/*
 * Fills the economy tab of the castle statistics. After the base fill, it appends the detail
 * button strip bound to the CastleStatisticsContent given at construction, then a
 * produced-resources group, a spent-resources group and a spacer. Each group has a head row with a
 * total and value rows, each read from the helper by StatisticType. Some rows sum several
 * statistic types.
 */
using Braredex.Vikings.Server.API;

/// <summary>
/// Хелпер для вкладки Статистики Экономики
/// </summary>
public class EconomyStatisticTab : TownStatisticTab<UserCityStatisticHelper>
{
    private readonly CastleStatisticsContent _content;

    public EconomyStatisticTab(CastleStatisticsContent content)
    {
        _content = content;
    }

    /// <summary>
    /// The calls run in a fixed sequence: base fill, detail buttons, production group, spending
    /// group, spacer.
    /// </summary>
    public override void FillStatistics(UserCityStatisticHelper helper)
    {
        base.FillStatistics(helper);

        // The resolved button strip receives this tab's _content, so its clicks open details in
        // the same content area as this tab.
        Scroll.AddChild<EconomyDetailButtons>(IoCSetup.Resolve<EconomyDetailButtons>(_content));

        CreateResourcesProduction(helper);
        CreateResourcesUsed(helper);

        Scroll.AddChild(new VBorderSpacingControl(3));
    }

    /// <summary>
    /// Adds the production group: a head with a total, followed by one value row per income source.
    /// </summary>
    private void CreateResourcesProduction(UserCityStatisticHelper helper)
    {
        var production = CreateGroup();
        // The head total is the ResourceGoldProduction statistic alone, not a sum of the rows
        // below it.
        StatisticItemHelper.CreateHead(
            production, Language.Stronghold_Statistics_Looted_Screen.ProducedResources, helper.GetStatisticValue(StatisticType.ResourceGoldProduction));

        StatisticItemHelper.CreateValue(
            production, Language.Stronghold_Statistics_Looted_Screen.ProducedInCity, helper.GetStatisticValue(StatisticType.ResourcesProducedByHouses));
        StatisticItemHelper.CreateValue(
            production, Language.Stronghold_Statistics_Looted_Screen.ProducedInResourceLocations, helper.GetStatisticValue(StatisticType.ResourcesProducedOutside));
        StatisticItemHelper.CreateValue(
            production, Language.NewStrongholdStatistics.rewardForTask, helper.GetStatisticValue(StatisticType.ResourcePlayerCamp));
        StatisticItemHelper.CreateValue(
            production, Language.NewStrongholdStatistics.rewardForQuest, helper.GetStatisticValue(StatisticType.ResourceDailyTask));
        // Five received statistics are shown as one row. For example, 10 direct + 5 gift + 0
        // donation + 3 field army + 2 defense shows 20.
        StatisticItemHelper.CreateValue(
            production, Language.NewStrongholdStatistics.ReceivedFromClansmen, helper.GetStatisticValue(StatisticType.ResourcesReceivedFromClansmen) +
                        helper.GetStatisticValue(StatisticType.ResourcesReceivedFromClansmenAsGift) +
                        helper.GetStatisticValue(StatisticType.ResourcesReceivedFromClansmenForDonation) +
                        helper.GetStatisticValue(StatisticType.ResourcesReceivedForFieldArmy) +
                        helper.GetStatisticValue(StatisticType.ResourcesReceivedForDefense));

        var steal = helper.GetStatisticValue(StatisticType.ResourcesStolenFromEnemies);
        StatisticItemHelper.CreateValue(
            production, Language.Stronghold_Statistics_Looted_Screen.StolenResourcesFromOtherCities, steal);
    }

    /// <summary>
    /// Adds the spending group, mirroring the production group with a head total and one value row
    /// per expense.
    /// </summary>
    private void CreateResourcesUsed(UserCityStatisticHelper helper)
    {
        var used = CreateGroup();
        // The head total adds pillage losses to gold consumption. For example, 400 consumed + 50
        // pillaged shows 450.
        StatisticItemHelper.CreateHead(
            used, Language.Stronghold_Statistics_Looted_Screen.SpentResources,
            helper.GetStatisticValue(StatisticType.ResourceGoldConsumption) + helper.GetStatisticValue(StatisticType.ResourceSpendForPillage));
        StatisticItemHelper.CreateValue(
            used, Language.NewStrongholdStatistics.spentOnConstruction, helper.GetStatisticValue(StatisticType.SpentOnConstruction));

        StatisticItemHelper.CreateValue(
            used, Language.NewStrongholdStatistics.spentOnTraining, helper.GetStatisticValue(StatisticType.SpentOnTraining));

        StatisticItemHelper.CreateValue(
            used, Language.NewStrongholdStatistics.spentOnTroopUpkeep, helper.GetStatisticValue(StatisticType.SpentOnTroopUpkeep));

        StatisticItemHelper.CreateValue(
            used, Language.NewStrongholdStatistics.spentOnKnowledge, helper.GetStatisticValue(StatisticType.SpentOnKnowledge));

        // Five sent statistics, including ResourcesSpendForStorm, are shown as one row.
        StatisticItemHelper.CreateValue(
            used, Language.NewStrongholdStatistics.SentToClansmen, helper.GetStatisticValue(StatisticType.ResourcesSentForFieldArmy) +
                                                                      helper.GetStatisticValue(StatisticType.ResourcesSentForDefense) +
                                                                      helper.GetStatisticValue(StatisticType.ResourcesSentAsGift) +
                                                                      helper.GetStatisticValue(StatisticType.ResourcesSentForDonation) +
                                                                      helper.GetStatisticValue(StatisticType.ResourcesSpendForStorm));
        // This value is also included in the head total of this group.
        StatisticItemHelper.CreateValue(
            used, Language.NewStrongholdStatistics.PillagedFromMyTown, helper.GetStatisticValue(StatisticType.ResourceSpendForPillage));
    }
}
