/*
 * Implements a vertically scrolling list of DynamicControl items. Items are parented under
 * ContentTransform (or this transform) and stacked top-to-bottom or bottom-to-top with
 * ItemSpacing. Scrolling works by moving TargetPanel's scrollPosition. Public calls and input only
 * set flags and ScrollAbsolutePosition. OnUpdate then applies inertia and edge spring-back, runs
 * RebuildItems to recompute TotalHeight and MaxScrollPosition, and runs RebuildScrollPosition to
 * resolve page or item targets, move the panel and place the children. Changed fires after each
 * item rebuild, and ScrollPositionChanged after each position rebuild. MaxSizeFitter, also defined
 * here, sizes a widget to its largest content widget.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

using Object = UnityEngine.Object;

public class UIListBox : UIWidget
{
    [System.Serializable]
    public enum ListDirection
    {
        BottomToTop,
        TopToBottom
    }

    /// <summary>
    /// These pending-work flags are consumed by OnUpdate. Both start true so the first update lays
    /// everything out.
    /// </summary>
    private bool _needRebuild = true;
    private bool _needScroll = true;
    private bool _needScrollRelative;
    private float _scrollRelative;
    private int _scrollItemIndex;
    private bool _needScrollToItem;
    private int _currentPageIndex;
    private bool _needScrollToPageIndex;
    /// <summary>
    /// Holds the fractional part of the last scroll delta, carried into the next one, because the
    /// position moves in whole pixels.
    /// </summary>
    private float _scrollFix;
    private bool _pressed;
    private bool _scrollByUser;
    /// <summary>
    /// Records the frame of the last wheel or drag input. Inertia and spring-back are skipped
    /// during that frame.
    /// </summary>
    private int _scrollFrame = -1;
    /// <summary>
    /// Set by StopScroll. Wheel and drag input are then ignored until the next press.
    /// </summary>
    private bool _stopScroll;
    /// <summary>
    /// Set whenever children need repositioning. Otherwise RebuildScrollPosition only moves the
    /// panel.
    /// </summary>
    private bool _updateChilds = true;

    public event EmptyHandler Changed;
    public event ParameterHandler<bool> ScrollPositionChanged;
    public UIPanel TargetPanel;
    public Transform ContentTransform;
    public bool DragEnabled = true;
    public bool Sticked = true;
    public ListDirection Direction = ListDirection.TopToBottom;
    public int ItemSpacing;
    public int LeftMargin;
    public float LastDelta;
    public float ScrollFactor = 0.25f;
    public float DecelerationAmount = 0.9f;
    public bool AllowDragOut = true;
    public readonly List<DynamicControl> _childs = new List<DynamicControl>();

    /// <summary>
    /// Returns a copy, so adding to or removing from it leaves the list box unchanged.
    /// </summary>
    public List<DynamicControl> Childs
    {
        get
        {
            return new List<DynamicControl>(_childs);
        }
    }

    public int TotalHeight { get; private set; }

    /// <summary>
    /// Equals TotalHeight minus the widget height, or 0 when the content fits.
    /// </summary>
    public int MaxScrollPosition { get; private set; }

    /// <summary>
    /// Counts pixels scrolled from the start. It can go below 0 or above MaxScrollPosition while
    /// the list is dragged past an edge.
    /// </summary>
    public int ScrollAbsolutePosition { get; private set; }

    public bool AllowAnyScrollPosition { get; set; }

    public bool LockScroll { get; set; }

    /// <summary>
    /// For example, position 150 with MaxScrollPosition 300 gives 0.5. Out-of-range positions are
    /// clamped to 0 or 1.
    /// </summary>
    public float ScrollRelativePosition
    {
        get
        {
            if (MaxScrollPosition == 0)
            {
                return 0f;
            }

            return (float) Mathf.Clamp(ScrollAbsolutePosition, 0, MaxScrollPosition) / MaxScrollPosition;
        }
    }

    public bool IsScrolling
    {
        // Inertia continues while the last per-frame delta is at least 0.2 pixels.
        get { return Mathf.Abs(LastDelta) >= 0.2f; }
    }

    public void StopScroll()
    {
        _stopScroll = true;
    }

    public void SetSize(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// Without forceNow, the rebuild waits for the next OnUpdate, so several requests in one frame
    /// cost a single rebuild.
    /// </summary>
    public void RequestRebuild(bool forceNow = false)
    {
        if (forceNow)
        {
            RebuildItems();
        }
        else
        {
            _needRebuild = true;
        }
    }

    public void RequestPositionsRebuild(bool forceNow = false)
    {
        _updateChilds = true;
        if (forceNow)
        {
            RebuildScrollPosition();
        }
        else
        {
            _needScroll = true;
        }
    }

    /// <summary>
    /// The target is not clamped. An out-of-range value is pulled back by DoScrollAdjustment unless
    /// AllowAnyScrollPosition is set. Inertia is also stopped.
    /// </summary>
    public void ScrollToPosition(int position)
    {
        if (LockScroll)
        {
            return;
        }

        LastDelta = 0;
        ScrollAbsolutePosition = position;
        _needScroll = true;
    }

    /// <summary>
    /// запрошенная позиция + src.height = конец окончания просмотра
    /// </summary>
    /// <param name="position"></param>
    public void ScrollToContentPosition(int position)
    {
        if(LockScroll)
        {
            return;
        }

        _needScroll = true;
        LastDelta = 0;
        // Turns a content offset into the scroll position that puts it at the view's bottom edge,
        // clamped to 0..MaxScrollPosition. For example, 500 with height 200 and max 1000 gives
        // 300.
        position -= height;

        ScrollAbsolutePosition = Mathf.Min(Mathf.Max(0, position), MaxScrollPosition);
    }

    /// <summary>
    /// The target is resolved in RebuildScrollPosition. A non-negative index scrolls from the
    /// start; a negative index -n brings item n into view.
    /// </summary>
    public void ScrollToItem(int index)
    {
        LastDelta = 0;
        _scrollItemIndex = index;
        _needScrollToItem = true;
        _needScroll = true;
    }

    /// <summary>
    /// The page index has no bounds. RebuildScrollPosition sets the position to height times this
    /// index.
    /// </summary>
    public void NextPage()
    {
        LastDelta = 0;
        _currentPageIndex++;
        _needScrollToPageIndex = true;
        _needScroll = true;
    }

    public void PrevPage()
    {
        LastDelta = 0;
        _currentPageIndex--;
        _needScrollToPageIndex = true;
        _needScroll = true;
    }

    public void AddItem(DynamicControl item, int beforePosition = -1)
    {
        if (item == null)
        {
            return;
        }

        // Items excluded from layout are neither parented nor added to the list.
        if (item.ExcludeFromLayout)
        {
            return;
        }

        item.Instance.transform.parent = (ContentTransform == null) ? transform : ContentTransform;
        item.Instance.transform.localScale = Vector3.one;

        // A value of -1 appends. Any other value goes to List.Insert, which throws when the index
        // is out of range.
        if (beforePosition == -1)
        {
            _childs.Add(item);
        }
        else
        {
            _childs.Insert(beforePosition, item);
        }

        if (item.Visible)
        {
            if (beforePosition == -1)
            {
                // For a visible item appended to a sticked list that is already scrolled past 0,
                // the position grows by the item's height. ItemSpacing is added too unless it is
                // the only child.
                if (Sticked && ScrollAbsolutePosition > 0)
                {
                    ScrollAbsolutePosition += item.UIWidget.height;
                    if (_childs.Count > 1)
                    {
                        ScrollAbsolutePosition += ItemSpacing;
                    }
                }
            }
            else
            {
                // Sums the heights of the items after the insertion point, from the end, adding
                // spacing for each index above 0. If that sum never exceeds the position, only the
                // new item's height is added. For example, two 50-pixel items with spacing 10
                // reach 120; at position 130 the new height is added.
                int containerTopPos = 0;
                bool isStickToTopSide = true;
                for (int i = _childs.Count - 1; i > beforePosition && i >= 0; i--)
                {
                    containerTopPos += _childs[i].UIWidget.height;

                    if (i > 0)
                    {
                        containerTopPos += ItemSpacing;
                    }

                    // Checking our current view position from buttom side 
                    if (containerTopPos > ScrollAbsolutePosition)
                    {
                        isStickToTopSide = false;
                        break;
                    }

                }

                if (isStickToTopSide)
                {
                    ScrollAbsolutePosition += item.UIWidget.height;
                }
            }
        }

        _needRebuild = true;
    }

    /// <summary>
    /// The scroll position is not adjusted. The rebuild only recomputes the heights and the limit.
    /// </summary>
    public void RemoveItem(DynamicControl child)
    {
        _childs.Remove(child);
        _needRebuild = true;
    }

    public void OnScroll(float delta)
    {
        if (_stopScroll)
        {
            return;
        }

        // The frame is recorded before the root check, so inertia is skipped this frame even when
        // there is no root.
        _scrollFrame = Time.frameCount;
        UIRoot root = this.root;
        if (!root)
        {
            return;
        }

        _scrollByUser = true;
        if (Direction == ListDirection.BottomToTop)
        {
            delta = -delta;
        }

        // Scales the wheel delta by the root's active height and ScrollFactor. For example, delta
        // 0.1 with active height 720 and factor 0.25 scrolls -18 pixels; the sign is flipped first
        // for BottomToTop.
        ScrollInternall(-delta * root.activeHeight * ScrollFactor);
    }

    public void OnDrag(Vector2 delta)
    {
        if (_stopScroll)
        {
            return;
        }

        _scrollFrame = Time.frameCount;
        _scrollFix = 0f;
        if (!DragEnabled)
        {
            return;
        }

        _scrollByUser = true;
        // Divides the drag movement by PanelManager.Instance.Scale before scrolling.
        float scrollDelta = delta.y / PanelManager.Instance.Scale;
        if (Direction == ListDirection.BottomToTop)
        {
            scrollDelta = -scrollDelta;
        }

        ScrollInternall(scrollDelta);
    }

    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            // A new press lifts StopScroll. While pressed, inertia and spring-back pause.
            _stopScroll = false;
        }

        _pressed = pressed;
    }

    protected override void OnAnchor()
    {
        // Compares position and size before and after the base anchor update, and asks for a
        // rebuild only if something changed, since MaxScrollPosition depends on height.
        Vector3 pos = cachedTransform.localPosition;
        int width = this.width;
        int height = this.height;
        base.OnAnchor();
        if (pos != cachedTransform.localPosition || width != this.width || height != this.height)
        {
            _needRebuild = true;
        }
    }

    private void ScrollInternall(float delta)
    {
        if (LockScroll)
        {
            return;
        }

        LastDelta = delta;
        // The carried fraction is dropped when the direction reverses. For example, 2.7 moves 2
        // and carries 0.7; a following 1.5 becomes 2.2, moves 2 and carries 0.2.
        if ((Mathf.Sign(delta) != Mathf.Sign(_scrollFix)))
        {
            _scrollFix = 0;
        }

        delta += _scrollFix;
          
        float scrollDelta = Mathf.Floor(delta);
        _scrollFix = delta - scrollDelta;

        _needScroll = true;

        // Dragging further past the start is damped by the current overshoot, and inertia stops.
        // At -50, a step of -10 moves -5; at -100 or beyond, the list no longer moves.
        if (ScrollAbsolutePosition < 0 && scrollDelta < 0)
        {
            LastDelta = 0;
            ScrollAbsolutePosition += (int) ((100f + Mathf.Max(ScrollAbsolutePosition, -100f))/100f*scrollDelta);
            if (!AllowDragOut)
            {
                ScrollAbsolutePosition = Helper.Clamp(ScrollAbsolutePosition, 0, MaxScrollPosition); 
            }

            return;
        }

        // The same damping applies beyond MaxScrollPosition, based on how far past it the list
        // already is.
        if (ScrollAbsolutePosition > MaxScrollPosition && scrollDelta > 0)
        {
            LastDelta = 0;
            ScrollAbsolutePosition += (int) ((100f - Mathf.Min(ScrollAbsolutePosition - MaxScrollPosition, 100f))/100f*scrollDelta);
            if (!AllowDragOut)
            {
                ScrollAbsolutePosition = Helper.Clamp(ScrollAbsolutePosition, 0, MaxScrollPosition); 
            }

            return;
        }

        ScrollAbsolutePosition += (int) scrollDelta;
        if (!AllowDragOut)
        {
            ScrollAbsolutePosition = Helper.Clamp(ScrollAbsolutePosition, 0, MaxScrollPosition); 
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Inertia and spring-back run only in frames without wheel or drag input, and only while
        // the list is not pressed.
        if (_scrollFrame != Time.frameCount)
        {
            if (!_pressed)
            {
                DoAutoScroll();
                DoScrollAdjustment();
            }
        }

        if (_needRebuild)
        {
            RebuildItems();
        }

        // RebuildItems also rebuilds positions when the object is active, so this step only runs
        // if positions are still pending.
        if (_needScroll)
        {
            RebuildScrollPosition();
        }
    }

    private void DoAutoScroll()
    {
        if (!IsScrolling)
        {
            return;
        }

        _scrollByUser = true;
        // Each frame keeps DecelerationAmount of the previous delta. At 0.9, a 10-pixel fling
        // falls below the 0.2 cutoff after about 38 frames.
        LastDelta *= DecelerationAmount;
        ScrollInternall(LastDelta);
    }

    private void DoScrollAdjustment()
    {
        if (AllowAnyScrollPosition)
        {
            return;
        }

        // Pulls an overscrolled list back by a tenth of the overshoot per frame, and snaps it to
        // the edge within 2 pixels. For example, at -50 it moves 5 toward 0.
        if (ScrollAbsolutePosition < 0)
        {
            _scrollByUser = true;
            LastDelta = 0;
            ScrollInternall(-10f * ScrollAbsolutePosition/100f);
            _needScroll = true;
            if (ScrollAbsolutePosition > -2 && ScrollAbsolutePosition < 2)
            {
                ScrollAbsolutePosition = 0;
            }
        }

        // Past the end, the same pull runs toward MaxScrollPosition. Steps toward the edge are not
        // damped, because damping only applies when moving further out.
        if (ScrollAbsolutePosition > MaxScrollPosition)
        {
            _scrollByUser = true;
            LastDelta = 0;
            ScrollInternall(-10f*(ScrollAbsolutePosition - MaxScrollPosition)/100f);
            _needScroll = true;
            if (ScrollAbsolutePosition > MaxScrollPosition - 2 && ScrollAbsolutePosition < MaxScrollPosition + 2)
            {
                ScrollAbsolutePosition = MaxScrollPosition;
            }
        }
    }

    private void FireChanged()
    {
        if (Changed != null)
        {
            Changed();
        }
    }

    private void FireScrollPositionChanged(bool byUser)
    {
        if (ScrollPositionChanged != null)
        {
            ScrollPositionChanged(byUser);
        }
    }

    private void RebuildItems()
    {
        // Returns without clearing _needRebuild, so a queued rebuild stays pending while the
        // object is inactive.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        _needRebuild = false;

        TotalHeight = 0;
        for (int i = 0; i < _childs.Count; i++)
        {
            DynamicControl child = _childs[i];
            // Null entries, or entries whose instance is gone, are removed here. Stepping i back
            // keeps the next entry from being skipped.
            if ((child == null) || (child.Instance == null))
            {
                _childs.RemoveAt(i);
                i--;
                continue;
            }

            if (!child.Visible)
            {
                continue;
            }

            TotalHeight += child.UIWidget.height;
        }

        // Spacing is counted between all remaining entries, hidden ones included. For example,
        // three 100-pixel items with spacing 10 give 320.
        if (_childs.Count > 0)
        {
            TotalHeight += (_childs.Count - 1)*ItemSpacing;
        }

        // For example, height 200 with a total of 320 gives MaxScrollPosition 120.
        if (TotalHeight < height)
        {
            MaxScrollPosition = 0;
        }
        else
        {
            MaxScrollPosition = TotalHeight - height;
        }

        FireChanged();

        _updateChilds = true;
        RebuildScrollPosition();
    }

    private void RebuildScrollPosition()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        _needScroll = false;

        // Each target block clears all three target flags, so at most one applies per call: page
        // first, then item, then relative.
        if (_needScrollToPageIndex)
        {
            _needScrollToPageIndex = false;
            _needScrollRelative = false;
            _needScrollToItem = false;
            // For example, height 200 and page index 3 give 600, not clamped here.
            ScrollAbsolutePosition = height*_currentPageIndex;
        }

        if (_needScrollToItem)
        {
            _needScrollToPageIndex = false;
            _needScrollRelative = false;
            _needScrollToItem = false;
            // For a non-negative index the offset is computed again starting from zero.
            bool reverse = _scrollItemIndex >= 0;
            if (reverse)
            {
                ScrollAbsolutePosition = 0;
                // Adds the height plus spacing of the visible items before index - 1, in display
                // order (reversed for BottomToTop), visiting at most Count - 1 items.
                int targetIndex = _scrollItemIndex - 1;
                int nWidgets = _childs.Count - 1;

                int i = 0;
                int widgetsSummaryPosition = 0;
                DynamicControl childToScroll = null;

                for (i = 0; i < targetIndex && i < nWidgets; i++)
                {
                    childToScroll = Direction == ListDirection.TopToBottom ? _childs[i] : _childs[nWidgets - i];
                    if (!childToScroll.Visible)
                    {
                        continue;
                    }

                    ScrollAbsolutePosition += childToScroll.UIWidget.height;
                    ScrollAbsolutePosition += ItemSpacing;
                }

                // The height of the last item visited is then added if that item is visible.
                if (i < _scrollItemIndex && i < _childs.Count && (childToScroll != null) && childToScroll.Visible)
                {
                    ScrollAbsolutePosition += childToScroll.UIWidget.height;
                }
            }
            else
            {
                // Index -n targets item n in display order. The last item jumps to
                // MaxScrollPosition. Otherwise the list moves only enough to show the item fully.
                // For example, an item spanning 300..400 with a 200-pixel view at 100 moves the
                // position to 200.
                int invertedTargetIndex = -_scrollItemIndex;
                int lastChildIndex = _childs.Count - 1;

                if (invertedTargetIndex == lastChildIndex)
                {
                    ScrollAbsolutePosition = MaxScrollPosition;
                }
                else
                {
                    int widgetsSummaryPosition = 0;
                    for (int i = 0; i < lastChildIndex; i++)
                    {
                        DynamicControl child = Direction == ListDirection.TopToBottom ? _childs[i] : _childs[lastChildIndex - i];
                        if (!child.Visible)
                        {
                            continue;
                        }

                        int widgetTop = widgetsSummaryPosition;
                        int widgetBottom = widgetsSummaryPosition + child.UIWidget.height;
                        int panelTop = ScrollAbsolutePosition;
                        int panelBottom = ScrollAbsolutePosition + height;

                        if (i == invertedTargetIndex)
                        {
                            if (widgetTop < ScrollAbsolutePosition)
                            {
                                ScrollAbsolutePosition = widgetTop;
                            }
                            else if (widgetBottom > panelBottom)
                            {
                                ScrollAbsolutePosition += widgetBottom - panelBottom;
                            }

                            break;
                        }

                        widgetsSummaryPosition += child.UIWidget.height;
                        widgetsSummaryPosition += ItemSpacing;
                    }
                }
            }
        }

        if (_needScrollRelative)
        {
            _needScrollToPageIndex = false;
            _needScrollRelative = false;
            _needScrollToItem = false;
            ScrollAbsolutePosition = (int) (TotalHeight*_scrollRelative);
        }    

        if (TargetPanel != null)
        {
            // The panel's y scroll equals the position, negated for BottomToTop.
            TargetPanel.scrollPosition = new Vector2(0, Direction == ListDirection.TopToBottom ? ScrollAbsolutePosition : -ScrollAbsolutePosition);
        }

        // Children are repositioned only when flagged, by a rebuild or by RequestPositionsRebuild.
        if (_updateChilds)
        {
            _updateChilds = false;
            if (Direction == ListDirection.TopToBottom)
            {
                // Top-to-bottom layout: each visible child's top edge sits at the running offset,
                // with y decreasing downward. For example, 100-pixel items with spacing 10 get
                // tops at 0, -110 and -220, before anchor correction.
                int widgetTopPos = 0;
                bool hasPrevVisibleWidget = false;

                for (int i = 0; i < _childs.Count; i++)
                {
                    DynamicControl child = _childs[i];

                    if (!child.Instance)
                    {
                        continue;
                    }

                    Vector3 currentPosition = child.Instance.transform.localPosition;

                    if (!child.Visible)
                    {
                        ParkHidden(child, currentPosition);
                        continue;
                    }
                    Vector3 localPosition = child.Instance.transform.localPosition;
                    localPosition.x = LeftMargin;
                    localPosition.y = widgetTopPos;
                    UpdateWidgetPosition(child, ref localPosition);

                    if (hasPrevVisibleWidget)
                    {
                        localPosition.y -= ItemSpacing;
                    }

                    if (!NGUIMath.IsEqual(currentPosition, localPosition))
                    {
                        child.Instance.transform.localPosition = localPosition;
                    }

                    widgetTopPos -= child.UIWidget.height;
                    if (hasPrevVisibleWidget)
                    {
                        widgetTopPos -= ItemSpacing;
                    }

                    hasPrevVisibleWidget = true;
                }
            }
            else
            {
                // Bottom-to-top layout: items stack upward starting from the last entry, whose
                // bottom edge sits at -height. For example, height 200, 100-pixel items and
                // spacing 10 give bottoms at -200, -90 and 20.
                int widgetButtomPos = height;
                bool hasPrevVisibleWidget = false;

                for (int i = _childs.Count - 1; i >= 0; i--)
                {
                    DynamicControl child = _childs[i];

                    if (!child.Instance)
                    {
                        continue;
                    }

                    Vector3 currentPosition = child.Instance.transform.localPosition;

                    if (child.Visible)
                    {
                        Vector3 localPosition = child.Instance.transform.localPosition;
                        localPosition.x = LeftMargin;
                        localPosition.y = -widgetButtomPos;
                        UpdateWidgetPosition(child, ref localPosition);

                        if (hasPrevVisibleWidget)
                        {
                            localPosition.y += ItemSpacing;
                        }

                        localPosition.y += child.UIWidget.height;

                        if (!NGUIMath.IsEqual(currentPosition, localPosition))
                        {
                            child.Instance.transform.localPosition = localPosition;
                        }

                        widgetButtomPos -= child.UIWidget.height;
                        if (hasPrevVisibleWidget)
                        {
                            widgetButtomPos -= ItemSpacing;
                        }

                        hasPrevVisibleWidget = true;
                        
                        continue;
                    }

                    ParkHidden(child, currentPosition);
                }
            }
        }

        FireScrollPositionChanged(_scrollByUser);
        _scrollByUser = false;
    }

    private static void ParkHidden(DynamicControl child, Vector3 currentPosition)
    {
        // Hidden children stay in the hierarchy but are moved to x 5000. The transform is written
        // only when it differs.
        Vector3 hiddenPlace = new Vector3(5000f, 0f, 0f);
        if (!NGUIMath.IsEqual(currentPosition, hiddenPlace))
        {
            child.Instance.transform.localPosition = hiddenPlace;
        }
    }

    /// <summary>
    /// Moves the slot's top-left point to where the child expects it. The y drops by the child's
    /// full or half height unless Helper reports a top anchor. The x shifts by full or half width,
    /// depending on how Helper classifies this list's and the child's horizontal anchors.
    /// </summary>
    private void UpdateWidgetPosition(DynamicControl control, ref Vector3 position)
    {
        // vertical align
        if (Helper.IsBottomAnchor(control.UIWidget))
        {
            position.y -= control.UIWidget.height;
        }
        else if (!Helper.IsTopAnchor(control.UIWidget))
        {
            position.y -= Mathf.RoundToInt(control.UIWidget.height*0.5f);
        }

        // horizontal align
        if (Helper.IsLeftAnchor(this))
        {
            if (Helper.IsRightAnchor(control.UIWidget))
            {
                position.x += control.UIWidget.width;
            }
            else if (!Helper.IsLeftAnchor(control.UIWidget))
            {
                position.x += Mathf.RoundToInt(control.UIWidget.width*0.5f);
            }
        }
        else if (!Helper.IsRightAnchor(this)) // center
        {
            if (Helper.IsRightAnchor(control.UIWidget))
            {
                position.x += Mathf.RoundToInt(control.UIWidget.width*0.5f);
            }
            else if (Helper.IsLeftAnchor(control.UIWidget))
            {
                position.x -= Mathf.RoundToInt(control.UIWidget.width*0.5f);
            }
        }
        else if (Helper.IsLeftAnchor(control.UIWidget))
        {
            position.x -= control.UIWidget.width;
        }
        else if (!Helper.IsRightAnchor(control.UIWidget))
        {
            position.x -= Mathf.RoundToInt(control.UIWidget.width*0.5f);
        }
    }
}

/// <summary>
/// Each frame, including in edit mode, sets this widget's width to the largest content width when
/// FitToMaxWidth is set. It sets the height to the largest content height when FitToMaxHeight is
/// set, and otherwise keeps the current size. Missing entries are skipped, and an empty list
/// changes nothing.
/// </summary>
[RequireComponent(typeof (UIWidget))]
[ExecuteInEditMode]
public class MaxSizeFitter : MonoBehaviour
{
	public bool FitToMaxWidth;
	public bool FitToMaxHeight;
	public System.Collections.Generic.List<UIWidget> ContentWidgets;
	private UIWidget _selfWidget;
	
	void Awake ()
	{
		_selfWidget = GetComponent<UIWidget>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (ContentWidgets == null || ContentWidgets.Count < 1)
		{
			return;
		}
		
		// targetHeight carries the width, passed first to SetDimensions, and targetWidth carries
		// the height. Each starts at 0 when fitting, so the widget can also shrink.
		int targetHeight = FitToMaxWidth ? 0 : _selfWidget.width;
		int targetWidth = FitToMaxHeight ? 0 : _selfWidget.height;
		
		for (int i = 0, cnt = ContentWidgets.Count; i < cnt; ++i)
		{
			if (ContentWidgets[i])
			{
				if (FitToMaxWidth)
				{
					targetHeight = Mathf.Max(targetHeight, ContentWidgets[i].width);
				}
				if (FitToMaxHeight)
				{
					targetWidth = Mathf.Max(targetWidth, ContentWidgets[i].height);
				}
			}	
		}
		_selfWidget.SetDimensions(targetHeight, targetWidth);
	}
}
