/*
 * Pins a control between two nested lists. An outer ListBox holds an optional top control at index
 * 0, an optional pinned control placed relative to the inner list, and the inner list itself. The
 * inner list's height is held at this control's height minus the pinned height. Drags land on a
 * single collider on the content and are routed to the outer list until it reaches its end, then
 * to the inner list. FrameUpdate hands scroll momentum between the two lists at that boundary.
 */
using System;
using UnityEngine;

public class PinListBox : DynamicControl
{
    private ListBox _outterList;
    private ListBox _innerList;

    private DynamicControl _topControl;
    private DynamicControl _pinnedControl;

    public PinListBox()
        : base(null)
	{
        IsFlexibleWidth = IsFlexibleHeight = true;
    }

    public T AddTopControl<T>(T control) where T : DynamicControl
    {
        // The wrapper is created once at index 0 of the outer list, and later controls go into the
        // same wrapper. This needs CreateControls to have run first.
        if (_topControl == null)
        {
            _topControl = new DynamicControl(null);
            _topControl.IsFlexibleWidth = true;
            _outterList.AddChild(_topControl, 0);
            _topControl.Instance.name = "TopControl";
        }
        _topControl.AddChild(control);
        _topControl.UIWidget.height = 0;

        Update();

        return control;
    }

    public T AddPinnedControl<T>(T control) where T : DynamicControl
	{
		if (_pinnedControl == null)
		{
			_pinnedControl = new DynamicControl(null);
			_pinnedControl.IsFlexibleWidth = true;
			// The wrapper's rect changes resize the inner list through UpdateSize.
			_outterList.AddChild(_pinnedControl, _innerList);
            _pinnedControl.Instance.name = "PinnedControl";
			_pinnedControl.RectChangedEvent += PinnedControlRectChangedHandler;
		}
        _pinnedControl.AddChild(control);
        _pinnedControl.UIWidget.height = 0;

        Update();

        return control;
	}

    public T AddListControl<T>(T control) where T : DynamicControl
    {
        // Relies on CreateControls having created the inner list.
        _innerList.AddChild(control);
        return control;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _outterList = this.AddChild<ListBox>();
        _outterList.AllowDragOut = false;

        _innerList = _outterList.AddChild<ListBox>();
        _innerList.IsFlexibleHeight = false;
        _innerList.AllowDragOut = false;
        
        if (_innerList.PreferableSizeController == null)
        {
            _innerList.PreferableSizeController = _innerList.Instance.AddComponent<PreferableSizeController>();
            _innerList.PreferableSizeController.Width.Type = PreferableSizeController.SizeType.Flexible;
        }
        // A Const height lets UpdateSize fix the inner list to the space left over.
        _innerList.PreferableSizeController.Height.Type = PreferableSizeController.SizeType.Const;
        
        // The child lists' colliders are removed and one collider is put on this control's
        // content, so every drag reaches OnDragHandler.
        GameObject.Destroy(_outterList.Instance.GetComponent<BoxCollider>());
        GameObject.Destroy(_innerList.Instance.GetComponent<BoxCollider>());
        
        ContentTransform.gameObject.AddComponent<BoxCollider>();
        ContentTransformWidget.autoResizeBoxCollider = true;
        ContentTransformWidget.ResizeCollider();
        
        var listener = UIEventListener.Get(ContentTransform.gameObject);
        listener.onDrag += OnDragHandler;
    }

	protected override void RectChanged()
	{
        base.RectChanged();

        UpdateSize();
	}

    protected override void UpdateControls()
    {
        base.UpdateControls();

        UpdateSize();
    }

    private void PinnedControlRectChangedHandler()
    {
        UpdateSize();
    }

    private void UpdateSize()
    {
        if (_innerList == null || _innerList.PreferableSizeController == null)
        {
            return;
        }
        

        // For example, total 800 and pinned 120 give the inner list 680. If pinned is at least
        // total, a message is logged and the previous height is kept.
        int total = UIWidget.height;
        int pinned = _pinnedControl != null ? _pinnedControl.UIWidget.height : 0;

        if (pinned >= total)
        {
            CoreBase.Log("Invalid pinned control size: total={0}, pinned={1}", total, pinned);
            return;
        }

        _innerList.PreferableSizeController.Height.Const = (total - pinned);
    }
    
    private void OnDragHandler(GameObject go, Vector2 drag)
    {
        if (_outterList == null || _innerList == null)
        {
            return;
        }

        // outer-list still scrollable - scroll it instead of inner list
        if (_outterList.ScrollAbsolutePosition < _outterList.MaxScrollAbsolutePosition)
        {
            _outterList.UIListBox.OnDrag(drag);
            return;
        }
        
        // inner-list scrollable or touch-input goes down - scroll inner-list 
        if (_innerList.ScrollAbsolutePosition > 0 || drag.y > 0)
        {
            _innerList.UIListBox.OnDrag(drag);
            return;
        }

        // default scroll outter list
        _outterList.UIListBox.OnDrag(drag);
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        if (_outterList == null || _innerList == null)
        {
            return;
        }

        // When the outer list reaches its maximum while moving with positive delta, that delta
        // passes to the inner list so the fling continues there. The inner list hands a negative
        // delta back at position 0. At most one transfer happens per frame.
        if (_outterList.UIListBox.IsScrolling)
        {
            if (_outterList.UIListBox.ScrollAbsolutePosition == _outterList.UIListBox.MaxScrollPosition
                && _outterList.UIListBox.LastDelta > 0)
            {
                // transfer momentum
                _innerList.UIListBox.LastDelta = _outterList.UIListBox.LastDelta;
                _outterList.UIListBox.LastDelta = 0;
            }
            return;
        }
        
        if (_innerList.UIListBox.IsScrolling)
        {
            if (_innerList.UIListBox.ScrollAbsolutePosition == 0
                && _innerList.UIListBox.LastDelta < 0)
            {
                // transfer momentum
                _outterList.UIListBox.LastDelta = _innerList.UIListBox.LastDelta;
                _innerList.UIListBox.LastDelta = 0;
            }
            return;
        }
    }
}
