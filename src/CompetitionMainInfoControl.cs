/*
 * A flexible container for the tab's tasks and rewards whose children are placed under the
 * prefab's "childs" transform instead of its root.
 */
using UnityEngine;

public class CompetitionMainInfoControl : DynamicControl
{
    public CompetitionMainInfoControl() : base("Competitions/CompetitionMainInfoControl")
    {

    }

    public override Transform ContentTransform
    {
        get
        {
            return Instance.transform.Find("childs");
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;
    }
}
