/*
 * Wraps a UISwipeListBox component found in the prefab instance. It adds child controls as list
 * items and forwards the component's selection and visibility events. IsCyclic, ScrollAutoSpeed
 * and VPosition are cached in fields, so values set before creation are pushed to the component in
 * CreateControls; after that the component's values are read back. Press and drag events decide,
 * once per gesture, what takes the drag: a mostly horizontal first move keeps the list draggable
 * and turns off drag and colliders inside it, a mostly vertical one does the reverse, and release
 * turns everything back on.
 */
using System;
using UnityEngine;

public class SwipeListBox : DynamicControl {

    private bool _isCyclic;
    private float _scrollAutoSpeed;
    private UISwipeListBox.VerticalPosition _vPosition;

    /// <summary>
    /// These are the latest drag deltas, which UpdateEnabled compares to find the gesture
    /// direction.
    /// </summary>
    private float _lastDeltaX;
    private float _lastDeltaY;
    private bool _pressed;
    /// <summary>
    /// This is set on each press change and cleared after the first nonzero drag, so the direction
    /// is chosen once per gesture.
    /// </summary>
    private bool _needToUpdateEnabled;

    public SwipeListBox() : this("TabsListBox") { }

    public SwipeListBox(String prefabName) : base(prefabName) { }

    public event ParameterHandler<int> ItemSelected;

    public event Parameter2Handler<int, bool> ItemVisible;
    
    public UISwipeListBox ListBox { get; private set; }

    public bool IsCyclic {
        get {
            // Unity's bool conversion treats a destroyed component as absent, so the cached field
            // is returned then.
            if (ListBox) {
                _isCyclic = ListBox.IsCyclic;
            }
            return _isCyclic;
        }
        set {
            _isCyclic = value;
            if (ListBox) {
                ListBox.IsCyclic = _isCyclic;
            }
        }
    }

    public float ScrollAutoSpeed {
        get {
            if (ListBox) {
                _scrollAutoSpeed = ListBox.ScrollAutoSpeed;
            }
            return _scrollAutoSpeed;
        }
        set {
            _scrollAutoSpeed = value;
            if (ListBox) {
                ListBox.ScrollAutoSpeed = _scrollAutoSpeed;
            }
        }
    }
    
    public UISwipeListBox.VerticalPosition VPosition {
        get {
            if (ListBox) {
                _vPosition = ListBox.VPosition;
            }
            return _vPosition;
        }
        set {
            _vPosition = value;
            if (ListBox) {
                ListBox.VPosition = _vPosition;
            }
        }
    }

    public override Transform ContentTransform {
        get {
            return ListBox ? ListBox.transform : null;
        }
    }

    public override void Clean() {
        base.Clean();
        ListBox.ItemSelected -= ItemSelectedHandler;
        ListBox.Dragged -= ScrollDragHandler;
        ListBox.Pressed -= PressHandler;
    }

    /// <summary>
    /// With no list box this returns null and adds nothing. A child without a widget gets a warning
    /// but is still passed to AddItem.
    /// </summary>
    public override T AddChild<T>(T control, int beforePosition = -1) {
        if (!ListBox) {
            return null;
        }
        T addChild = base.AddChild(control, beforePosition);
        if (!addChild.UIWidget) {
            CoreBase.LogWarning("Add ListBox to parent, and after add childs to it");
        }
        ListBox.AddItem(addChild.UIWidget, beforePosition);
        return addChild;
    }

    public void SelectItem(Int32 i) {
        if (ListBox == null) {
            return;
        }
        ListBox.SelectItem(i);
    }

    public void ResetList() {
        if (ListBox == null) {
            return;
        }
        // The component is reset before the child controls are removed.
        ListBox.Reset();
        CleanChilds();
    }

    /// <summary>
    /// There is no null check here, so this needs CreateControls to have found the component.
    /// </summary>
    public void SetEnabled(Boolean enabled) {
        ListBox.SetEnabled(enabled);
    }

    protected override void CreateControls() {
        // The control stretches in both directions and uses no layout of its own.
        IsFlexibleWidth = IsFlexibleHeight = true;
        _layoutType = LayoutType.None;
        ListBox = Instance.GetComponentInChildren<UISwipeListBox>();
        if (!ListBox) {
            CoreBase.LogError("Failed to find UISwipeListBox component");
        }
        // These push values cached before creation into the component, since each setter forwards
        // once ListBox is set.
        IsCyclic = _isCyclic;
        ScrollAutoSpeed = _scrollAutoSpeed;
        VPosition = _vPosition;
        ListBox.ItemSelected += ItemSelectedHandler;
        ListBox.Dragged += ScrollDragHandler;
        ListBox.Pressed += PressHandler;
        ListBox.ItemVisible += ItemVisibleHandler;
        base.CreateControls();
    }

    protected override void PostUpdateLayout() {
        base.PostUpdateLayout();
        this.ListBox.OnScroll(0f);
    }

    private void ItemSelectedHandler(Int32 id) {
        if (ItemSelected != null) {
            ItemSelected(id);
        }
    }

    private void PressHandler(Boolean pressed) {
        _pressed = pressed;
        // Each press change arms a new direction check; a release also turns everything back on at
        // once.
        _needToUpdateEnabled = true;
        if (!_pressed) {
            UpdateEnabled();
        }
    }

    private void ScrollDragHandler(Single deltaX, Single deltaY) {
        _lastDeltaX = deltaX;
        _lastDeltaY = deltaY;

        // Drags with zero movement are ignored, so the first real movement picks the direction.
        if (_needToUpdateEnabled && (_lastDeltaX != 0 || _lastDeltaY != 0)) {
            UpdateEnabled();
            _needToUpdateEnabled = false;
        }
    }

    private void ItemVisibleHandler(Int32 item, Boolean visible) {
        if (ItemVisible != null) {
            ItemVisible(item, visible);
        }
    }

    private void UpdateEnabled() {
        if (_pressed) {
            // For example, deltas (5, 2) are horizontal, so the list is enabled and inner drag is
            // off. Deltas (1, 4) or a tie like (3, 3) count as vertical, so the list is disabled
            // and inner drag is on.
            if (Math.Abs(_lastDeltaX) > Math.Abs(_lastDeltaY)) {
                SetEnabled(true);
                SetEndabledChatsBoxColliders(false);
            }
            else {
                SetEnabled(false);
                SetEndabledChatsBoxColliders(true);
            }
        }
        else {
            SetEnabled(true);
            SetEndabledChatsBoxColliders(true);
        }
    }

    private void SetEndabledChatsBoxColliders(Boolean enabled) {
        // GetComponentsInChildren includes the content object itself, so its own collider is
        // skipped below. Only active objects are found, since includeInactive is not passed.
        UIForwardEvents[] elements = ContentTransform.GetComponentsInChildren<UIForwardEvents>();
        UIListBox[] eventElements = ContentTransform.GetComponentsInChildren<UIListBox>();
        Collider[] colliders = ContentTransform.GetComponentsInChildren<Collider>();
        Collider componentcollider = ContentTransform.GetComponent<Collider>();
        foreach (var element in elements) {
            element.onDrag = enabled;
        }
        foreach (var element in eventElements) {
            element.DragEnabled = enabled;
        }
        foreach (var element in colliders) {
            if (element == componentcollider) continue;
            element.enabled = enabled;
        }
    }
}
