/*
 * Shows one competition check point as '<value> <points label>' and marks whether the opened
 * competition's points have reached it. CreateControls sets both values and subscribes to the
 * manager's UpdatePoints. The handler recomputes Achieved on each update, and Clean removes the
 * subscription.
 */
using EZData;
using UnityEngine;

public class CompetitionAwardsListShortControl : DynamicControl
{
    /// <summary>
    /// The check point this row reports; its Value is compared with the competition's points.
    /// </summary>
    private readonly CompetitionCheckPoint _checkPoint;

    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateAchievedProperty = new EZData.Property<bool>();

    public CompetitionAwardsListShortControl()
        : base("Competitions/CompetitionAwardsListShortControl")
    {
    }

    public EZData.Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public EZData.Property<bool> AchievedProperty
    {
        get { return _privateAchievedProperty; }
    }

    public bool Achieved
    {
        get { return AchievedProperty.GetValue(); }
        set { AchievedProperty.SetValue(value); }
    }

    public override Transform ContentTransform
    {
        get { return Instance.transform.Find("childs"); }
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CompetitionsManager.UpdatePoints -= EventUpdatePointsHandler;
    }

    /// <summary>
    /// With no opened competition, or no check point (a list that its caller titles), the block
    /// keeps its title and does not subscribe to point updates.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        var competition = CoreBase.Game.User.CompetitionOpened;
        if (competition == null || _checkPoint == null) return;
        Title = _checkPoint.Value + " " + Language.DailyCompetitions_Dialog.NPoints;
        // The point counts as reached when its value is at or below the points. A check point of
        // 500 is achieved with 500 or 620 points but not with 499.
        Achieved = _checkPoint.Value <= competition.Points;
        CoreBase.Game.CompetitionsManager.UpdatePoints += EventUpdatePointsHandler;
    }

    private void EventUpdatePointsHandler(CompetitionData competition)
    {
        var compData = CoreBase.Game.User.CompetitionOpened;
        // With no opened competition, the previous Achieved value is kept. This comparison uses
        // PointsValue, while CreateControls uses Points.
        if (compData == null) return;
        Achieved = _checkPoint.Value <= compData.PointsValue;
    }
}
