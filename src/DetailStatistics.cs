using System.Collections.Generic;

/// <summary>
/// Base of the statistics screen of one item (DetailResourcesStatistics): a scroll of row groups,
/// one per StatisticGroupType, filled on creation and again by FillStatistics. The tiles of the
/// rows are the subclasses' own; a group that got no counted row is hidden by CheckVisibility.
/// </summary>
public abstract class DetailStatistics : DynamicControl
{
    protected Scroll _scroll;

    private readonly Dictionary<StatisticGroupType, DetailTownStatisticsGroup> _groups = new Dictionary<StatisticGroupType, DetailTownStatisticsGroup>();

    protected DetailStatistics()
        : base(null)
    {
        IsFlexibleHeight = IsFlexibleWidth = true;
    }

    /// <summary>
    /// The item whose statistics are shown; set before the screen is created.
    /// </summary>
    public StatisticsItemType Type { get; set; }

    protected abstract void CreateSeparatorTile(StatisticGroupType groupType, string caption);
    protected abstract void CreateItemTile(StatisticGroupType groupType, string caption, string value, bool isMark, bool isRed);
    protected abstract void CreateLineSeparator(StatisticGroupType groupType);
    protected abstract void CreateGroupSpacing(StatisticGroupType groupType, int height);

    protected override void CreateControls()
    {
        base.CreateControls();
        _scroll = new Scroll();
        AddChild(_scroll, -1);
        FillStatistics();
    }

    public override void Clean()
    {
        if (_scroll != null)
            _scroll.Clean();
        _groups.Clear();
        base.Clean();
    }

    /// <summary>
    /// Overrides call this first: it empties the scroll and the groups before the rows are built
    /// again.
    /// </summary>
    protected virtual void FillStatistics()
    {
        _scroll.CleanChilds();
        _groups.Clear();
    }

    /// <summary>
    /// The group of the rows of groupType, added to the scroll on first use.
    /// </summary>
    protected DetailTownStatisticsGroup GetGroup(StatisticGroupType groupType)
    {
        DetailTownStatisticsGroup group;
        if (!_groups.TryGetValue(groupType, out group))
        {
            group = IoCSetup.Resolve<DetailTownStatisticsGroup>();
            _scroll.AddChild(group, -1);
            _groups.Add(groupType, group);
        }
        return group;
    }

    /// <summary>
    /// A line goes before every row of a run but the first: the first call only sets the flag.
    /// </summary>
    protected void DrawSeparatorLine(StatisticGroupType groupType, ref bool isSeparatorAdded)
    {
        if (isSeparatorAdded)
            CreateLineSeparator(groupType);
        isSeparatorAdded = true;
    }

    protected void CheckVisibility()
    {
        foreach (DetailTownStatisticsGroup group in _groups.Values)
        {
            if (group.Counter == 0)
                group.Visible = false;
        }
    }
}
