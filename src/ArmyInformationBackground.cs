/*
 * A grey background panel whose child controls are placed under the prefab's "content" transform.
 */
using UnityEngine;

public class ArmyInformationBackground : DynamicControl
{
    public ArmyInformationBackground() : base("Common/BackgroundGrey")
    {
    }

    public override Transform ContentTransform
    {
        get
        {
            return base.Instance.transform.Find("content");
        }
    }
}
