/*
 * Wraps a UIListBox component that sits on the control's instance, forwarding scroll, drag and
 * layout settings to it and keeping its child list in the same order as the control's own _childs.
 * CreateControls calls FindComponents, which subscribes to the list's scroll event and binds an
 * optional "scrollBar" child ListBoxBar. Each scroll then passes through
 * ScrollPositionChangedHandler, which recomputes item visibility and re-raises
 * ScrollPositionChanged. Children should be added after the ListBox itself has a parent, because
 * AddChild needs the child's widget to attach drag-scroll components. Scroll positions can be
 * saved to and restored from Data under keys built from UniqueName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ListBox : DynamicControl
{
	// основные компоненты списка 
	protected UIListBox _uiList;
	private	  ListBoxBar _scrollBar;

	/// <summary>
	/// Raised by UpdateDisableInvisibleItems for each child not excluded from layout, every time
	/// visibility is recomputed, and not only when that child's state actually changed.
	/// </summary>
	public event Parameter2Handler<DynamicControl, bool> ItemVisibleChanged;
    /// <summary>
    /// Re-raised from the UIListBox scroll event, passing its byUser flag together with this list.
    /// </summary>
    public event Parameter2Handler<bool, ListBox> ScrollPositionChanged;
	
	#region Публичные свойства
	
	public override Transform ContentTransform
	{
		get
		{
			// Falls back to the list's own transform when it has no ContentTransform, and returns
			// null until FindComponents has found a UIListBox.
			return _uiList ? 
				_uiList.ContentTransform ?
					_uiList.ContentTransform : 
					_uiList.transform : 
				null;
		}
	}
	
	// выравнивание списка
	public HorizontalAnchor Anchor
	{
		get
		{
			return _anchor;
		}
		set
		{
			// Assigning the current value returns early, so no pivot update and no rebuild happen.
			if (_anchor == value) return;
			_anchor = value;
			UpdateListAnchors();
		}
	}

	// разрешить ли скроллинг при перетягивании
	public bool AllowScroll
	{
		// Reads the same flag as DragEnabled, and goes straight to _uiList without the null check
		// the scroll methods use.
		get { return _uiList.DragEnabled; }
		set { _uiList.DragEnabled = value; }
	}
	
	// смещение слева элементов списка
	public int LeftMargin
	{
		get { return _uiList.LeftMargin; }
		set
		{
			_uiList.LeftMargin = value;
			// Item positions are rebuilt so that existing items pick up the new margin.
			_uiList.RequestPositionsRebuild(false);
		}
	}

    // текущая смещение полосы скроллинга
    public int ScrollAbsolutePosition
    {
        get { return _uiList.ScrollAbsolutePosition; }
    }

    // максимальная смещение полосы скроллинга (область - размер видимой области)
    public int MaxScrollAbsolutePosition
    {
        get { return _uiList.MaxScrollPosition; }
    }
	
	// определяет относительное положение
	// 0.0f - начало
	// 1.0f - конец
	public float ScrollRelativePosition
	{
		get { return _uiList.ScrollRelativePosition; }
	}
	
	// величина инерции при отпускании скролла
	public float DecelerationAmount
	{
		get { return _uiList.DecelerationAmount; }
		set { _uiList.DecelerationAmount = value; }
	}
	
	// направление списка ( сверху '-', снизу '+')
	public UIListBox.ListDirection ListDirection
	{
		get { return _uiList.Direction; }
		set { _uiList.Direction = value; }
	}
	
	// показывать скроллбар
	public bool ShowScrollBar
	{ 
		// Checked by ListBoxBar.ShowScrollBarThumb before it fades the thumb in.
		get;
		set; 
	}
	
	// скрывать элементы, которые находятся вне видимой области 
	public bool DisableInvisibleItems
	{
		get
		{
			return _disableInvisibleItems;
		}
		set
		{
			// Assigning the current value returns early, so no visibility events are raised.
			if (_disableInvisibleItems == value)
				return;
			
			_disableInvisibleItems = value;
			// Switching this off also runs the update, which then reports every item as visible.
			UpdateDisableInvisibleItems();
		}
	}
	
	// смещение для исчезновения элементов
	public float DisableInvisibleItemsOffset
	{
		get
		{
			return _disableInvisibleItemsOffset;
		}
		set
		{
			// Fraction of the list height by which both bounds are widened. With the default 0.1,
			// a list 500 high keeps items visible up to 50 units beyond each edge.
			_disableInvisibleItemsOffset = value;
			
			if (DisableInvisibleItems)
				UpdateDisableInvisibleItems();
		}
	}

    // разрешен ли выход за границу при скроллинге
    public bool AllowAnyScrollPosition
    {
        get { return _uiList.AllowAnyScrollPosition; }
        set { _uiList.AllowAnyScrollPosition = value; }
    }
	
	// разрешено ли скроллинг списка (если выключить, то scroll-to перестает работать)
	public bool DragEnabled
	{
		get { return _uiList.DragEnabled; }
		set { _uiList.DragEnabled = value; }
	}

	// останавливается на ближайшем элементе
	public bool Sticked
	{
		get
		{
			return _sticked;
		}
		set 
		{
			_sticked = value;
			// The value is stored even before _uiList exists, and FindComponents later pushes it
			// to the list through Sticked = Sticked.
			if (_uiList != null)
				_uiList.Sticked = _sticked;
		}
	}

	// разрешает выход списка за пределы установленного размера
	public bool AllowDragOut
	{
		get
		{
			return _allowDragOut;
		}
		set
		{
			_allowDragOut = value;
			if (_uiList != null)
				_uiList.AllowDragOut = _allowDragOut;
		}
	}	
	
	// смещение скроллбара по x
	public int ScrollBarXOffset
	{
		get 
		{ 
			// Returns the stored value until a ListBoxBar has been bound.
			return _scrollBar ? _scrollBar.ControlOffset : _scrollBarXOffset; 
		}
		set
		{
			_scrollBarXOffset = value;
			if (_scrollBar)
				_scrollBar.ControlOffset = value;
		}
	}

    public UIListBox UIListBox
    {
        get { return _uiList; }
    }
	
	#endregion
	
	public ListBox() : this("ListBox") {}
	
	public ListBox(string prefabName) : base(prefabName)
	{
		// By default the list stretches to fill its parent in both directions.
		IsFlexibleWidth = IsFlexibleHeight = true;
        ShowScrollBar = true;

        // Goes through the setter so the stored offset is 0 before FindComponents copies it to the
        // scroll bar.
        ScrollBarXOffset = 0;
	}

    public override T AddChild<T>(T control, int beforePosition = -1)
    {
        // Returns null and adds nothing when no UIListBox was found.
        if (!_uiList)
            return null;

        var child = base.AddChild<T>(control, beforePosition);

        // A child without a widget means this list has no parent yet. The child is still added to
        // the UIListBox, but it gets no drag-scroll components.
        if (!child.UIWidget)
        {
            CoreBase.LogWarning("Add ListBox to parent, and after add childs to it");
        }
        else
        {
            AttachDragScrollView(child.UIWidget);
        }
        // The same beforePosition is given to both base.AddChild and UIListBox.AddItem, so the two
        // child lists stay in the same order.
        _uiList.AddItem(child, beforePosition);
        return child;
    }

    /// <summary>
    /// Adds a UIDragScrollView to each nested widget, inactive ones included, that has a box
    /// collider and allows it, so that dragging over an item scrolls the list. Widgets that already
    /// have one are skipped, so adding a child again does not stack extra components.
    /// </summary>
    private void AttachDragScrollView(UIWidget widget)
    {
        foreach (var nestedWidget in widget.GetComponentsInChildren<UIWidget>(true))
        {
            if (!nestedWidget.hasBoxCollider)
            {
                continue;
            }
            if (!nestedWidget.mAllowAddDragScrollView)
            {
                continue;
            }
            if (nestedWidget.GetComponent<UIDragScrollView>() != null)
                continue;

            nestedWidget.gameObject.AddComponent<UIDragScrollView>();
        }
    }

	public override void RemoveChild(DynamicControl control)
	{
		// The child is removed from the UIListBox first and then from the base child list.
		_uiList.RemoveItem(control);
		base.RemoveChild(control);
	}
	
	public override void Clean()
	{
        base.Clean();
		
		// Stops the scroll bar's fade coroutine before the reference is dropped.
		if (_scrollBar)
			_scrollBar.Clean();
		
		_scrollBar = null;
		
		ItemVisibleChanged = null;
	}
	
	public override void SortChilds(Comparison<DynamicControl> comparison)
	{
		// The UIListBox list is cleared and refilled from the sorted _childs, then Update lays the
		// items out again.
		_childs.Sort(comparison);
		_uiList._childs.Clear();
		_uiList._childs.AddRange(_childs);
		
		Update();
	}
	
	/// <summary>
	/// With LayoutType.None this pass only sizes children and does not position them. A zero
	/// preferred dimension is replaced by the list's size, so PreferableSize (0, 80) in a 400x600
	/// list becomes SetRect(400, 80).
	/// </summary>
	protected override void UpdateNoneLayout()
	{
		if (!_uiList)
			return;
		
		int width = _uiList.width;
		int height = _uiList.height;
		
		for (int i = 0, count = _childs.Count; i < count; i++)
		{
			DynamicControl child = _childs[i];
			
			if (!child.IsCreated || !child.Visible || child.Fullscreen || !child.WeakVisible)
				continue;
			
			// двойной вызов требуется, чтобы SplittedString и BoardButton
			// могли связать свои размеры между String и Button
			for (int c = 0; c < 2; ++c)
			{
				Point p = child.PreferableSize;
				
				if (p.X == 0)
					p.X = width;
				
				if (p.Y == 0)
					p.Y = height;

                child.SetRect(p.X, p.Y);
			}
		}
	}
	
	// публичные методы	
	public override void SetChildPosition(DynamicControl child, int index)
	{
		// A child not yet in the list is added at index. A known child is moved in both _childs
		// and the UIListBox list, and a move to its current index returns without calling Update.
		int oldIndex = _childs.IndexOf(child);
		
		if (oldIndex == -1)
		{
			AddChild(child, index);
		}
		else
		{
			if (index == oldIndex)
				return;
			
			_childs.Remove(child);
			_childs.Insert(index, child);
		
			_uiList._childs.Remove(child);
			_uiList._childs.Insert(index, child);
		}
		
		Update();
	}
	
	// скроллит список до указанного значения
	public void ScrollToPosition(int position)
	{
		if (!_uiList)
			return;
		
		_uiList.ScrollToPosition(position);
	}
	
	public void ScrollToContentPosition(int position)
	{
		if (!_uiList)
			return;
		
		_uiList.ScrollToContentPosition(position);
	}
	
	// скроллит список до указанного элемента
	public void ScrollToItem(int itemIndex)
	{
		if (!_uiList)
			return;
		
		_uiList.ScrollToItem(itemIndex);
	}
	
	// скроллит список до указанного элемента ( с обратным отступом )
	public void ShowItem(int itemIndex)
	{
		if (!_uiList)
			return;
		
		// Because -0 equals 0, ShowItem(0) makes the same call as ScrollToItem(0).
		_uiList.ScrollToItem(-itemIndex);
	}
	
	// сохраняет в контракте данные о позиции списка
	public void SavePosition(string key = "")
	{
		if (Data == null)
			return;
		
		// The key is "ScrollPosition_" + UniqueName + key, so UniqueName "Shop" with key "A" gives
		// "ScrollPosition_ShopA". Lists that share a UniqueName need different suffixes.
		string dataKey = "ScrollPosition_" + UniqueName + key;
		Data.Set(dataKey, ScrollAbsolutePosition);
	}
	
	// восстанавливает позицию списка из контракта
	public void RestorePosition(string key = "")
	{
		if (Data == null)
			return;
		
		string dataKey = "ScrollPosition_" + UniqueName + key;
		// Does nothing when no position was saved under this key.
		if (Data.Contain(dataKey))
			ScrollToPosition(Data.Get<int>(dataKey));
	}
	
	// очищает данные о позиции списка
	public void ErasePosition(string key = "")
	{
		if (Data == null)
			return;
		
		string dataKey = "ScrollPosition_" + UniqueName + key;
		// Builds the key the same way as SavePosition and RestorePosition.
		Data.Remove(dataKey);
	}
	
	protected override void CreateControls()
	{
		// The None layout sends child sizing through UpdateNoneLayout.
		_layoutType = LayoutType.None;
		FindComponents();
		Anchor = HorizontalAnchor.Center;
        // The Anchor setter returns early if _anchor already equals Center, so this explicit call
        // makes sure the pivot is applied anyway.
        UpdateListAnchors();

		base.CreateControls();
	}
	
	protected override void PostUpdateLayout()
	{
		base.PostUpdateLayout();
		// After the base layout pass, the list is asked to rebuild so item positions follow the
		// new sizes.
		_uiList.RequestRebuild(true);
    }
	
	private void UpdateListAnchors()
	{
		// A null ContentTransform means no UIListBox was found.
		if (!ContentTransform)
			return;
		
		var listBox = _uiList;
		// Maps the horizontal anchor onto a top pivot so the list hangs from its top edge. Any
		// other anchor value leaves the pivot unchanged.
		switch (_anchor)
		{
		case HorizontalAnchor.Left:
			listBox.pivot = UIWidget.Pivot.TopLeft;
			break;
		case HorizontalAnchor.Center:
			listBox.pivot = UIWidget.Pivot.Top;
			break;
		case HorizontalAnchor.Right:
			listBox.pivot = UIWidget.Pivot.TopRight;
			break;
		}
        _uiList.RequestRebuild(false);
	}
	
	protected override void RectChanged()
	{
		base.RectChanged();
		// The list is resized before the scroll bar recalculates its own size and thumb.
		UpdateListRect();
		
		if (_scrollBar)
			_scrollBar.RectChanged();
	}
	
	protected virtual void UpdateListRect()
	{
		if (!_uiList)
			return;
		
		// Virtual so that subclasses can size the inner list differently from the control's
		// widget.
		_uiList.SetSize(UIWidget.width, UIWidget.height);
	}

    private bool _disableInvisibleItems;
    private HorizontalAnchor _anchor;
    private int _scrollBarXOffset;
    /// <summary>
    /// Both flags default to true and are pushed to the UIListBox once FindComponents finds it.
    /// </summary>
    private bool _sticked = true;
    private float _disableInvisibleItemsOffset = 0.1f;
    private bool _allowDragOut = true; 

	private void FindComponents()
	{
		// The UIListBox must be on Instance itself. Without it an error is logged and the rest of
		// the setup, including the scroll bar, is skipped.
		_uiList = Instance.GetComponent<UIListBox>();
		
		if (!_uiList)
		{
			CoreBase.LogError ("Failed to find UIListBox component");
			return;
		}

        // These self-assignments push values set before creation into the UIListBox that was just
        // found.
        Sticked = Sticked;
        AllowDragOut = AllowDragOut;
		
		// отслеживаем событие скроллинга
		_uiList.ScrollPositionChanged += ScrollPositionChangedHandler;
		
		// создаем полосу прокрутки
		var scrollBar = Instance.transform.Find("scrollBar");
		
		if (!scrollBar)
			return;
		
		// The scroll bar is optional: a missing child or component leaves _scrollBar null, and
		// each use of it is guarded.
		_scrollBar = scrollBar.GetComponent<ListBoxBar>();
		
		if (!_scrollBar)
			return;
		
		// Copies the offset that the ScrollBarXOffset setter stored before the bar existed.
		_scrollBar.ControlOffset = _scrollBarXOffset;
		_scrollBar.SetListBox(this);
	}
	
	private void ScrollPositionChangedHandler(bool byUser)
	{
		// Visibility is recomputed on every scroll, whether or not the user caused it.
		if (DisableInvisibleItems)
			UpdateDisableInvisibleItems();

        if (ScrollPositionChanged != null)
            ScrollPositionChanged(byUser, this);
	}
	
	private void UpdateDisableInvisibleItems()
	{
		// Skipped while the panel is being cleaned or before the control has been created.
		if (IsPanelCleaning || !IsCreated)
			return;
		
		// если необходимо, скрываем видимые только наполовину
		int disableBoundOffset = Mathf.RoundToInt(UIWidget.height * DisableInvisibleItemsOffset);

		// Bounds are in the content's local y. For example, with TopToBottom, height 500, offset
		// 0.1 and scroll 200, disableBoundOffset is 50, boundTop is 50-200 = -150 and boundBottom
		// is -500-50-200 = -750.
		int boundTop;
		int boundBottom;
		
		if (ListDirection == UIListBox.ListDirection.TopToBottom)
		{
			boundTop = disableBoundOffset - ScrollAbsolutePosition;
			boundBottom = -UIWidget.height - disableBoundOffset - ScrollAbsolutePosition;
		}
		else
		{
			// In the other direction the scroll position is added rather than subtracted.
			boundTop = disableBoundOffset + ScrollAbsolutePosition;
			boundBottom = -UIWidget.height - disableBoundOffset + ScrollAbsolutePosition;
		}
		
		for (int i = 0; i < _childs.Count; ++i)
		{
			var child = _childs[i];
			
			// Children excluded from layout never receive a visibility event.
			if (child.ExcludeFromLayout)
				continue;

            if (!DisableInvisibleItems)
            {
                // выставить состояние видимости
                FireItemVisibleChanged(child, true);

            }
            else
            {
                Vector3 position = child.UIWidget.transform.localPosition;

                // внутренние компоненты, не появляются
                if (position.x > 4999)
                {
                    FireItemVisibleChanged(child, false);
                }
                else
                {
                    // Adjusts y using the item's anchor. For example, when neither helper matches,
                    // an 80-high item at y = -100 ends with centerY -60 and rowTop -140.
                    float centerY = position.y;

                    int height = child.UIWidget.height;
                    if (Helper.IsBottomAnchor(child.UIWidget))
                        centerY += height;
                    if (!Helper.IsTopAnchor(child.UIWidget))
                        centerY += height / 2;

                    float rowTop = centerY - height;

                    // Counts as visible when the item's span overlaps the bounds. Against bounds
                    // -150 and -750 the item above is visible, because -60 > -750 and -140 < -150.
                    bool isVisible = centerY > boundBottom && rowTop < boundTop;

                    // выставить состояние видимости
                    FireItemVisibleChanged(child, isVisible);
                }
            }
		}
	}
	
	private void FireItemVisibleChanged(DynamicControl control, bool visible)
	{
		// сообщаем о том, что элемент стал активным
		if (ItemVisibleChanged != null)
			ItemVisibleChanged(control, visible);
	}
}
