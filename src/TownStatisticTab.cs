/*
 * StatisticDetails is the base view for a scrollable statistics page. FillStatistics empties the
 * scroll and forgets old groups. Subclasses then add groups through CreateGroup and may call
 * CheckVisibility to hide groups that received no rows. TownStatisticTab adds deferred filling:
 * FillTab stores the helper, and if the control has no Parent yet it records the attempt so that
 * CreateControls can replay it.
 */
using System.Collections.Generic;

public class StatisticDetails<TCityStatisticHelper> : DynamicControl
    where TCityStatisticHelper : ICityStatisticHelper
{
    protected Scroll Scroll;
    protected List<DetailTownStatisticsGroup> Groups = new List<DetailTownStatisticsGroup>();


    public StatisticDetails()
        : base(null)
    {
        IsFlexibleHeight = IsFlexibleWidth = true;
    }

    protected virtual void CreateBottomControls()
    {
        AddChild<VBorderSpacingControl>(IoCSetup.Resolve<VBorderSpacingControl>(), -1);
    }

    protected virtual void CreateScrollTopControls(Scroll scroll)
    {
    }

    public virtual string GetCaption()
    {
        return string.Empty;
    }

    protected override void CreateControls()
    {
        Scroll = new Scroll();
        AddChild(Scroll, -1);
        // Bottom controls are added after the scroll, so the spacer sits below it.
        CreateBottomControls();
    }

    public override void Clean()
    {
        if (Scroll != null)
            Scroll.Clean();
        base.Clean();
    }

    public virtual void FillStatistics(TCityStatisticHelper helper)
    {
        if (Scroll != null)
        {
            Scroll.CleanChilds();
            CreateScrollTopControls(Scroll);
            // The scroll update is postponed one frame, after the children added in this pass
            // exist.
            Helper.Wait1Frame(Scroll.Update);
        }
        // The old groups were children of the scroll and were removed by CleanChilds. Clearing the
        // list keeps CheckVisibility from touching them.
        Groups.Clear();
    }

    protected void CheckVisibility()
    {
        foreach (DetailTownStatisticsGroup group in Groups)
        {
            // Groups are only ever hidden here, never shown again, so a refill relies on new
            // groups from CreateGroup.
            if (group.Counter == 0)
                group.Visible = false;
        }
    }

    protected virtual DetailTownStatisticsGroup CreateGroup()
    {
        DetailTownStatisticsGroup group = IoCSetup.Resolve<DetailTownStatisticsGroup>();
        Scroll.AddChild(group, -1);
        Groups.Add(group);
        return group;
    }
}

public abstract class TownStatisticTab<TCityStatisticHelper> : StatisticDetails<TCityStatisticHelper>
    where TCityStatisticHelper : ICityStatisticHelper
{
    #region Fields
    private TCityStatisticHelper _helper;

    /// <summary>
    /// Null means FillTab was never called. False means a fill was deferred because there was no
    /// Parent. True means the tab was filled.
    /// </summary>
    private bool? _fillTried;
    #endregion

    #region Public
    public void FillTab(TCityStatisticHelper helper)
    {
        _helper = helper;
        if (Parent == null)
        {
            _fillTried = false;
            return;
        }
        _fillTried = true;
        FillStatistics(_helper);
    }
    #endregion

    protected TownStatisticTab()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Replays a fill that was deferred because FillTab ran before the control was attached.
        if (_fillTried.HasValue && !_fillTried.Value)
            FillTab(_helper);
    }
}
