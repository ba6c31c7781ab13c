/*
 * Shows the military summary tab: a group of six headline figures in three centred rows, followed
 * by three buttons that open the general, troops and history detail views. FillStatistics builds
 * all of it into one flexible container added to the scroll. Each button's click handler asks the
 * CastleStatisticsContent passed to the constructor to open a details object resolved from
 * IoCSetup. Most figures come from the helper, but the total warrior count is summed from local
 * game data.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;
using Braredex.Vikings.Server.API;

public class MiliratyStatisticTab : TownStatisticTab<UserCityStatisticHelper>
{
    /// <summary>
    /// Owner that opens the detail views; it is set once in the constructor and used by all three
    /// click handlers.
    /// </summary>
    private CastleStatisticsContent _content;
    public MiliratyStatisticTab(CastleStatisticsContent content)
    {
        _content = content;
    }

    public override void FillStatistics(UserCityStatisticHelper helper)
    {
        base.FillStatistics(helper);

        DynamicControl container = new DynamicControl { IsFlexibleWidth = true, IsFlexibleHeight = true };
        Scroll.AddChild(container);

        container.AddChild(CreateCommonStatistic(helper));

        //Total
        MilitaryDetailButton totalInfo = IoCSetup.Resolve<MilitaryDetailButton>();
        totalInfo.TitleLabel = Language.NewStrongholdStatistics.generalInfo;
        totalInfo.Clicked += OnTotalInfoButtonOnClicked;
        container.AddChild(totalInfo);

        //Wars Units 
        MilitaryDetailButton unitsInfo = IoCSetup.Resolve<MilitaryDetailButton>();
        unitsInfo.TitleLabel = Language.NewStrongholdStatistics.Troops;
        unitsInfo.Clicked += OnUnitsInfoButtonOnClicked;
        container.AddChild(unitsInfo);

        //History
        MilitaryDetailButton historyInfo = IoCSetup.Resolve<MilitaryDetailButton>();
        historyInfo.TitleLabel = Language.NewStrongholdStatistics.History;
        historyInfo.Clicked += OnHistoryButtonOnClicked;
        container.AddChild(historyInfo);

        container.AddChild(new VBorderSpacingControl(3));        
    }

    #region Details

    /// <summary>
    /// Each handler resolves its detail view when the button is clicked rather than while the tab
    /// is filled.
    /// </summary>
    private void OnTotalInfoButtonOnClicked()
    {
        _content.OpenDatails(IoCSetup.Resolve<TotalMilitaryDetailStatistics>());
    }

    private void OnUnitsInfoButtonOnClicked()
    {
        _content.OpenDatails(IoCSetup.Resolve<UnitsMilitaryDetailStatistics>());
    }

    private void OnHistoryButtonOnClicked()
    {
        _content.OpenDatails(IoCSetup.Resolve<HistoryMilitaryDetailStatistics>());
    }

    #endregion

    #region Creating

    /// <summary>
    /// Builds three centred horizontal rows of two items each: total and trained warriors,
    /// recovered warriors and storage capacity, troops lost and enemy troops destroyed. Every item
    /// uses index 0, a plain positive formatted value and a fixed icon sprite name.
    /// </summary>
    private MilitaryTownStatisticsGroup CreateCommonStatistic(UserCityStatisticHelper helper)
    {
        MilitaryTownStatisticsGroup group = IoCSetup.Resolve<MilitaryTownStatisticsGroup>();

        HorizontalLayout layout = new HorizontalLayout(HorizontalAnchor.Center);

        layout.AddChild(  IoCSetup.Resolve<MilitaryTownStatisticsItem>(0, Language.NewStrongholdStatistics.TotalNumberWarriors,
            StatisticItemHelper.FormatValue(GetAllUnitsCount(), ValueInfo.SimplePositive), "icon_01_xp"));

        layout.AddChild(IoCSetup.Resolve<MilitaryTownStatisticsItem>(0, Language.NewStrongholdStatistics.WarriorsTrained,
            StatisticItemHelper.FormatValue(helper.GetStatisticValue(StatisticType.Train), ValueInfo.SimplePositive), "icon_16_number_of_units_in_training"));

        group.AddChild(layout);

        // A fresh layout is needed for each row, because the previous one is already in the group
        // and adding more items to it would lengthen that row.
        layout = new HorizontalLayout(HorizontalAnchor.Center);

        layout.AddChild(IoCSetup.Resolve<MilitaryTownStatisticsItem>(0, Language.Stronghold_Statistics_Common_Screen.RecoveredWarriorsInInfirmary,
            StatisticItemHelper.FormatValue(helper.GetStatisticValue(StatisticType.Rec), ValueInfo.SimplePositive), "icon_29_speed_healing"));
        // The label comes from Statistics_List indexed by the StorageCapacity enum value, the same
        // lookup the detail views use.
        layout.AddChild(IoCSetup.Resolve<MilitaryTownStatisticsItem>(0, Language.Information_AboutOtherPlayers_Dialog.Statistics_List[(int)StatisticType.StorageCapacity],
            StatisticItemHelper.FormatValue(helper.GetStatisticValue(StatisticType.StorageCapacity), ValueInfo.SimplePositive), "icon_24_hospital_capacity"));

        group.AddChild(layout);

        layout = new HorizontalLayout(HorizontalAnchor.Center);

        layout.AddChild(IoCSetup.Resolve<MilitaryTownStatisticsItem>(0, Language.NewStrongholdStatistics.TroopsLost,
            StatisticItemHelper.FormatValue(helper.GetStatisticValue(StatisticType.Lost), ValueInfo.SimplePositive), "icon_25_atack"));
        layout.AddChild(IoCSetup.Resolve<MilitaryTownStatisticsItem>(0, Language.NewStrongholdStatistics.EnemyTroopsDestroyed,
            StatisticItemHelper.FormatValue(helper.GetStatisticValue(StatisticType.Destroyed), ValueInfo.SimplePositive), "icon_67_uspeshnaja_atack"));
        
        group.AddChild(layout);

        return group;
    }

    /// <summary>
    /// Sums DataHelper's count for the current city over every unit type in Game.Dictionary.Units
    /// instead of reading a helper statistic; for example, three types with 10, 0 and 5 units give
    /// 15.
    /// </summary>
    private int GetAllUnitsCount()
    {
        var count = 0;
        foreach (var unit in Game.Dictionary.Units)
        {
            count += DataHelper.GetAllUnitsCount(unit.Value.Id, Game.User.CurrentCityId);
        }
        return count;
    }

    #endregion
}
