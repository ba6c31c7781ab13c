/*
 * Holds one competition's task rows: it sets the localized Tasks and Points column headers, and
 * its content transform is the prefab's "childs" object rather than its root.
 */
using EZData;
using UnityEngine;

public class CompetitionTasksListControl : DynamicControl
{
    public CompetitionTasksListControl() : base("Competitions/CompetitionTasksListControl")
    {
    }

    public override Transform ContentTransform
    {
        get
        {
            return Instance.transform.Find("childs");
        }
    }

    public EZData.Property<string> TitleProperty { get; } = new EZData.Property<string>();
    public string Title
    {
        get
        {
            return TitleProperty.GetValue();
        }
        set
        {
            TitleProperty.SetValue(value);
        }
    }

    public EZData.Property<string> PointsProperty { get; } = new EZData.Property<string>();
    public string Points
    {
        get
        {
            return PointsProperty.GetValue();
        }
        set
        {
            PointsProperty.SetValue(value);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Title = Language.DailyCompetitions_Dialog.Tasks;
        Points = Language.DailyCompetitions_Dialog.Points;
    }
}
