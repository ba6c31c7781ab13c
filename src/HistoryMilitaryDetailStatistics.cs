/*
 * Builds the detailed history view of military statistics as a vertical list of groups: four
 * outcome groups (attacks, defences, own espionage, enemy espionage), one reinforcement group and
 * six groups by unit type. FillStatistics runs the whole build in a fixed order. It hands each
 * group to CreateAttackStatistic, CreateReinforcementStatistic or CreateUnitStatistic, and these
 * read values from the supplied helper by StatisticType and add rows through StatisticItemHelper.
 * The groups are created in the same order as the calls. After every group exists, a spacer is
 * appended, visibility is checked and the scroll is updated.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;
using Braredex.Vikings.Server.API;
using UnityEngine;

/// <summary>
/// Статистика военной деятельности во вкладке "История":
/// Атаки
/// Защита
/// Шпионаж
/// Вражеский шпионаж
/// Подкрепления
/// Воины: Отрицальники/Мечники
/// Воины: Стрелки/Лучники
/// Воины: Кавалерия/Всадники
/// Воины: Разрушители/Налётчики
/// Воины: Осадные орудия
/// Воины: Разведчики/Шпионы
/// </summary>
public class HistoryMilitaryDetailStatistics : StatisticDetails<UserCityStatisticHelper>
{

    #region texts

    /// <summary>
    /// Virtual so a derived view can relabel the attack group's caption; the default is the common
    /// attack text.
    /// </summary>
    protected virtual string GetAttackCaptionText()
    {
        return Language.Common.Attack;
    }

    /// <summary>
    /// Virtual so a derived view can relabel the reinforcement group's caption, which
    /// CreateReinforcementStatistic reads when it builds that group.
    /// </summary>
    protected virtual string GetReinforcementCaptionText()
    {
        return Language.Common.Reinforcement;
    }

    #endregion

    public override void FillStatistics(UserCityStatisticHelper helper)
    {
        // Base filling runs before any group is created, so every group below is added after it.
        base.FillStatistics(helper);

        #region Attack

        CreateAttackStatistic(
            helper, GetAttackCaptionText(),
            StatisticType.Attacks, Language.Stronghold_Statistics_Common_Screen.TotalAttacks,
            StatisticType.AttacksWon, Language.Stronghold_Statistics_Common_Screen.SuccessfulAttacks,
            StatisticType.AttacksLost, Language.Stronghold_Statistics_Common_Screen.UnsuccessfulAttacks,
            Language.Stronghold_Statistics_Common_Screen.RatioOfSuccessfulUnsuccessfulAttacks);

        #endregion

        #region Defence

        CreateAttackStatistic(
            helper, Language.Stronghold_Dialog.Defense,
                StatisticType.Defenses, Language.Stronghold_Statistics_Defense_Screen.TotalDefenses,
                StatisticType.DefensesWon, Language.Stronghold_Statistics_Defense_Screen.SuccessfulDefenses,
                StatisticType.DefensesLost, Language.Stronghold_Statistics_Defense_Screen.UnsuccessfulDefenses,
                Language.Stronghold_Statistics_Defense_Screen.RatioOfSuccessfulUnsuccessfulDefenses);

        #endregion

        #region Espionage

        CreateAttackStatistic(
            helper, Language.Stronghold_Dialog.Espionage,
            StatisticType.Espionages, Language.NewStrongholdStatistics.EspionagesConducted,
            StatisticType.EspionagesSuccessfull, Language.Stronghold_Statistics_Espionage_Screen.SuccessfulEspionages,
            StatisticType.EspionagesNotSuccessfull, Language.Stronghold_Statistics_Espionage_Screen.UnsuccessfulEspionages,
            Language.Stronghold_Statistics_Espionage_Screen.RatioOfSuccessfulUnsuccessfulEspionages);

        #endregion

        #region WorkAgainst Espionage

        // Here the roles are seen from the city's side: a failed enemy espionage (prevented) fills
        // the win slot and a successful one fills the lost slot. The ratio row therefore shows
        // prevented divided by not prevented; for example, 8 prevented and 2 not prevented gives
        // 4.
        CreateAttackStatistic(
            helper, Language.NewStrongholdStatistics.EnemyEspionages,
            StatisticType.EspionagedBy, Language.NewStrongholdStatistics.TotalEnemyEspionages,
            StatisticType.EspionagedFalied, Language.NewStrongholdStatistics.EspionagesPrevented,
            StatisticType.EspionagedSuccess, Language.NewStrongholdStatistics.EspionagesNotPrevented,
            Language.NewStrongholdStatistics.RatioEspionages);

        #endregion

        #region Reinforcement

        // Reinforcement has its own method because it appends two extra rows to the standard
        // outcome group.
        CreateReinforcementStatistic(helper);

        #endregion

        #region Units

        // Each unit group passes its storage-capacity statistic in the resurrection slot, with a
        // label from Statistics_List indexed by the enum's integer value. That list must therefore
        // follow StatisticType's order and be longer than the largest value used here.
        CreateUnitStatistic(
            helper, Language.Units_Dialog.UnitTypes[(int)UnitGroup.Infantry],
            StatisticType.Train_Inf, Language.Stronghold_Statistics_Common_Screen.TrainedInfantrymen,
            StatisticType.Lost_Inf, Language.Stronghold_Statistics_Common_Screen.LostInfantrymen,
            StatisticType.Rec_Inf, Language.Stronghold_Statistics_Common_Screen.RecoveredInfantrymenInInfirmary,
            StatisticType.StorageCapacityInfantry, Language.Information_AboutOtherPlayers_Dialog.Statistics_List[(int)StatisticType.StorageCapacityInfantry],
            StatisticType.ErasedInfantry, Language.NewStrongholdStatistics.MeleeDismissed,
            StatisticType.Destroyed_Inf, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyInfantrymen);

        CreateUnitStatistic(
            helper, Language.Units_Dialog.UnitTypes[(int)UnitGroup.Rangers],
            StatisticType.Train_Shi, Language.Stronghold_Statistics_Common_Screen.TrainedMarksmen,
            StatisticType.Lost_Shi, Language.Stronghold_Statistics_Common_Screen.LostMarksmen,
            StatisticType.Rec_Shi, Language.Stronghold_Statistics_Common_Screen.RecoveredMarksmenInInfirmary,
            StatisticType.StorageCapacityRangers, Language.Information_AboutOtherPlayers_Dialog.Statistics_List[(int)StatisticType.StorageCapacityRangers],
            StatisticType.ErasedRangers, Language.NewStrongholdStatistics.RangedDismissed,
            StatisticType.Destroyed_Shi, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyMarksmen);

        CreateUnitStatistic(
            helper, Language.Units_Dialog.UnitTypes[(int)UnitGroup.Cavalry],
            StatisticType.Train_Cav, Language.Stronghold_Statistics_Common_Screen.TrainedCavalry,
            StatisticType.Lost_Cav, Language.Stronghold_Statistics_Common_Screen.LostCavalry,
            StatisticType.Rec_Cav, Language.Stronghold_Statistics_Common_Screen.RecoveredCavalryInInfirmary,
            StatisticType.StorageCapacityCavalry, Language.Information_AboutOtherPlayers_Dialog.Statistics_List[(int)StatisticType.StorageCapacityCavalry],
            StatisticType.ErasedCavalry, Language.NewStrongholdStatistics.CavalryDismissed,
            StatisticType.Destroyed_Cav, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyCavalry);

        CreateUnitStatistic(
            helper, Language.Units_Dialog.UnitTypes[(int)UnitGroup.Killers],
            StatisticType.Train_Mag, Language.Stronghold_Statistics_Common_Screen.TrainedKillers,
            StatisticType.Lost_Mag, Language.Stronghold_Statistics_Common_Screen.LostKillers,
            StatisticType.Rec_Mag, Language.Stronghold_Statistics_Common_Screen.RecoveredKillersInInfirmary,
            StatisticType.StorageCapacityKillers, Language.Information_AboutOtherPlayers_Dialog.Statistics_List[(int)StatisticType.StorageCapacityKillers],
            StatisticType.ErasedKillers, Language.NewStrongholdStatistics.KillersDismissed,
            StatisticType.Destroyed_Kil, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyKillers);

        CreateUnitStatistic(
            helper, Language.Units_Dialog.UnitTypes[(int)UnitGroup.Siege],
            StatisticType.Train_Sieg, Language.Stronghold_Statistics_Common_Screen.TrainedSiege,
            StatisticType.Lost_Sieg, Language.Stronghold_Statistics_Common_Screen.LostSiege,
            StatisticType.Rec_Sieg, Language.Stronghold_Statistics_Common_Screen.RecoveredSiegeInInfirmary,
            StatisticType.StorageCapacitySiege, Language.Information_AboutOtherPlayers_Dialog.Statistics_List[(int)StatisticType.StorageCapacitySiege],
            StatisticType.ErasedSiege, Language.NewStrongholdStatistics.SiegeDismissed,
            StatisticType.Destroyed_Sieg, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemySiege);

        CreateUnitStatistic(
            helper, Language.Units_Dialog.UnitTypes[(int)UnitGroup.Scouts],
            StatisticType.Train_Spy, Language.Stronghold_Statistics_Common_Screen.TrainedSpies,
            StatisticType.Lost_Spy, Language.Stronghold_Statistics_Common_Screen.LostSpies,
            StatisticType.Rec_Spy, Language.Stronghold_Statistics_Common_Screen.RecoveredSpiesInInfirmary,
            StatisticType.StorageCapacitySpies, Language.Information_AboutOtherPlayers_Dialog.Statistics_List[(int)StatisticType.StorageCapacitySpies],
            StatisticType.ErasedSpies, Language.NewStrongholdStatistics.ScoutsDismissed,
            StatisticType.Destroyed_Spy, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemySpies);

        #endregion

        // Spacer, visibility check and scroll update come last so they act on the complete set of
        // groups added above.
        Scroll.AddChild(new VBorderSpacingControl(3));
        CheckVisibility();
        Scroll.Update();
    }

    public override string GetCaption()
    {
        return Language.NewStrongholdStatistics.History;
    }

    #region Creating

    /// <summary>
    /// Adds a group with a caption head followed by total, win and loss counts, all formatted as
    /// plain positive values. A ratio row is added only when both wins and losses differ from zero.
    /// With 6 wins and 3 losses it shows 2 in decimal format. With 0 losses it is omitted, so no
    /// division by zero is shown, and with 0 wins it is omitted too. The group is returned so
    /// callers can append more rows.
    /// </summary>
    public DetailTownStatisticsGroup CreateAttackStatistic(UserCityStatisticHelper helper, string caption,
        StatisticType action, string actionLabel,
        StatisticType win, string winLabel,
        StatisticType lost, string lostLabel,
        string ratioLabel)
    {
        DetailTownStatisticsGroup group = CreateGroup();
        ValueInfo valueInfo = ValueInfo.SimplePositive;

        // The head row carries the caption with a zero value; the counts follow as separate rows.
        StatisticItemHelper.CreateHead(group, caption, 0d, null);
        StatisticItemHelper.CreateValue(group, actionLabel, helper.GetStatisticValue(action), valueInfo, null);

        double wins = helper.GetStatisticValue(win);
        StatisticItemHelper.CreateValue(group, winLabel, wins, valueInfo, null);

        double losses = helper.GetStatisticValue(lost);
        StatisticItemHelper.CreateValue(group, lostLabel, losses, valueInfo, null);

        // The counts are narrowed to float only for Mathf.Approximately; the division itself is
        // done in double.
        if (!Mathf.Approximately((float)wins, 0f) && !Mathf.Approximately((float)losses, 0f))
            StatisticItemHelper.CreateValue(group, ratioLabel, wins / losses, ValueInfo.DecimalPositive, null);

        return group;
    }

    /// <summary>
    /// Builds the standard outcome group for reinforcement battles, then appends rows for forces
    /// lost and enemy forces killed. Those two rows follow the ratio row when that row exists.
    /// </summary>
    public void CreateReinforcementStatistic(UserCityStatisticHelper helper)
    {
        DetailTownStatisticsGroup group = CreateAttackStatistic(
            helper, GetReinforcementCaptionText(),
            StatisticType.ReinforcementBattles, Language.Stronghold_Statistics_Reinforcements_Screen.BattlesOfYourReinforcements,
            StatisticType.ReinforcementWins, Language.Stronghold_Statistics_Reinforcements_Screen.WinsOfYourReinforcements,
            StatisticType.ReinforcementDefeats, Language.Stronghold_Statistics_Reinforcements_Screen.DefeatsOfYourReinforcements,
            Language.Stronghold_Statistics_Reinforcements_Screen.RatioOfWinsDefeatsOfYourReinforcements);

        StatisticItemHelper.CreateValue(group, Language.Stronghold_Statistics_Reinforcements_Screen.LostForcesInReinforcements,
            helper.GetStatisticValue(StatisticType.ReinforcementLost), ValueInfo.SimplePositive, null);
        StatisticItemHelper.CreateValue(group, Language.Stronghold_Statistics_Reinforcements_Screen.KilledEnemyForcesByYourReinforcements,
            helper.GetStatisticValue(StatisticType.ReinforcementKilled), ValueInfo.SimplePositive, null);
    }

    /// <summary>
    /// Adds a head and then six count rows in a fixed order: trained, lost, recovered, the value
    /// passed as resurrection, dismissed and destroyed enemies. Unlike the outcome groups, no row
    /// here is conditional, so zero values are still added.
    /// </summary>
    public DetailTownStatisticsGroup CreateUnitStatistic(UserCityStatisticHelper helper, string caption,
        StatisticType train, string trainLabel,
        StatisticType lost, string lostLabel,
        StatisticType recover, string recoverLabel,
        StatisticType resurrection, string resurrectionLabel,
        StatisticType dismiss, string dismissLabel,
        StatisticType kill, string killLabel)
    {
        DetailTownStatisticsGroup group = CreateGroup();
        ValueInfo valueInfo = ValueInfo.SimplePositive;

        StatisticItemHelper.CreateHead(group, caption, 0d, null);
        StatisticItemHelper.CreateValue(group, trainLabel, helper.GetStatisticValue(train), valueInfo, null);
        StatisticItemHelper.CreateValue(group, lostLabel, helper.GetStatisticValue(lost), valueInfo, null);
        StatisticItemHelper.CreateValue(group, recoverLabel, helper.GetStatisticValue(recover), valueInfo, null);
        StatisticItemHelper.CreateValue(group, resurrectionLabel, helper.GetStatisticValue(resurrection), valueInfo, null);
        StatisticItemHelper.CreateValue(group, dismissLabel, helper.GetStatisticValue(dismiss), valueInfo, null);
        StatisticItemHelper.CreateValue(group, killLabel, helper.GetStatisticValue(kill), valueInfo, null);

        return group;
    }

    #endregion
}
