/*
 * Lays out child widgets in a horizontal strip that scrolls by drag, then snaps to whole pages of
 * ItemSize (768) units once dragging stops. Public calls and input handlers (AddItem, RemoveItem,
 * SelectItem, ScrollToItem, OnDrag, OnPress) only change the scroll offset and set flags. The
 * actual repositioning happens in Rebuild, which OnUpdate runs when _needRebuild is set. Before
 * that, OnUpdate runs DoAutoScroll when no drag arrived this frame and nothing is pressed, so
 * snapping and ItemSelected events come from the update loop. Drag and snap steps that would leave
 * the range 0.._maxScrollPosition are dropped; Rebuild recomputes that range from the child count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Список сообщений
/// </summary>
public class MiniChatListBox : UIWidget
{
    [Serializable]
    public enum ListDirection
    {
        /// <summary>
        /// Слева направо
        /// </summary>
        LeftToRight
    }

    /// <summary>
    /// Frame number of the last drag, or -1 before any. OnUpdate compares it with Time.frameCount
    /// so that no snapping happens in a frame that received a drag.
    /// </summary>
    private int _scrollFrame = -1;

    /// <summary>
    /// Дочерние свойства компонента
    /// </summary>
    private readonly List<UIWidget> _childs = new List<UIWidget>();

    /// <summary>
    /// Можно ли перелистывать автоматически
    /// </summary>
    private bool _autoScrollEnabled = true;

    /// <summary>
    /// Перестройка элементов списка
    /// </summary>
    private bool _needRebuild;

    /// <summary>
    /// Позиция скроллинга слева (в пикселях)
    /// </summary>
    private float _scrollAbsolutePosition;

    /// <summary>
    /// Нужно ли перемещать список поа индексу элемента
    /// </summary>
    private bool _needScrollRelative;

    /// <summary>
    /// Индекс элемента, к которому нужно перей
    /// </summary>
    private int _scrollItemIndex;

    /// <summary>
    /// Нужно ли в перемещать список к элементу с индексом
    /// </summary>
    private bool _needScrollToItem;

    private float _scrollFix;

    private bool _pressed;

    /// <summary>
    /// Most recent drag delta. Its x value decides the snap direction in DoAutoScroll after the
    /// drag ends.
    /// </summary>
    private Vector2 _lastDelta;

    private bool _enabled = true;

    /// <summary>
    /// Index of the current page. It starts at 0, so SelectItem(0) returns at once until another
    /// page has been selected.
    /// </summary>
    private int _selectedItem;

    public ListDirection Direction;

    /// <summary>
    /// Отступы между элементами
    /// </summary>
    public int ItemSpacing;

    /// <summary>
    /// Отступ слева
    /// </summary>
    public int LeftMargin;

    /// <summary>
    /// Максимальная позиция скроллинга
    /// </summary>
    private int _maxScrollPosition;

    /// <summary>
    /// Width of one page. Snapping, SelectItem and _maxScrollPosition all assume every page is this
    /// wide, whatever the children's own widths are.
    /// </summary>
    private const float ItemSize = 768f;

    /// <summary>
    /// Serves two roles: the drag-speed threshold that chooses the snap direction, and the divisor
    /// that makes each snap step a fifth of the remaining distance.
    /// </summary>
    private const float ScrollAutoSpeed = 5f;

    public float ScrollFactor = 0.25f;
    
    public event ParameterHandler<int> ItemSelected;

    public event ParameterHandler<bool> Pressed;

    public event Parameter2Handler<float, float> Dragged;

    /// <summary>
    /// Returns a new List built from the internal one, so changes to it do not affect the list box.
    /// Use AddItem and RemoveItem instead.
    /// </summary>
    public List<UIWidget> Childs
    {
        get { return new List<UIWidget>(_childs); }
    }

    // <summary>
    // Закончен ли автоматический скроллинг
    // </summary>
    public bool IsIdle { get; private set; }

    /// <summary>
    /// Anchoring may move or resize the widget. Comparing position and size before and after
    /// base.OnAnchor schedules a Rebuild only when something actually changed.
    /// </summary>
    protected override void OnAnchor()
    {
        var oldPos = cachedTransform.localPosition;
        var oldWidth = width;
        var oldHeight = height;
        base.OnAnchor();
        if (oldPos != cachedTransform.localPosition || oldWidth != width || oldHeight != height)
        {
            _needRebuild = true;
        }
    }

    /// <summary>
    /// Перемещает список в положение
    /// </summary>
    /// <param name="position">Относительное положение</param>
    public void ScrollTo(float position)
    {
        position = Mathf.Clamp01(position);
    }

    public void SetEnabled(bool enabled)
    {
        _enabled = enabled;
    }

    /// <summary>
    /// Sets the offset in units without clamping. The bounds checks apply only to drag steps and
    /// auto-scroll steps.
    /// </summary>
    public void ScrollToPosition(float position)
    {
        _scrollAbsolutePosition = position;
        _needRebuild = true;
    }

    /// <summary>
    /// Перемещает список к элементу с индексом
    /// </summary>
    /// <param name="index">Индекс элемента</param>
    public void ScrollToItem(int index)
    {
        _scrollItemIndex = index;
        _needScrollToItem = true;
        _needRebuild = true;
    }

    /// <summary>
    /// Добавить элемент в список
    /// </summary>
    /// <param name="item"></param>
    /// <param name="beforePosition"></param>
    public void AddItem(UIWidget item, int beforePosition = -1)
    {
        // Reparents the widget under this list and resets its scale to one. Its position is set
        // later by Rebuild.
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

        if (beforePosition == -1)
        {
            if (_scrollAbsolutePosition > 0)
            {
                _scrollAbsolutePosition += item.width;
                if (_childs.Count > 1)
                {
                    _scrollAbsolutePosition += ItemSpacing;
                }
            }
        }
        else
        {
            int position = 0;
            bool needIncrease = true;
            for (int i = 0; i < beforePosition && i < _childs.Count; i++)
            {
                position += _childs[i].width;
                if (i > 0)
                {
                    position += ItemSpacing;
                }

                if (position > _scrollAbsolutePosition)
                {
                    needIncrease = false;
                    break;
                }
            }
            if (needIncrease)
            {
                _scrollAbsolutePosition += item.width;
            }
        }
        _needRebuild = true;
    }

    /// <summary>
    /// Убрать элемент из списка
    /// </summary>
    /// <param name="item"></param>
    public void RemoveItem(UIWidget item)
    {
        _childs.Remove(item);

        this.SelectItem(0);
        _needRebuild = true;
    }

    public void OnScroll(float delta)
    {
    }

    // <summary>
    // Выбор элемента списка
    // </summary>
    // <param name="i"></param>
    public void SelectItem(int i)
    {
        if (_selectedItem == i)
        {
            return;
        }
        
        if (i > _childs.Count - 1)
        {
            i = _childs.Count - 1;
        }
        //Note: если по какой то причине сделан выбор стороны, то отключаем скроллинг до тех пор пока не начнется актиный скроллинг
        _autoScrollEnabled = false;
        // The assignment inside the argument sets the offset directly. ScrollToPosition then
        // stores the same value and flags a rebuild.
        ScrollToPosition(_scrollAbsolutePosition = ItemSize * i);
        _selectedItem = i;
        _needRebuild = true;
        if (this.ItemSelected != null)
        {
            this.ItemSelected(i);
        }
    }

    /// <summary>
    /// Any press or release turns auto-scroll back on, undoing the lock set by SelectItem. While
    /// pressed, OnUpdate skips DoAutoScroll.
    /// </summary>
    private void OnPress(bool pressed)
    {
        this._pressed = pressed;
        _autoScrollEnabled = true;
        
        if (this.Pressed != null)
        {
            this.Pressed(pressed);
        }
    }

    /// <summary>
    /// Floors the delta and divides it by PanelManager.Instance.Scale. With scale 2, a delta of
    /// 13.7 gives 13/2 = 6.5, which Math.Round rounds to even, giving 6. A step whose unrounded
    /// value would cross 0 or _maxScrollPosition is dropped whole rather than clamped.
    /// </summary>
    private void ScrollInternall(float delta)
    {
        if (Mathf.Sign(delta) != Mathf.Sign(_scrollFix))
        {
            _scrollFix = 0;
        }

        float realDelta = Mathf.Floor(delta) / PanelManager.Instance.Scale;

        if (_scrollAbsolutePosition + realDelta > _maxScrollPosition ||
            _scrollAbsolutePosition + realDelta < 0)
        {
            return;
        }
        _scrollAbsolutePosition += (float)Math.Round(realDelta);
        _needRebuild = true;

        IsIdle = false;
    }

    public void OnDrag(Vector2 delta)
    {
        _scrollFrame = Time.frameCount;
        _scrollFix = 0;
        _lastDelta = delta;
        if (this.Dragged != null)
        {
            this.Dragged(delta.x, delta.y);
        }

        if (_enabled) //Note: только при включенном скроллинге выполняем действие
        {
            // Dragged is raised even while scrolling is disabled. For LeftToRight the x delta is
            // negated, so a leftward drag raises the offset and moves the children left.
            this.ScrollInternall(this.Direction == ListDirection.LeftToRight ? -delta.x : delta.x);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

         //Note: в момент перемещения выравнивание отключено
        if (_scrollFrame != Time.frameCount && !_pressed)
        {
            DoAutoScroll();
        }

        if (_needRebuild)
        {
            Rebuild();
        }
    }

    /// <summary>
    /// The snap target comes from the last drag x. Above 5 it floors to the previous page boundary,
    /// below -5 it ceils to the next one, and otherwise it rounds to the nearest. For example, at
    /// offset 1000 with last x -8, the target is ceil(1000/768)*768 = 1536, and each update moves
    /// (int)536/5 = 107.2 units, a fifth of the remaining gap.
    /// </summary>
    private void DoAutoScroll()
    {
        if (!this._autoScrollEnabled)
        {
            return;
        }
        
        double pos = Math.Round(_scrollAbsolutePosition);
        
        float targetPosition = 0;
        float speed = 0;

        if (_lastDelta.x > ScrollAutoSpeed)
        {
            targetPosition = (int)Math.Floor(pos / ItemSize) * (float)ItemSize;
        }
        else if (_lastDelta.x < -ScrollAutoSpeed)
        {
            targetPosition = (int)Math.Ceiling(pos / ItemSize) * (float)ItemSize;
        }
        else
        {
            targetPosition = (int)Math.Round(pos / ItemSize) * (float)ItemSize;
        }

        // Arrival compares truncated values. On arrival the list is marked idle, and if the page
        // changed, SelectItem raises ItemSelected and locks auto-scroll until the next press.
        if ((int)targetPosition == (int)pos)
        {
            IsIdle = true;
            SelectItem((int)Math.Round(pos / ItemSize));
            return;
        }

        speed = (int)(targetPosition - pos) / ScrollAutoSpeed;
        // A step that would leave 0.._maxScrollPosition leaves the list where it is; the same
        // check repeats on the next update.
        if (_scrollAbsolutePosition + speed > _maxScrollPosition ||
            _scrollAbsolutePosition + speed < 0)
        {
            return;
        }

        IsIdle = false;
        _scrollAbsolutePosition += speed;
        _needRebuild = true;
    }

    /// <summary>
    /// Children destroyed elsewhere compare equal to null through Unity's overloaded ==. They are
    /// removed first, and i steps back to revisit the slot that shifted into place.
    /// </summary>
    private void Rebuild()
    {
        _needRebuild = false;

        for (int i = 0; i < _childs.Count; i++)
        {
            if (_childs[i] != null) continue;
            _childs.RemoveAt(i);
            i--;
        }

        if (_needScrollToItem)
        {
            _needScrollRelative = false;
            _needScrollToItem = false;

            // Sums the widths of the items before _scrollItemIndex. Each of the first index-1
            // items adds its spacing, and the final item adds only its width. The result replaces
            // the current position.
            _scrollAbsolutePosition = 0;
            // Example: with index 2, widths of 768 and spacing 10, the loop adds 768+10 for child
            // 0 and the final step adds 768 for child 1, giving 1546.
            var index = _scrollItemIndex - 1;
            var lastIndex = _childs.Count - 1;
            int i = 0;

            for (i = 0; i < index && i < lastIndex; i++)
            {
                _scrollAbsolutePosition += Direction == ListDirection.LeftToRight ? _childs[i].width : _childs[lastIndex - i].width;
                _scrollAbsolutePosition += ItemSpacing;
            }

            if (i < _scrollItemIndex && i < _childs.Count)
            {
                _scrollAbsolutePosition += Direction == ListDirection.LeftToRight ? _childs[i].width : _childs[lastIndex - i].width;
            }
        }

        if (_needScrollRelative)
        {
            _needScrollRelative = false;
            _needScrollToItem = false;
            _scrollAbsolutePosition = 0;
        }
        
        // Assumes every page is ItemSize wide: three children give (3-1)*768 = 1536, and an empty
        // list gives -768.
        _maxScrollPosition = (_childs.Count - 1) * (int)ItemSize;

        // Children are placed starting at -offset. Each child after the first is shifted left by
        // ItemSpacing, and the running position adds ItemSpacing after it. With widths of 768,
        // spacing 10 and offset 0, three children land at x 0, 758 and 1536.
        float position = -_scrollAbsolutePosition;
        bool firstIteration = false;

        foreach (var child in _childs)
        {
            Vector3 v = child.transform.localPosition;
            v.y = LeftMargin;
            v.x = position;
            if (firstIteration)
            {
                v.x -= ItemSpacing;
            }
            child.transform.localPosition = v;
            position += child.width;
            if (firstIteration)
            {
                position += ItemSpacing;
            }

            firstIteration = true;
        }
    }
}
