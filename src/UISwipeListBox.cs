/*
 * Lays out child widgets in a horizontal strip that scrolls by dragging and snaps to an item when
 * released, optionally wrapping around without end. Each item gets a center position measured from
 * the first item's center, and one float scroll position names the point shown at the widget's
 * center. Input methods only change that position and set a rebuild flag. OnUpdate then eases
 * toward the current item, runs Rebuild to place the visible items, and applies any deferred
 * selection. Events report presses, drags, selections and which items are visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISwipeListBox : UIWidget
{
    private readonly List<UIWidget> _childs = new List<UIWidget>();

    private int _needSelect = -1;
    private int _scrollFrame = -1;
    private bool _needRebuild;
    private float _scrollAbsolutePosition;
    private float _scrollRelative;
    private float _scrollFix;
    private bool _pressed;
    private Vector2 _lastDelta;
    private bool _autoScrollEnabled = true;
    private int _selectedItem;
    private int _minScrollPosition;
    private int _maxScrollPosition;
    private bool _enabled = true;

    public ListDirection Direction;
    public float ScrollFactor = 0.25f;
    public float ScrollAutoSpeed = 5;
    public int ItemSpacing;
    public int LeftMargin;
    public bool IsCyclic;
    public VerticalPosition VPosition;

    public event ParameterHandler<int> ItemSelected;
    public event ParameterHandler<bool> Pressed;
    public event Parameter2Handler<float,float> Dragged;
    public event Parameter2Handler<int, bool> ItemVisible;

    public List<UIWidget> Childs
    {
        // Returns a copy, so callers cannot add or remove items without going through AddItem and
        // RemoveItem.
        get { return new List<UIWidget>(_childs); }
    }

    protected override void OnAnchor()
    {
        // Captures the transform and size before anchoring, so layout is redone only when
        // anchoring actually moved or resized the list.
        Vector3 pos = cachedTransform.localPosition;
        int w = width;
        int h = height;

        base.OnAnchor();

        if (pos != cachedTransform.localPosition || w != width || h != height)
        {
            _needRebuild = true;
        }
    }

    public void SetEnabled(bool enabled)
    {
        _enabled = enabled;
    }

    /// <summary>
    /// Per-item widths and center positions, refilled together by Rebuild; each next center adds
    /// half of both widths plus ItemSpacing to the previous one.
    /// </summary>
    private List<int> _widths = new List<int>();
    private List<float> _positions = new List<float>();
    /// <summary>
    /// The first and last item placed in view, and the item whose span holds the scroll position;
    /// in cyclic mode these are virtual indices that can lie outside 0..count-1.
    /// </summary>
    private int _leftItem = -1;
    private int _rightItem = -1;
    private int _currentItem;

    [System.Serializable]
    public enum ListDirection
    {
        LeftToRight
    }

    [System.Serializable]
    public enum VerticalPosition
    {
        Top,
        Center,
        Bottom
    }

    /// <summary>
    /// Sets the position with no limit check or easing; it takes effect at the next Rebuild.
    /// </summary>
    public void ScrollToPosition(float position)
    {
        _scrollAbsolutePosition = position;
        _needRebuild = true;
    }

    public void AddItem(UIWidget item, int beforePosition = -1)
    {
        item.gameObject.transform.parent = transform;
        item.gameObject.transform.localScale = Vector3.one;
        if (beforePosition == -1)
        {
            _childs.Add(item);
        }
        else
        {
            _childs.Insert(beforePosition, item);
        }

        // Positions count from the first item, so an appended item moves none of the others and
        // leaves the scroll position; only an insert at or before the view shifts it.
        if (beforePosition != -1)
        {
            // Walks the items ahead of the insertion point; once their summed width passes the
            // scroll position, the new item lies beyond it and nothing moves. Otherwise the
            // position grows by the new item's width, so the same content stays in view.
            int x = 0;
            bool fix = true;
            for (int i = 0; i < beforePosition && i < _childs.Count; i++)
            {
                x += _childs[i].width;
                if (i > 0)
                {
                    x += ItemSpacing;
                }

                if (x > _scrollAbsolutePosition)
                {
                    fix = false;
                    break;
                }
            }

            if (fix)
            {
                _scrollAbsolutePosition += item.width;
            }
        }

        _needRebuild = true;
    }

    public void RemoveItem(int index)
    {
        // Only detaches the widget and forgets it; the widget object itself is left alive.
        _childs[index].gameObject.transform.parent = null;
        _childs.RemoveAt(index);
    }

    public void Reset()
    {
        while (_childs.Count > 0)
        {
            RemoveItem(0);
        }
    }

    public void OnScroll(float delta)
    {
    }

    public void SelectItem(int i)
    {
        // The choice is stored at once but applied later when a rebuild or another selection is
        // pending, because SelectInternal reads _positions, which stay stale until Rebuild runs.
        if (_selectedItem == i)
        {
            return;
        }
        _selectedItem = i;
        if (_needSelect != -1)
        {
            _needSelect = i;
            return;
        }
        if (_needRebuild)
        {
            _needSelect = i;
        }
        else
        {
            SelectInternal(i);
        }
    }

    private void SelectInternal(int i)
    {
        // Stops snapping until the next press, since the view jumps straight to the selected
        // item's center.
        _autoScrollEnabled = false;
        
        // Reads _selectedItem, which SelectItem set to i before this call.
        _scrollAbsolutePosition = _positions[_selectedItem];
        ScrollToPosition(_scrollAbsolutePosition);

        _needRebuild = true;

        if (ItemSelected != null)
        {
            ItemSelected(i);
        }
    }

    public void OnPress(bool pressed)
    {
        _pressed = pressed;
        // Any press turns snapping back on after a selection turned it off.
        _autoScrollEnabled = true;

        if(Pressed != null)
        {
            Pressed(pressed);
        }
    }

    private void ScrollInternall(float delta)
    {
        if (Mathf.Sign(delta) != Mathf.Sign(_scrollFix))
        {
            _scrollFix = 0;
        }

        // The whole-unit drag is divided by the panel scale; if the move would leave the range,
        // CheckScrollLimits clamps the position instead.
        delta = Mathf.Floor(delta)/PanelManager.Instance.Scale;
        if(!CheckScrollLimits(delta))return;
        _scrollAbsolutePosition += delta;
        _needRebuild = true;
    }

    public void OnDrag(Vector2 delta)
    {
        // Records the frame so OnUpdate skips snapping in a frame that received a drag.
        _scrollFrame = Time.frameCount;
        _scrollFix = 0;
        _lastDelta = delta;

        if (Dragged != null)
        {
            Dragged(delta.x, delta.y);
        }

        // In LeftToRight mode, dragging to the right lowers the scroll position. Dragged still
        // fires while scrolling is disabled.
        if(_enabled)ScrollInternall(Direction == ListDirection.LeftToRight ? -delta.x : delta.x);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Snapping runs only when no drag came this frame, the pointer is up and no selection is
        // waiting.
        if (_scrollFrame != Time.frameCount && !_pressed)
        {
            if(_needSelect == -1)
            {
                DoAutoScroll();
            }
        }

        if (_needRebuild)
        {
            Rebuild();
        }

        // The deferred selection moves the scroll position, so a second Rebuild places the items
        // for it in the same frame.
        if (_needSelect != -1)
        {
            SelectInternal(_needSelect);
            _needSelect = -1;
            Rebuild();
        }
    }

    private void DoAutoScroll()
    {
        if(!_autoScrollEnabled)return;
        float current = Mathf.Round(_scrollAbsolutePosition);

        // The target is the current item's center shifted by whole cycles, so in cyclic mode the
        // view snaps to the nearest copy instead of sweeping back.
        int i = GetRealIndex(_currentItem);
        float target = 0;
        if (_positions.Count > 0)
        {
            target = _positions[i];
            int step1 = GetRealIndexStep(_currentItem);
            int middle = (_widths[_widths.Count - 1] + _widths[0]) / 2;
            // One cycle spans _maxScrollPosition + middle + ItemSpacing: three 100-wide items with
            // spacing 10 give 220 + 100 + 10 = 330.
            target += step1*(_maxScrollPosition + middle + ItemSpacing);
        }

        // Once the target is reached, its real index is selected, which also turns snapping off.
        if (Mathf.Approximately(target, current))
        {
            SelectItem(i);
            return;
        }

        // Each frame covers 1/ScrollAutoSpeed of the remaining distance: 100 away at speed 5 moves
        // 20, then 16, and so on.
        float delta = (int)(target - current)/ScrollAutoSpeed;

        if(!CheckScrollLimits(delta))return;

        _scrollAbsolutePosition += delta;

        _needRebuild = true;
    }

    private bool CheckScrollLimits(float delta)
    {
        // A cyclic list with more than one item has no bounds; Rebuild wraps the position instead.
        if (IsCyclic && _childs.Count > 1)
        {
            return true;
        }

        // Otherwise the position is pinned to 0 or _maxScrollPosition, and returning false tells
        // the caller to drop its delta.
        bool fixMin = _scrollAbsolutePosition + delta > _maxScrollPosition;
        bool fixZero = _scrollAbsolutePosition + delta < 0;
        if (fixZero || fixMin)
        {
            if (fixZero)
            {
                _scrollAbsolutePosition = 0;
            }
            else if (fixMin)
            {
                _scrollAbsolutePosition = _maxScrollPosition;
            }
            _needRebuild = true;
            return false;
        }
        return true;
    }

    private void Rebuild()
    {
        _needRebuild = false;
        _widths.Clear();
        _positions.Clear();

        int max = 0;

        for (int i = 0; i < _childs.Count; i++)
        {
            // Destroyed widgets compare equal to null in Unity and are dropped here, which keeps
            // _childs and _widths the same length.
            if(_childs[i] == null)
            {
                _childs.RemoveAt(i);
                i--;
                continue;
            }
            int w = _childs[i].width;
            max += w;
            _widths.Add(w);
        }

        if(_childs.Count == 0)
        {
            return;
        }

        // The maximum ends at the last item's center: widths 100, 100 and 100 with spacing 10 give
        // 300 + 20 - 100 = 220, matching positions 0, 110 and 220.
        max += (_childs.Count - 1) * ItemSpacing;

        int middle = (_widths[_widths.Count - 1] + _widths[0]) / 2;
        max -= middle;

        _maxScrollPosition = max;

        for (int i = 0; i < _childs.Count; i++)
        {
            int w = _widths[i];
            float pos = 0;
            if (i > 0)
            {
                pos = _positions[i - 1] + _widths[i - 1] / 2f + ItemSpacing + w / 2f;
            }
            _positions.Add(pos);
        }

        for (int i = 0; i < _childs.Count; i++)
        {
            // Every item is first parked far to the side; only those from _leftItem to _rightItem
            // are placed back below.
            Transform t = _childs[i].transform;
            Vector3 p = _childs[i].transform.localPosition;
            p.x = 10000;
            t.localPosition = p;
        }

        if (IsCyclic)
        {
            // Wraps the position into one cycle, so scrolling past either end continues from the
            // other.
            int add = ItemSpacing + middle;
            if (_scrollAbsolutePosition < 0)
            {
                _scrollAbsolutePosition = _scrollAbsolutePosition + _maxScrollPosition + add;
            }
            if (_scrollAbsolutePosition >= _maxScrollPosition + add)
            {
                _scrollAbsolutePosition = _scrollAbsolutePosition - _maxScrollPosition - add;
            }
        }

        _currentItem = int.MinValue;
        _leftItem = int.MinValue;
        _rightItem = int.MinValue;
        // The view edges in scroll units: the widget shows width units centered on the scroll
        // position.
        float    scrollSemiWidth  = _scrollAbsolutePosition - width/ 2f;
        float    scrollWidth      = scrollSemiWidth + width;


        // Cyclic mode scans three cycles of virtual indices, from -count to 2*count-1, so copies
        // before and after the strip can fill the view.
        int count = (IsCyclic ? -_positions.Count : 0);
        for (int i = count, j = _positions.Count * (IsCyclic ? 2 : 1); i < j; i++)
        {
            int realIndex = GetRealIndex(i);
            int step = GetRealIndexStep(i);
            float semiw = _widths[realIndex] / 2f + ItemSpacing / 2f;
            float min = _positions[realIndex] - semiw;
            float maxPos = _positions[realIndex] + semiw;

            min += step * (_maxScrollPosition + middle + ItemSpacing);
            maxPos += step * (_maxScrollPosition + middle + ItemSpacing);

            // The left item is the first whose right edge passes the view's left edge; the right
            // item is the last whose left edge is before the view's right edge.
            if ((_leftItem == int.MinValue) && (maxPos > scrollSemiWidth))
            {
                _leftItem = i;
            }

            if (min < scrollWidth)
            {
                _rightItem = i;
            }

            if (_currentItem == int.MinValue)
            {
                // A position before the first scanned span falls back to item 0; spans lying
                // wholly before the position are skipped.
                if (_scrollAbsolutePosition < min)
                {
                    _currentItem = 0;
                }
                else
                {
                    if (_scrollAbsolutePosition > maxPos)
                    {
                        continue;
                    }
                    _currentItem = i;
                }
            }
        }

        if (_leftItem == int.MinValue)
        {
            _leftItem = 0;
        }
        if (_rightItem == int.MinValue)
        {
            _rightItem = _childs.Count - 1;
        }
        if (_currentItem == int.MinValue)
        {
            _currentItem = _childs.Count - 1;
        }

        // delta is the current item's offset from the view center; added to each item's distance
        // from the current item, it gives pos minus scroll, the item center's x relative to the
        // list center.
        float delta = _positions[GetRealIndex(_currentItem)] - _scrollAbsolutePosition;
        int step1 = GetRealIndexStep(_currentItem);
        delta += step1 * (_maxScrollPosition + middle + ItemSpacing);

        Vector3 cornerOffset = Helper.GetWidgetOffset(this);
        for (int i = _leftItem; i <= _rightItem; i++)
        {
            float pos = _positions[GetRealIndex(i)];
            int step = GetRealIndexStep(i);
            pos += step * (_maxScrollPosition + middle + ItemSpacing);

            float cp = _positions[GetRealIndex(_currentItem)];
            cp += step1 * (_maxScrollPosition + middle + ItemSpacing);
            float itemDelta = pos - cp;
            itemDelta += delta;
            UIWidget widget = _childs[GetRealIndex(i)];
            Vector3 w = Helper.GetWidgetOffset(widget);
            Vector3 position = widget.transform.localPosition;
            position.x = (int)itemDelta;
            position.y = 0;
            // Moves from center-relative x to this widget's and the item's own pivot offsets; Top
            // or Bottom then shifts the item by half the height difference.
            position -= cornerOffset;
            position += w;

            if (VPosition == VerticalPosition.Top)
            {
                position.y += (height - widget.height) / 2f;
            }
            else if (VPosition == VerticalPosition.Bottom)
            {
                position.y -= (height - widget.height) / 2f;
            }
            widget.transform.localPosition = Helper.Round(position);
        }

        for (int i = 0, c = _childs.Count; i < c; i++)
        {
            if (ItemVisible != null)
            {
                // In cyclic mode the bounds are virtual indices, so an item counts as visible when
                // any of its copies in that range does.
                bool visible = false;
                for (int v = _leftItem; v <= _rightItem && !visible; v++)
                {
                    visible = GetRealIndex(v) == i;
                }
                ItemVisible(i, visible);
            }
        }
    }

    /// <summary>
    /// Maps a virtual index into 0..count-1 by whole cycles: with 3 items, -1 gives 2 and 4 gives
    /// 1. GetRealIndexStep counts those cycles, -1 and 1 here.
    /// </summary>
    private int GetRealIndex(int index)
    {
        if (_positions.Count == 0)
        {
            return 0;
        }

        while (index < 0)
        {
            index += _positions.Count;
        }

        for (; index >= _positions.Count; )
        {
            index -= _positions.Count;
        }
        return index;
    }

    private int GetRealIndexStep(int index)
    {
        if (_positions.Count == 0)
        {
            return 0;
        }
        int sign = 0;
        while (index < 0)
        {
            index += _positions.Count;
            sign--;
        }

        while (index >= _positions.Count)
        {
            index -= _positions.Count;
            sign++;
        }
        return sign;
    }
}
