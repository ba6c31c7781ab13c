/*
 * Flexible-width dynamic control for the march detail "no army" layout that exposes one bindable
 * caption string through an EZData property.
 */
using UnityEngine;

public class MarchDetailsNoArmy : DynamicControl
{
    readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();
    public MarchDetailsNoArmy(bool showGoToBuilding)
        : base("BuildingsPanel/CommandCenter/MarchDetail/NoArmy")
    {
        IsFlexibleWidth = true;
    }

    public EZData.Property<string> CaptionProperty { get { return _privateCaptionProperty; } }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }
}
