/*
 * Progress bar that sets a UIPanel or UIWidget alpha, sizes its thumb from a scroll view's visible
 * share, and limits the thumb's travel so the thumb stays inside the bar. Start caches the panel,
 * the widget, the child colliders and the thumb widget before the base start. On each thumb update
 * the thumb height is recomputed first. GetCorners then returns the bar's inner corners, shortened
 * by that height.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/NGUI ProcessBlock Progress Bar")]
public class UIProcessBlockProgressBar : UIProgressBar 
{
    private UIWidget _uiWidget;
    private UIPanel _uiPanel;
    private Collider[] _colliders;
    private UIWidget _thumbWidget;

    /// <summary>
    /// Scroll view whose clip height and content bounds set the thumb size; without it the thumb
    /// height is left as it is.
    /// </summary>
    [SerializeField,HideInInspector]
    UIScrollView mScrollView = null;

    #region Overrides of UIProgressBar

    public override float alpha
    {
        get
        {
            // A panel's alpha takes precedence over a widget's; with neither, the bar reports full
            // opacity.
            return _uiPanel
                       ? _uiPanel.alpha
                       : _uiWidget
                             ? _uiWidget.alpha
                             : 1.0f;
        }
        set
        {
            if (_colliders != null)
            {
                // Colliders are enabled only above a tiny alpha, so a faded-out bar takes no
                // input.
                bool enable = value > 0.001f;
                for (int i = 0; i < _colliders.Length; i++)
                {
                    _colliders[i].enabled = enable;
                }
            }

            if (_uiPanel)
            {
                _uiPanel.alpha = value;
            }
            else if (_uiWidget)
            {
                _uiWidget.alpha = value;
            }
        }
    }

    public override float value
    {
        get { return base.value; }
        set
        {
            base.value = value;
            // Refreshes the visuals right after each assignment.
            ForceUpdate();
        }
    }

    protected override void Start()
    {
        _uiPanel = GetComponent<UIPanel>();
        _uiWidget = GetComponent<UIWidget>();
        // Passing true also collects colliders on inactive children, so alpha toggles those too.
        _colliders = GetComponentsInChildren<Collider>(true);

        if (thumb)
        {
            _thumbWidget = thumb.GetComponent<UIWidget>();
        }

        base.Start();
    }

    protected override void UpdateThumb()
    {
        if (thumb == null)
        {
            return;
        }

        UpdateThumbSize();

        base.UpdateThumb();
    }

    private void UpdateThumbSize()
    {
        if (!_thumbWidget || !mScrollView)
        {
            return;
        }

        Bounds b = mScrollView.bounds;

        float visible = mScrollView.panel.baseClipRegion.w;
        float content = Mathf.Max(b.size.y, visible);

        // Thumb height is visible²/content: a 200-unit clip over 800 units of content gives 50.
        // Content is never less than the visible height, so the thumb never exceeds the clip
        // height.
        int size = (int) (visible*visible/content);
        _thumbWidget.height = size;
    }

    protected override Vector3[] GetCorners()
    {
        // Returns null when there is neither a foreground nor a background sprite, or no thumb
        // widget to measure.
        if (mFG == null && mBG == null)
        {
            return null;
        }
        if (!_thumbWidget)
        {
            return null;
        }

        Vector3[] corners;
        Vector4 padding;
        Transform rt;

        if (mFG != null)
        {
            corners = mFG.localCorners;
            padding = mFG.border;
            rt = mFG.cachedTransform;
        }
        else
        {
            corners = mBG.localCorners;
            padding = mBG.border;
            rt = mBG.cachedTransform;
        }

        // Insets the corners by the sprite border, where x is left, y bottom, z right and w top;
        // corners 0 and 3 are the bottom ones, 1 and 2 the top ones.
        corners[0].x += padding.x;
        corners[1].x += padding.x;
        corners[2].x -= padding.z;
        corners[3].x -= padding.z;

        corners[0].y += padding.y;
        corners[1].y -= padding.w;
        corners[2].y -= padding.w;
        corners[3].y += padding.y;

        // Horizontal bars keep the inset corners unchanged.
        if (isHorizontal)
        {

        }
        else if (Helper.IsTopAnchor(_thumbWidget))
        {
            // When Helper.IsTopAnchor holds, the bottom edge is raised by the full thumb height,
            // so the thumb's top end cannot travel past the point where the thumb would leave the
            // bar.
            corners[0].y += _thumbWidget.height;
            corners[3].y += _thumbWidget.height;
        }
        else if (Helper.IsBottomAnchor(_thumbWidget))
        {
            corners[1].y -= _thumbWidget.height;
            corners[2].y -= _thumbWidget.height;
        }
        else
        {
            // A centred thumb takes half its height off each end; integer division drops an odd
            // pixel, so a height of 31 trims 15 from each end.
            int delta = _thumbWidget.height/2;
            corners[0].y += delta;
            corners[1].y -= delta;
            corners[2].y -= delta;
            corners[3].y += delta;
        }


        for (int i = 0; i < 4; ++i)
        {
            // Converts the corners from the sprite's local space to world space.
            corners[i] = rt.TransformPoint(corners[i]);
        }
        return corners;
    }

    protected void OnDisable()
    {
        
    }
    #endregion
}
