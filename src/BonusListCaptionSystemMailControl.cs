/*
 * A bound caption block for a bonus list in a system mail, whose ContentTransform is the prefab's
 * 'childs' child rather than its root.
 */
using EZData;
using UnityEngine;

public class BonusListCaptionSystemMailControl : SystemCommonBlock
{
    private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();

    public EZData.Property<string> CaptionProperty
    {
        get
        {
            return _privateCaptionProperty;
        }
    }

    public string Caption
    {
        get
        {
            return CaptionProperty.GetValue();
        }
        set
        {
            CaptionProperty.SetValue(value);
        }
    }

    public override Transform ContentTransform
    {
        get
        {
            return Instance.transform.Find("childs");
        }
    }

    public BonusListCaptionSystemMailControl()
        : base("InfoBonusListCaptionBlock")
    {
    }
}
