/*
 * Builds a scrollable list of alliance statistic lines that fills in only when the server answers
 * a statistics request. CreateControls adds spacing and an empty Scroll, subscribes
 * StatisticsHandler and then requests the statistics for the alliance id given to the constructor.
 * The handler unsubscribes itself, stores the data and adds one AllianceStatisticItem per entry,
 * with alternating IsLightLine. The empty virtual hooks (TopBorder, the spacing methods,
 * StatsCount) let subclasses change the layout without touching the loop. If no entries arrive,
 * the scroll is cleaned and a message block is shown instead.
 */
using Braredex.Vikings.Server.API;
using EZData;
using System.Collections.Generic;

/// <summary>
/// Statistic panel content.
/// </summary>
public class AllianceStatisticsPanelContent : DynamicControl
{
    #region Fields
    private readonly int _allianceId;
    protected Scroll Scroll;
    private AllianceStatisticsData _userStatistic;
    #endregion
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AllianceStatisticsPanelContent" /> class.
    /// </summary>
    /// <param name="allianceId">
    /// The alliance id.
    /// </param>
    /// <param name="useBackground">
    /// The use background.
    /// </param>
    public AllianceStatisticsPanelContent(int allianceId, bool useBackground) : base(useBackground ? "EmptyControlWithBackground" : null)
    {
        _allianceId = allianceId;
    }

    protected AllianceStatisticsData UserStatistic { get { return _userStatistic; } }
    #endregion
    #region Methods

    /// <summary>
    /// Zero here; a subclass may override it to tell AddScrollItemsSpacing how many lines to
    /// expect.
    /// </summary>
    protected virtual int StatsCount { get { return 0; } }

    /// <summary>
    /// Clean 
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        // Unsubscribing here means a panel closed before the reply arrives no longer has its
        // handler called.
        CoreBase.Server.Alliance.Statistics -= StatisticsHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

        TopBorder();
        AddTopSpacing();

        Scroll = new Scroll();
        AddChild(Scroll);

        Update();

        // Subscribing before sending the request keeps a reply that raises the event at once from
        // being missed.
        CoreBase.Server.Alliance.Statistics += StatisticsHandler;

        CoreBase.Server.Alliance.RequestAllianceStatistics(_allianceId);

    }

    protected virtual void TopBorder()
    {
    }

    protected virtual void AddScrollSpacing(bool small)
    {
    }

    protected virtual void AddTopSpacing()
    {
        AddChild(new VBorderSpacingControl(16));
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild(new VBorderSpacingControl(16));
    }

    protected virtual void AddBeforeItemsSpacing()
    {
    }

    protected virtual void AddScrollItemsSpacing(int statsCount, int currentIndex)
    {
    }

    /// <summary>
    /// Statistics handler.
    /// </summary>
    /// <param name="allianceStatistics">
    /// The alliance statistics.
    /// </param>
    private void StatisticsHandler(AllianceStatisticsData allianceStatistics)
    {
        // The handler removes itself on its first call, so each request fills the list once and
        // later Statistics events are ignored.
        CoreBase.Server.Alliance.Statistics -= StatisticsHandler;

        _userStatistic = allianceStatistics;

        int counter = 0;

        AddScrollSpacing(true);

        AddBeforeItemsSpacing();

        var statsCount = StatsCount;

        foreach (KeyValuePair<AllianceStatisticsType,double> statValue in _userStatistic.Statistics)
        {
            double value = statValue.Value;
            // RatePoints is not shown as received but replaced by RateWin / RateLoose, or 0 when
            // either is 0, so there is no division by zero; for example RateWin 30 and RateLoose
            // 12 give 2.5.
            if (statValue.Key == AllianceStatisticsType.RatePoints)
            {
                if (_userStatistic.Statistics[AllianceStatisticsType.RateWin] == 0
                    || _userStatistic.Statistics[AllianceStatisticsType.RateLoose] == 0)
                {
                    value = 0;
                }
                else
                {
                    value = _userStatistic.Statistics[AllianceStatisticsType.RateWin] / _userStatistic.Statistics[AllianceStatisticsType.RateLoose];
                }
            }

            // isRate is true only for RatePoints, so only that value keeps its fraction and the
            // others are floored by AllianceStatisticItem; withBack is true only for the first
            // line.
            var line = IoCSetup.Resolve<AllianceStatisticItem>(
                statValue.Key,
                value,
                statValue.Key == AllianceStatisticsType.RatePoints,
                counter==0);
            line.IsLightLine = counter % 2 > 0;
            if (counter == 0)
            {
                // Only the first line gets this call, with the entry count minus one, so 5 entries
                // pass 4; the base item method does nothing with it.
                line.BackgroundHeightIncrease(_userStatistic.Statistics.Count-1);
            }
            Scroll.AddChild(line);
            ++counter;
            // counter has already been incremented, so the hook receives the 1-based position of
            // the line just added.
            AddScrollItemsSpacing(statsCount, counter);
        }

        AddScrollSpacing(false);

        // counter is still 0 only when the statistics collection was empty.
        if (counter == 0)
        {
            Scroll.Clean();
            var noItemsControl = AddChild<MessageBlock>(new MessageBlock(Language.AnotherAlliance_Information_Dialog.StatisticsIsAbsent));
            noItemsControl.IsFlexibleHeight = true;
        }

        AddBottomSpacing();

        Update();
    }
    #endregion
}
