/*
 * During anchoring, resizes or rescales WidgetToFit so that, at the aspect ratio of OriginalSize,
 * it matches this widget's width or height, as FitType selects. With FitViaScale the target keeps
 * OriginalSize and gets a uniform transform scale. Otherwise the scale is reset to one and the
 * target's width and height change. OriginalSize must be non-zero on both axes, since every fit
 * divides by it.
 */
using UnityEngine;

public class WidgetFitter : UIWidget 
{
    #region Overrides of UIWidget

    public UIWidget WidgetToFit;
    public bool FitViaScale;
    public FitOptions FitType = FitOptions.FitMinimal;

    public Vector2 OriginalSize = Vector2.zero;

    public enum FitOptions
    {
        FitHeight,

        FitWidth,

        FitMinimal,

        FitMaximal
    }

    protected override void OnAnchor()
    {
        base.OnAnchor();
        // Without a target only the base anchoring runs.
        if (WidgetToFit == null)
        {
            return;
        }

        switch (FitType)
        {
            case FitOptions.FitHeight:
                FitHeight();
                break;
            case FitOptions.FitWidth:
                FitWidth();
                break;
            case FitOptions.FitMaximal:
                FitMax();
                break;
            case FitOptions.FitMinimal:
                FitMin();
                break;
        }
    }

    /// <summary>
    /// Fits the axis with the larger ratio, so the result covers this widget and may spill past the
    /// other axis. A 100x100 original in a 200x100 widget gives ratios 1 and 2, so the width is
    /// fitted and the target becomes 200x200.
    /// </summary>
    private void FitMin()
    {
        float heightScale = height / OriginalSize.y;
        float widthScale = width / OriginalSize.x;

        if (heightScale < widthScale)
        {
            FitWidth();
        }
        else
        {
            FitHeight();
        }
    }

    /// <summary>
    /// Fits the axis with the smaller ratio, so the result stays inside this widget: the same
    /// 100x100 original in a 200x100 widget fits the height and stays 100x100.
    /// </summary>
    private void FitMax()
    {
        float heightScale = height / OriginalSize.y;
        float widthScale = width / OriginalSize.x;

        if (heightScale < widthScale)
        {
            FitHeight();
        }
        else
        {
            FitWidth();
        }
    }

    /// <summary>
    /// With OriginalSize 400x300 and a width of 200, fitting by size gives 200x150; fitting by
    /// scale keeps 400x300 at scale 0.5.
    /// </summary>
    private void FitWidth()
    {
        var targetScale = Vector3.one;
        var targetSize = OriginalSize;
        if (FitViaScale)
        {
            targetScale.x = width/OriginalSize.x;
            targetScale.y = targetScale.x;
        }
        else
        {
            targetSize.x = width;
            targetSize.y = width*OriginalSize.y/OriginalSize.x;
        }

        // Each value is written only when it differs, so repeated anchoring with an unchanged fit
        // leaves the target untouched.
        Vector3 scale = WidgetToFit.cachedTransform.localScale;
        if (scale != targetScale)
        {
            WidgetToFit.cachedTransform.localScale = targetScale;
        }

        // Sizes are rounded because widget dimensions are integers.
        int h = Mathf.RoundToInt(targetSize.y);
        if (WidgetToFit.height != h)
        {
            WidgetToFit.height = h;
        }

        int w = Mathf.RoundToInt(targetSize.x);
        if (w != WidgetToFit.width)
        {
            WidgetToFit.width = Mathf.RoundToInt(targetSize.x);
        }
    }

    /// <summary>
    /// Works like FitWidth but starts from the height: OriginalSize 400x300 and a height of 150
    /// give 200x150.
    /// </summary>
    private void FitHeight()
    {
        var targetScale = Vector3.one;
        var targetSize = OriginalSize;
        if (FitViaScale)
        {
            targetScale.y = height/OriginalSize.y;
            targetScale.x = targetScale.y;
        }
        else
        {
            targetSize.y = height;
            targetSize.x = height*OriginalSize.x/OriginalSize.y;
        }

        Vector3 scale = WidgetToFit.cachedTransform.localScale;
        if (scale != targetScale)
        {
            WidgetToFit.cachedTransform.localScale = targetScale;
        }

        int h = Mathf.RoundToInt(targetSize.y);
        if (WidgetToFit.height != h)
        {
            WidgetToFit.height = h;
        }

        int w = Mathf.RoundToInt(targetSize.x);
        if (w != WidgetToFit.width)
        {
            WidgetToFit.width = Mathf.RoundToInt(targetSize.x);
        }
    }
    #endregion
}
