/*
 * A non-generic base lets code refer to tree items without a type argument. The generic subclass
 * raises a typed Clicked event: Click casts its object argument to RT and plays a sound only when
 * a listener exists. The depth override keeps widgets under ResearchesPanel at their own depth
 * while offsetting all others.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class ResearchTreeItem : DynamicControl
{
    protected ResearchTreeItem(string prefabName)
        : base(prefabName)
    { }
}

public class ResearchTreeItem<RT> : ResearchTreeItem
{
    public ResearchTreeItem(string prefabName)
        : base(prefabName)
    { }

    public event ParameterHandler<RT> Clicked;

    public void Click(object researchType)
    {
        if (Clicked != null)
        {
            SoundManager.Instance.PlaySoundByName("click_base", false);
            Clicked(((RT)researchType));
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;
    }

    /// <summary>
    /// Each widget's depth becomes the parent depth plus the widget's own depth plus _depth. For
    /// example, 10 + 2 + 5 = 17. The root widget and any widget under ResearchesPanel are skipped.
    /// </summary>
    protected override void UpdateControlsDepth()
    {
        var researchesParent = Instance.transform.Find("ResearchesPanel");
        var parentDepth = 0;

        // Without a root widget the base depth is 0.
        if (UIWidget != null)
        {
            parentDepth = UIWidget.depth;
        }

        for (var i = 0; i < _nativeWidgets.Count; i++)
        {
            var nativeWidget = _nativeWidgets[i];

            if (nativeWidget.Widget == UIWidget) continue;
            if (nativeWidget.Widget.transform.IsChildOf(researchesParent)) continue;

            nativeWidget.Widget.depth = parentDepth + nativeWidget.Depth + _depth;
        }
    }
}
