/*
 * Maintains a tree of UI controls, each backed by an NGUI prefab instance, and lays out, layers
 * and tears down that tree. A control only loads and instantiates its prefab once it is attached
 * to a parent that already has a content transform; CreateControls then runs a single time, and
 * any children added earlier are attached in the same pass. Update walks the subtree in two
 * phases: UpdateControls and depth assignment first, then UpdateInternal, which refreshes anchors,
 * runs the None, Horizontal or Vertical layout and calls PostUpdateLayout. IsUpdating guards each
 * control against re-entry. Changes to Visible or Fullscreen ask the parent to update, and Clean
 * tears the subtree down child by child before destroying the instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Derives from EZData.Context so that InstantiateResource can bind the control as the data context
/// of an NguiItemDataContext on its instance when RequireContextBinding is set.
/// </summary>
public class DynamicControl : EZData.Context
{
    public const string DefaultResourcePath     = "GUI/Dynamics";
    public const string DefaultPrefabPath       = "Controls";

    protected static Game Game { get { return CoreBase.Game; } }

    /// <summary>
    /// Lazily filled component caches. Unity's overloaded bool test also treats a destroyed
    /// component as missing, so each cache is looked up again once the old object is gone.
    /// </summary>
    private UIWidget _instanceWidget;
    private UIPanel _instancePanel;
    private UIWidget _contentTransformWidget;
    private UIPanel _contentTransformPanel;
    private UIPanel _parentUIPanel;
    /// <summary>
    /// Extra offset added to every native panel and widget depth and to the child root depths this
    /// control assigns.
    /// </summary>
    protected int _depth;
    private bool _fullscreen;
    private readonly DynamicImageLoader _imageLoader;
    /// <summary>
    /// Taken from the prefab in InstantiateResource and cleared in Clean. While it is set, it alone
    /// decides PreferableSize.
    /// </summary>
    protected PreferableSizeController _preferableSizeController;

    /// <summary>
    /// Snapshot of every UIWidget in the prefab, including inactive ones and the root. The recorded
    /// Depth is the authored depth, reused as an offset whenever depths are recomputed.
    /// IgnoreBounds is the authored ignore flag, restored when the control becomes visible.
    /// </summary>
    protected readonly List<UIWParameter>       _nativeWidgets       = new List<UIWParameter>();
    private readonly List<UIPParameter>         _nativePanels        = new List<UIPParameter>();
    /// <summary>
    /// Filled on the first UpdateAnchors call and emptied in Clean, so it is rebuilt after
    /// recreation.
    /// </summary>
    private readonly List<UIRect>               _anchorHelperList    = new List<UIRect>();

    /// <summary>
    /// Offset that places child root widgets above this control's root widget depth; see
    /// UpdateChildsDepth.
    /// </summary>
    protected int _childrenDepth                                     = 10;
    protected bool _visible                                          = true;
    protected LayoutType _layoutType                                 = LayoutType.Vertical;
    /// <summary>
    /// List order is layout order and child depth order.
    /// </summary>
    protected readonly List<DynamicControl> _childs                  = new List<DynamicControl>();
    
    /// <summary>
    /// Children attach under this transform and layouts measure it. Overrides may point it at a
    /// nested object inside the instance.
    /// </summary>
    public virtual Transform ContentTransform   { get { return Instance ? Instance.transform : null; } }

    public UIWidget UIWidget
    {
        get
        {
            if (!_instanceWidget && Instance)
            {
                _instanceWidget = Instance.GetComponent<UIWidget>();
            }

            return _instanceWidget;
        }
    }

    public UIPanel UIPanel
    {
        get
        {
            if (!_instancePanel && Instance)
            {
                _instancePanel = Instance.GetComponent<UIPanel>();
            }

            return _instancePanel;
        }
    }

    public UIWidget ContentTransformWidget
    {
        get
        {
            if (!_contentTransformWidget && ContentTransform)
            {
                _contentTransformWidget = ContentTransform.GetComponent<UIWidget>();
            }

            return _contentTransformWidget;
        }
    }

    protected UIPanel ContentTransformPanel
    {
        get
        {
            if (!_contentTransformPanel && ContentTransform)
            {
                _contentTransformPanel = ContentTransform.GetComponent<UIPanel>();
            }

            return _contentTransformPanel;
        }
    }

    public bool IsUpdating { get; protected set; }

    /// <summary>
    /// Combined by ResourcePath; with the defaults and no prefab name this gives
    /// "GUI/Dynamics/Controls/EmptyControl".
    /// </summary>
    protected virtual string PrefabPath         { get { return DefaultPrefabPath; } }
    public string PrefabName                    { get; protected set; }
    protected string ResourcePath               { get { return string.Format("{0}/{1}/{2}", DefaultResourcePath, PrefabPath, PrefabName); } }

    public DynamicControl Parent                { get; private set; }

    public GameObject Instance                  { get; private set; }

    /// <summary>
    /// Returns this control if it is a DynamicPanel, otherwise the nearest DynamicPanel ancestor,
    /// or null when the chain ends without one.
    /// </summary>
    public DynamicPanel ParentPanel
    {
        get
        {
            var panel = this as DynamicPanel;
            if (panel != null) return panel;
            return Parent != null ? Parent.ParentPanel : null;
        }
    }

    public string PanelCaption
    {
        get
        {
            var layoutPanel = ParentPanel as CaptionPanel;
            return layoutPanel != null ? layoutPanel.Caption : null;
        }

        set
        {
            var layoutPanel = ParentPanel as CaptionPanel;
            if (layoutPanel == null) return;
            layoutPanel.Caption = value;
        }
    }

    /// <summary>
    /// Also true when there is no panel at all, so a detached control is treated as cleaning:
    /// UpdateDepth skips it and Clean does not update such a parent.
    /// </summary>
    public bool IsPanelCleaning { get { return ParentPanel == null || ParentPanel.IsCleaning; } }

    public int ChildCount                       { get { return _childs.Count; } }

    /// <summary>
    /// Always null for a DynamicPanel. For other controls it holds the nearest UIPanel found by
    /// GetComponentInParent from the instance, and it is used as the base for UpdatePanelDepth.
    /// </summary>
    public UIPanel ParentUIPanel
    {
        get
        {
            if (this is DynamicPanel) return null;
            if (!_parentUIPanel && Instance)
            {
                _parentUIPanel = Instance.GetComponentInParent<UIPanel>();
            }

            return _parentUIPanel;
        }
    }

    /// <summary>
    /// Inherited up the parent chain; at the root of the chain it is null unless an override
    /// supplies it.
    /// </summary>
    public virtual PanelData Data               { get { return Parent != null ? Parent.Data : null; } }

    public T GetData<T>(string data)
    {
        // Returns default(T) when no PanelData is reachable.
        return Data == null ? default(T) : Data.Get<T>(data);
    }

    /// <summary>
    /// Effective visibility: false when this control or any ancestor has been hidden through
    /// SetWeakVisible, even if Visible itself is true.
    /// </summary>
    public bool WeakVisible { get; private set; }

    public event ParameterHandler<DynamicControl> OnVisibleChanged;

    /// <summary>
    /// Setting the same value does nothing. A change pushes the new weak visibility down the
    /// subtree, raises OnVisibleChanged, and updates the parent, because layouts skip hidden
    /// children.
    /// </summary>
    public virtual bool Visible
    {
        get { return _visible; }

        set
        {
            if (_visible == value) return;

            _visible = value;
            SetWeakVisible(_visible);
            VisibleChanged();

            if (Parent != null)
            {
                Parent.Update();
            }
        }
    }

    public virtual int VisibleChildsCount
    {
        get
        {
            var result = 0;
            for (int i = 0, cnt = _childs.Count; i < cnt; i++)
            {
                if (_childs[i].Visible) result++;
            }

            return result;
        }
    }

    /// <summary>
    /// Hidden widgets get mIgnoreRect set so they stop counting toward NGUI bounds, and therefore
    /// toward PreferableSize. When shown again, each widget gets its authored IgnoreBounds back.
    /// </summary>
    public virtual void SetWeakVisible(bool visible)
    {
        WeakVisible = visible;

        for(int i = 0; i < _nativeWidgets.Count; i++)
        {
            var parameter = _nativeWidgets[i];
            parameter.Widget.mIgnoreRect = !visible || parameter.IgnoreBounds;
        }

        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            var child = _childs[i];
            // A child that is hidden itself stays weakly hidden when its parent is shown. Example:
            // parent true, child.Visible false gives child false.
            child.SetWeakVisible(visible && child.Visible);
        }
    }

    public bool IsCreated { get; protected set; }

    public bool AlwaysRecreate { get; set; }

    public event EmptyHandler Cleaned;

    /// <summary>
    /// Dotted chain of instance names from the root control down, for example "A.B". Returns null
    /// before instantiation.
    /// </summary>
    public string UniqueName
    {
        get
        {
            if (Instance == null) return null;
            return Parent != null ? Parent.UniqueName + "." + Instance.name : Instance.name;
        }
    }

    public int ChildsTopPadding { get; set; }

    /// <summary>
    /// Fullscreen children are left out of size sums, are placed over a 768-wide area by the
    /// horizontal and vertical layouts, and get their root widget depth raised by 200.
    /// </summary>
    public bool Fullscreen
    {
        get { return _fullscreen; }

        set
        {
            if (_fullscreen == value)  return;
            _fullscreen = value;

            FullscreenChanged();

            if (Parent != null)
            {
                Parent.Update();
            }
        }
    }

    public bool IsUpdateLocked
    {
        get
        {
            var panel = ParentPanel;
            return panel != null && panel.IsUpdateLocked;
        }
    }

    public bool IsFlexibleWidth { get; set; }

    public bool IsFlexibleHeight { get; set; }

    public PreferableSizeController PreferableSizeController
    {
        get { return _preferableSizeController; }
        set { _preferableSizeController = value; }
    }

    /// <summary>
    /// Zero on an axis means "no preference; fill from the layout". The checks run in order: no
    /// instance gives (0,0); a size controller decides on its own; fully flexible gives (0,0); an
    /// inactive instance uses the root widget's width and height; otherwise the size is the rounded
    /// bounds of all widgets under the instance, relative to its transform. Flexible axes are
    /// zeroed.
    /// </summary>
    public virtual Point PreferableSize
    {
        get
        {
            if (!Instance)
            {
                return new Point();
            }
            else if (this._preferableSizeController != null)
            {
                return this._preferableSizeController.GetSize(this);
            }
            else if (IsFlexibleWidth && IsFlexibleHeight)
            {
                return new Point();
            }
            else if (!Instance.activeInHierarchy && this.UIWidget)
            {
                return new Point(IsFlexibleWidth ? 0 : this.UIWidget.width, IsFlexibleHeight ? 0 : this.UIWidget.height);
            }
            else
            {
                var bounds = NGUIMath.CalculateRelativeWidgetBounds(Instance.transform);
                return new Point(Mathf.RoundToInt(IsFlexibleWidth ? 0 : bounds.size.x), Mathf.RoundToInt(IsFlexibleHeight ? 0 : bounds.size.y));
            }
        }
    }

    /// <summary>
    /// Linear search of the parent's child list; -1 when there is no parent or this control is not
    /// found.
    /// </summary>
    public int IndexInParent
    {
        get
        {
            if (Parent == null) return -1;

            for (var i = 0; i < Parent.ChildCount; ++i)
            {
                var child = Parent.GetChild(i);
                if (child != this) continue;

                return i;
            }

            return -1;
        }
    }

    /// <summary>
    /// GetChild returns null for out-of-range indexes, so the first child gets null here (index 0 -
    /// 1 = -1).
    /// </summary>
    public DynamicControl PrevSibling
    {
        get
        {
            return Parent.GetChild(IndexInParent - 1);
        }
    }

    /// <summary>
    /// Null when unparented or when this is the last child, because GetChild range-checks index +
    /// 1.
    /// </summary>
    public DynamicControl NextSibling
    {
        get
        {
            var index = IndexInParent;
            return index != -1 ? Parent.GetChild(index + 1) : null;
        }
    }

    /// <summary>
    /// Horizontal and vertical layouts skip such children, and PostUpdateLayout hands them to their
    /// own CustomUpdateLayout instead. UpdateNoneLayout does not check this flag.
    /// </summary>
    public bool ExcludeFromLayout { get; protected set; }

    public bool RequireContextBinding { get; protected set; }

    /// <summary>
    /// Nothing is loaded here. The prefab is instantiated later, in SetParent, once a parent with a
    /// content transform exists.
    /// </summary>
    public DynamicControl(string prefabName = null)
    {
        WeakVisible = true;
        RequireContextBinding = true;
        PrefabName = !string.IsNullOrEmpty(prefabName) ? prefabName : "EmptyControl";
        _imageLoader = new DynamicImageLoader(() => UniqueName);

        // Reflection finds the most derived declaration of the protected FrameUpdate. The control
        // subscribes to the per-frame event only if a subclass overrides it, so controls with the
        // empty base hook cost nothing each frame. Clean unsubscribes.
        if (GetType().GetMethod("FrameUpdate", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy).DeclaringType != typeof(DynamicControl))
        {
            PanelManager.Instance.FrameUpdate += FrameUpdate;
        }

        if (GetType().GetMethod("FrameLateUpdate", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy).DeclaringType != typeof(DynamicControl))
        {
            PanelManager.Instance.FrameLateUpdate += FrameLateUpdate;
        }
    }

    public event EmptyHandler RectChangedEvent;

    /// <summary>
    /// Teardown order matters. Cleaned handlers run once and are then dropped. Children are cleaned
    /// from the last index down, detached from the parent (the parent is updated unless its panel
    /// is cleaning), widgets are dropped from bounds, and the instance is destroyed.
    /// </summary>
    public virtual void Clean()
    {
        if (Cleaned != null) Cleaned();
        Cleaned = null;

        IsCreated = false;

        PanelManager.Instance.FrameUpdate       -= FrameUpdate;
        PanelManager.Instance.FrameLateUpdate   -= FrameLateUpdate;

        for (var i = _childs.Count - 1; i >= 0; i--)
        {
            _childs[i].Clean();

            // Each child's Clean normally removes it from this list through parent.RemoveChild. If
            // the entry is still present at index i, it is logged and removed here so the loop
            // cannot see it twice.
            if (_childs.Count <= i) continue;

            CoreBase.LogError("{0} by index {1} not removed from Parent {2} on clean", _childs[i].GetType(), i, GetType());
            _childs.RemoveAt(i);
        }

        _anchorHelperList.Clear();

        var parent = Parent;
        if (parent != null)
        {
            parent.RemoveChild(this);

            if (!parent.IsPanelCleaning)
            {
                parent.Update();
            }
        }

        // Object.Destroy is deferred, so widgets are first excluded from bounds to keep them out
        // of any measurement done before the object actually disappears.
        for(int i = 0; i < _nativeWidgets.Count; i++)
        {
            _nativeWidgets[i].Widget.mIgnoreRect = true;
        }

        _nativeWidgets.Clear();
        _nativePanels.Clear();

        _preferableSizeController = null;

        if (Instance)
        {
            UnityEngine.Object.Destroy(Instance);
        }

        Instance = null;

        CleanTextures();
    }

    /// <summary>
    /// A negative w or h leaves that dimension unchanged. When update is true, the control then
    /// lays out its own contents through UpdateInternal, which bypasses the visibility and lock
    /// checks in Update.
    /// </summary>
    public virtual void SetPositionAndRect(int x, int y, int w, int h, bool update = true)
    {
        var widget = this.UIWidget;
        if (!widget) return;

        if (w >= 0) widget.width = w;
        if (h >= 0) widget.height = h;

        widget.transform.localPosition = Helper.GetWidgetPosition(x, y, widget);
        RectChanged();

        if (update)
        {
            UpdateInternal();
        }
    }

    /// <summary>
    /// A negative w or h keeps the current size. The contents are laid out again only while the
    /// control is Visible.
    /// </summary>
    public void SetRect(int w, int h)
    {
        var widget = this.UIWidget;
        if (!widget) return;

        if (w < 0) w = widget.width;
        if (h < 0) h = widget.height;

        widget.width = w;
        widget.height = h;
        RectChanged();

        if (Visible)
        {
            UpdateInternal();
        }
    }
    
    public T AddChild<T>() where T : DynamicControl, new()
    {
        var control = new T();
        AddChild(control);
        return control;
    }

    /// <summary>
    /// The control is detached first, so if it was already a child here, the IndexOf lookup sees
    /// the list without it. A beforeControl that is not a child gives -1, which appends.
    /// </summary>
    public T AddChild<T>(T control, DynamicControl beforeControl) where T : DynamicControl
    {
        if (control != null && control.Parent != null)
        {
            control.Parent.RemoveChild(control);
        }

        AddChild(control, beforeControl == null ? -1 : _childs.IndexOf(beforeControl));
        return control;
    }

    /// <summary>
    /// A negative beforePosition appends. SetParent then creates and attaches the instance if this
    /// control already has a content transform.
    /// </summary>
    public virtual T AddChild<T>(T control, int beforePosition = -1) where T : DynamicControl
    {
        if (control == null) return null;

        if (control.Parent != null)
        {
            control.Parent.RemoveChild(control);
        }

        if (beforePosition < 0)
        {
            _childs.Add(control);
        }
        else
        {
            _childs.Insert(beforePosition, control);
        }

        control.SetParent(this);
        return control;
    }

    /// <summary>
    /// An out-of-range index resolves to null and does nothing.
    /// </summary>
    public void RemoveChild(int index)
    {
        RemoveChild(GetChild(index));
    }

    /// <summary>
    /// Detaching moves the instance under the pool root through SetParent(null). It does not
    /// destroy the instance or clean the control.
    /// </summary>
    public virtual void RemoveChild(DynamicControl control)
    {
        if (control == null) return;

        if (_childs.Remove(control))
        {
            control.SetParent(null);
        }
        else
        {
            CoreBase.LogError("Can't remove child: {0}.Parent != {1}", control.GetType(), GetType());
        }
    }

    public DynamicControl GetChild(int index)
    {
        if (index < 0 || index >= _childs.Count) return null;
        return _childs[index];
    }

    public int GetChildsCount<T>() where T : DynamicControl
    {
        return GetChilds<T>().Count;
    }

    public List<T> GetChilds<T>() where T : DynamicControl
    {
        return GetChilds<T>(false);
    }

    /// <summary>
    /// With recursive set, each child's own matches are added before the child itself. Example:
    /// child A holding B of the same type gives [B, A].
    /// </summary>
    public List<T> GetChilds<T>(bool recursive) where T : DynamicControl
    {
        var result = new List<T>();
        for (var i = 0; i < _childs.Count; i++)
        {
            var child = _childs[i];
            if (recursive)
            {
                var childResult = child.GetChilds<T>(true);
                if (childResult.Count > 0)
                {
                    result.AddRange(childResult);
                }
            }

            var t = child as T;
            if (t == null) continue;

            result.Add(t);
        }

        return result;
    }

    /// <summary>
    /// Each child is removed before Clean, so its Clean sees no parent and does not trigger a
    /// parent update for every child. No update follows here either.
    /// </summary>
    public void CleanChilds()
    {
        while (_childs.Count > 0)
        {
            var child = _childs[0];
            RemoveChild(child);
            child.Clean();
        }
    }

    public virtual void SortChilds(Comparison<DynamicControl> comparison)
    {
        _childs.Sort(comparison);
        Update();
    }

    /// <summary>
    /// The index uses the same "insert before" meaning as AddChild and refers to positions before
    /// the child is taken out. Example: in [A,B,C], moving A to 2 becomes 1 after removal, giving
    /// [B,A,C]. A control that is not yet a child is added at that index.
    /// </summary>
    public virtual void SetChildPosition(DynamicControl child, int index)
    {
        var childIdx = _childs.IndexOf(child);
        if (childIdx == -1)
        {
            AddChild(child, index);
        }
        else
        {
            if (index == childIdx) return;
            if (index > childIdx) index--;
            _childs.Remove(child);
            _childs.Insert(index, child);
        }

        Update();
    }

    public T FindChild<T>() where T : DynamicControl
    {
        for (int i = 0; i < _childs.Count; i++)
        {
            var t = _childs[i] as T;
            if (t != null) return t;
        }

        return null;
    }

    /// <summary>
    /// Without a ParentPanel this does nothing.
    /// </summary>
    public virtual void LockUpdate(bool lockUpdate = true)
    {
        var panel = ParentPanel;
        if (panel != null)
        {
            panel.LockUpdate(lockUpdate);
        }
    }

    /// <summary>
    /// Releases loaded textures and restores widget bounds flags so a control reused from the pool
    /// starts out visible.
    /// </summary>
    public virtual void Pooled()
    {
        CleanTextures();
        SetWeakVisible(true);
    }

    public virtual void Unpooled()
    {

    }

    /// <summary>
    /// Does nothing if an instance already exists. The pool is checked before Resources. On failure
    /// the error is logged and Instance stays null, which makes SetParent stop before attaching.
    /// </summary>
    public void InitializeResource()
    {
        if (Instance) return;

        var resource = PoolManager.Instance.GetResource<GameObject>(ResourcePath);
        if (!resource)
        {
            resource = Resources.Load<GameObject>(ResourcePath);
        }

        if (resource == null)
        {
            CoreBase.LogError("Failed to load resource: {0}", ResourcePath);
            return;
        }

        InstantiateResource(resource);
    }

    private void InstantiateResource(GameObject resource)
    {
        Instance = UnityEngine.Object.Instantiate(resource) as GameObject;

        if (Instance == null) return;

        // The type name becomes the instance name, and UniqueName is built from it.
        Instance.name = GetType().ToString();
        _preferableSizeController = Instance.GetComponent<PreferableSizeController>();

        FindPanelsAndWidgets();

        // Controls that clear RequireContextBinding get no NguiItemDataContext, so prefab bindings
        // are not connected to them.
        if (!RequireContextBinding) return;

        var context = Instance.AddComponent<NguiItemDataContext>();
        context.SetContext(this);
    }

    /// <summary>
    /// The widget and panel lists are snapshots of the hierarchy at instantiation, including
    /// inactive objects.
    /// </summary>
    private void FindPanelsAndWidgets()
    {
        foreach (var widget in Instance.GetComponentsInChildren<UIWidget>(true))
        {
            _nativeWidgets.Add(new UIWParameter { Widget = widget, Depth = widget.depth, IgnoreBounds = widget.mIgnoreRect });
        }

        foreach (var panel in Instance.GetComponentsInChildren<UIPanel>(true))
        {
            _nativePanels.Add(new UIPParameter { Panel = panel, Depth = panel.depth });
        }
    }

    protected virtual void CreateControls()
    {

    }

    /// <summary>
    /// Called when an already created control is attached again under a created panel. The base
    /// only forwards the call to every child.
    /// </summary>
    protected virtual void Reset()
    {
        foreach (var child in _childs)
        {
            child.Reset();
        }
    }

    /// <summary>
    /// Skips detached non-panels, controls that are not created, inactive or hidden (panels
    /// excepted), re-entrant calls, and panels that disallow or lock updates. IsUpdating is cleared
    /// before UpdateInternal because that method refuses to run while the flag is set.
    /// </summary>
    public void Update()
    {
        var isPanel = this is DynamicPanel;
        if (!isPanel && Parent == null) return;

        if (!IsCreated || !Instance) return;
        if (!Instance.activeInHierarchy) return;
        if (!Visible && !isPanel) return;

        if (IsUpdating) return;

        if (!ParentPanel.AllowUpdate || ParentPanel.IsUpdateLocked) return;

        if (CoreBase.Params.IsDebugVerbose && Application.isEditor && this is DynamicPanel)
        {
            CoreBase.LogWarning("Update panel");
        }

        IsUpdating = true;

        UpdateControls();
        UpdateDepth();

        IsUpdating = false;

        UpdateInternal();
    }
    
    /// <summary>
    /// Lays out only this control's direct children. Their SetPositionAndRect calls run their own
    /// UpdateInternal, so layout spreads down the tree, each control guarded by its own IsUpdating.
    /// </summary>
    private void UpdateInternal()
    {
        if (!(this is DynamicPanel) && Parent == null) return;
        if (!IsCreated || !Instance) return;

        if (IsUpdating) return;

        IsUpdating = true;

        UpdateAnchors();
        UpdateLayout();
        PostUpdateLayout();

        IsUpdating = false;
    }

    /// <summary>
    /// On first use, collects the widgets and panels from ContentTransform up to the instance root,
    /// then reverses the list so outer rects are re-anchored before inner ones. Native rects whose
    /// anchors are not cached get only ResetAnchors.
    /// </summary>
    protected void UpdateAnchors()
    {
        if (_anchorHelperList.Count == 0)
        {
            var trans = ContentTransform;
            if (trans == null) return;

            while (true)
            {
                var helperWidget = trans.GetComponent<UIWidget>();
                if (helperWidget)
                {
                    _anchorHelperList.Add(helperWidget);
                }

                var helperPanel = trans.GetComponent<UIPanel>();
                if (helperPanel)
                {
                    _anchorHelperList.Add(helperPanel);
                }

                if (trans == Instance.transform) break;
                trans = trans.parent;
                if (!trans) break;
            }
            _anchorHelperList.Reverse();
        }

        for (var i = 0; i < _anchorHelperList.Count; ++i)
        {
            var anchor = _anchorHelperList[i];
            anchor.ResetAnchors();
            anchor.UpdateAnchors();
        }

        for (var i = 0; i < _nativeWidgets.Count; ++i)
        {
            var parameter = _nativeWidgets[i];
            if (!parameter.Widget.mAnchorsCached)
            {
                parameter.Widget.ResetAnchors();
            }
        }

        for (var i = 0; i < _nativePanels.Count; ++i)
        {
            var parameter = _nativePanels[i];
            if (!parameter.Panel.mAnchorsCached)
            {
                parameter.Panel.ResetAnchors();
            }
        }
    }

    /// <summary>
    /// Recursive hook that runs before depth assignment. It visits every child, hidden ones
    /// included.
    /// </summary>
    protected virtual void UpdateControls()
    {
        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            _childs[i].UpdateControls();
        }
    }

    /// <summary>
    /// Picks a base depth: 2000 for a topmost DynamicPanel; otherwise 10 plus the previous sibling
    /// panel's depth; for non-panels, the enclosing UIPanel's depth + 1; and 10 when none of these
    /// apply. Each native panel gets base + authored depth + _depth. Example: enclosing depth 15,
    /// authored 0 and _depth 0 give 16.
    /// </summary>
    private int UpdatePanelDepth()
    {
        var parentPanel = ParentUIPanel;
        var result = 10;

        var p = this as DynamicPanel;

        if (p != null)
        {
            if (p.Topmost)
            {
                result = 2000;
            }
            else
            {
                result = 10;
                var prevPanel = PanelManager.Instance.GetPrevSiblingPanel(p);
                if (prevPanel != null)
                {
                    result += prevPanel.UIPanel.depth;
                }
            }
        }
        else if (parentPanel)
        {
            result = parentPanel.depth + 1;
        }

        for (var i = 0; i < _nativePanels.Count; i++)
        {
            var parameter = _nativePanels[i];
            parameter.Panel.depth = result + parameter.Depth + _depth;
        }

        return result;
    }

    /// <summary>
    /// The root widget is skipped because its depth is set by the parent's UpdateChildsDepth. Other
    /// widgets stack on it: root 20, authored 3, _depth 0 gives 23.
    /// </summary>
    protected virtual void UpdateControlsDepth()
    {
        var rootDepth = 0;
        if (UIWidget != null)
        {
            rootDepth = UIWidget.depth;
        }

        for (var i = 0; i < _nativeWidgets.Count; i++)
        {
            var parameter = _nativeWidgets[i];
            if (parameter.Widget == UIWidget) continue;

            parameter.Widget.depth = rootDepth + parameter.Depth + _depth;
        }
    }

    /// <summary>
    /// Child root widgets go to root + _childrenDepth + _depth, plus 200 if the child is
    /// fullscreen. Example: root 0 gives 10, or 210 for a fullscreen child. A child whose root has
    /// a panel instead uses panelDepth + _depth. Each child then recomputes its own subtree.
    /// </summary>
    private void UpdateChildsDepth(int panelDepth)
    {
        var rootDepth = 0;
        if (UIWidget != null)
        {
            rootDepth = UIWidget.depth;
        }

        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            var child = _childs[i];
            if (child.UIWidget)
            {
                child.UIWidget.depth = rootDepth + _childrenDepth + _depth;
                if (child.Fullscreen)
                {
                    child.UIWidget.depth += 200;
                }
            }
            else if (child.UIPanel)
            {
                child.UIPanel.depth = panelDepth + _depth;
            }

            child.UpdateDepth();
        }
    }

    /// <summary>
    /// Panel depth comes first because its result is the base handed to child panels.
    /// </summary>
    private void UpdateDepth()
    {
        if (!IsCreated || !Instance || IsPanelCleaning) return;

        var panelDepth = UpdatePanelDepth();
        UpdateControlsDepth();
        UpdateChildsDepth(panelDepth);
    }

    /// <summary>
    /// Parent is assigned first. With no parent transform, the instance (if any) is parked under
    /// the pool root and creation waits. Otherwise the prefab is loaded if needed, attached and
    /// activated, and CreateControls runs exactly once. Children are then reattached so any that
    /// were added before this control had an instance get created now.
    /// </summary>
    private void SetParent(DynamicControl parent)
    {
        Parent = parent;
        var parentTrans = Parent != null ? Parent.ContentTransform : null;

        if (!parentTrans)
        {
            if (Instance)
            {
                Instance.transform.parent = PoolManager.Instance.Root;
            }
            return;
        }

        var needCreate = Parent != null && !IsCreated;

        if (needCreate)
        {
            InitializeResource();
        }

        if (!Instance) return;

        Helper.AttachToParent(Instance.transform, parentTrans);
        Instance.SetActive(true);

        // IsCreated is set only after CreateControls, so children added inside it attach normally
        // because Instance already exists.
        if (Parent != null && !IsCreated)
        {
            CreateControls();
            IsCreated = true;
        }
        else
        {
            var panel = ParentPanel;
            if (panel != null && panel.IsCreated)
            {
                Reset();
            }
        }

        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            _childs[i].SetParent(this);
        }
    }

    private void UpdateLayout()
    {
        if (!IsCreated || !Instance) return;
        if (_childs.Count == 0) return;
        if (!ContentTransform) return;

        // Any layout type other than None or Horizontal falls back to vertical.
        switch (_layoutType)
        {
            case LayoutType.None: UpdateNoneLayout(); break;
            case LayoutType.Horizontal: UpdateHorizontalLayout(); break;
            default: UpdateVerticalLayout(); break;
        }
    }

    /// <summary>
    /// Only created, visible, non-fullscreen children marked ExcludeFromLayout are handled here,
    /// after the regular layout has placed their siblings.
    /// </summary>
    protected virtual void PostUpdateLayout()
    {
        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            var child = _childs[i];
            if (!child.IsCreated || !child.Visible || child.Fullscreen || !child.WeakVisible) continue;
            if (!child.ExcludeFromLayout) continue;

            child.CustomUpdateLayout();
        }
    }

    protected virtual void CustomUpdateLayout()
    {

    }

    /// <summary>
    /// Sizes each shown child to its preferred size and fills zero axes with the container size,
    /// without moving it. The size is applied twice so the second pass can use a preferred size
    /// that changed after the first SetRect laid out the child.
    /// </summary>
    protected virtual void UpdateNoneLayout()
    {
        var transWidget = ContentTransformWidget;
        var transPanel = ContentTransformPanel;

        if (!transWidget && !transPanel) return;

        // The panel size is a float and is truncated when cast to int.
        var w = transWidget ? transWidget.width : (int)transPanel.width;
        var h = transWidget ? transWidget.height : (int)transPanel.height;

        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            var child = _childs[i];
            if (!child.IsCreated || !child.Visible || child.Fullscreen || !child.WeakVisible) continue;

            for (var j = 0; j < 2; ++j)
            {
                var size = child.PreferableSize;
                if (size.X == 0) size.X = w;
                if (size.Y == 0) size.Y = h;

                child.SetRect(size.X, size.Y);
            }
        }
    }

    /// <summary>
    /// The first pass sizes children with a preferred width, measures them again and sums their
    /// widths; the others share the leftover width evenly using integer division. Example: w=300,
    /// fixed widths 100 and 50, two flexible children: fit 75, total 300. The start x follows the
    /// anchor: left 0, right -300, otherwise -150.
    /// </summary>
    protected virtual void UpdateHorizontalLayout()
    {
        var transWidget = ContentTransformWidget;
        var transPanel = ContentTransformPanel;

        if (!transWidget && !transPanel) return;

        var w = transWidget ? transWidget.width : (int)transPanel.width;
        var h = transWidget ? transWidget.height : (int)transPanel.height;

        var unspecifiedWidthCount = 0;
        var specifiedWidthSum = 0;

        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            var child = _childs[i];
            if (!child.IsCreated || !child.Visible || child.Fullscreen || !child.WeakVisible) continue;
            if (child.ExcludeFromLayout) continue;

            var size = child.PreferableSize;

            if (size.X > 0)
            {
                var height = size.Y > 0 ? size.Y : h;
                child.SetPositionAndRect(0, 0, size.X, height, true);
                size = child.PreferableSize;

                specifiedWidthSum += size.X;
            }
            else
            {
                unspecifiedWidthCount++;
            }
        }

        var leftWidth = w - specifiedWidthSum;

        // A negative fit width reaches SetPositionAndRect as a negative w, which leaves such a
        // child's width unchanged.
        if (leftWidth <= 0 && unspecifiedWidthCount > 0)
        {
            CoreBase.LogVerbose("Control have layout problem: {0}", this);
        }

        var fitWidth = unspecifiedWidthCount > 0 ? leftWidth / unspecifiedWidthCount : 0;
        var childsWidth = specifiedWidthSum + unspecifiedWidthCount * fitWidth;

        var curX = 0;
        if (transWidget)
        {
            if (Helper.IsLeftAnchor(transWidget))
            {
                curX = 0;
            }
            else if (Helper.IsRightAnchor(transWidget))
            {
                curX = -childsWidth;
            }
            else
            {
                curX = -childsWidth / 2;
            }
        }
        
        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            var child = _childs[i];

            var size = child.PreferableSize;

            var childWidth = size.X > 0 ? size.X : fitWidth;
            var childHeight = size.Y > 0 ? size.Y : h;

            // Hidden or uncreated children are moved to x = 10000 with their size kept (-1),
            // taking them out of view.
            if (!child.IsCreated || !child.Visible || !child.WeakVisible)
            {
                child.SetPositionAndRect(10000, 0, -1, -1, true);
                continue;
            }

            if (child.ExcludeFromLayout) continue;

            // Fullscreen children were left out of the width sums. They get a 768-wide area that
            // starts 384 units left of the PanelsRoot origin, with a height of the screen height
            // divided by the panel scale.
            if (child.Fullscreen && transWidget)
            {
                var pt = PanelManager.Instance.PanelsRoot.TransformPoint(-384f, 0f, 0f);
                pt = transWidget.transform.InverseTransformPoint(pt);

                child.SetPositionAndRect((int)pt.x, (int)pt.y, 768, (int)(Screen.height / PanelManager.Instance.Scale));
                continue;
            }

            // Children hang from the container's top edge by default. With a bottom anchor they
            // are raised by their full height, and when neither top nor bottom anchored by half of
            // it.
            var curY = 0;
            if (transWidget)
            {
                if (Helper.IsBottomAnchor(transWidget))
                {
                    curY += childHeight;
                }
                else if(!Helper.IsTopAnchor(transWidget))
                {
                    curY += childHeight / 2;
                }
            }

            // Only flexible-width children lay out their contents again here; fixed ones already
            // did so in the first pass.
            child.SetPositionAndRect(curX, curY, childWidth, childHeight, size.X == 0);
            curX += childWidth;
        }
    }

    /// <summary>
    /// Works like the horizontal layout along y, with ChildsTopPadding taken from both the leftover
    /// space and the start position. Example: h=400, padding 20, one fixed 100 and one flexible
    /// child: leftover 280, total 380; centered start 190 - 20 = 170. Each child then moves curY
    /// down by its height.
    /// </summary>
    protected virtual void UpdateVerticalLayout()
    {
        var transWidget = ContentTransformWidget;
        var transPanel = ContentTransformPanel;

        if (!transWidget && !transPanel) return;

        var w = transWidget ? transWidget.width : (int)transPanel.width;
        var h = transWidget ? transWidget.height : (int)transPanel.height;

        var unspecifiedHeightCount = 0;
        var specifiedHeightSum = 0;

        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            var child = _childs[i];
            if (!child.IsCreated || !child.Visible || child.Fullscreen || !child.WeakVisible) continue;

            if (child.ExcludeFromLayout) continue;

            var size = child.PreferableSize;

            if (size.Y > 0)
            {
                var width = size.X > 0 ? size.X : w;
                child.SetPositionAndRect(0, 0, width, size.Y, true);
                size = child.PreferableSize;

                specifiedHeightSum += size.Y;
            }
            else
            {
                unspecifiedHeightCount++;
            }
        }

        var leftHeight = h - specifiedHeightSum - ChildsTopPadding;

        if (leftHeight <= 0 && unspecifiedHeightCount > 0)
        {
            CoreBase.LogVerbose("Control have layout problem: {0}", this);
        }

        var fitHeight = unspecifiedHeightCount > 0 ? leftHeight / unspecifiedHeightCount : 0;
        var childsHeight = specifiedHeightSum + unspecifiedHeightCount * fitHeight;

        var curY = 0;
        if (transWidget)
        {
            if (Helper.IsTopAnchor(transWidget))
            {
                curY = 0;
            }
            else if (Helper.IsBottomAnchor(transWidget))
            {
                curY = childsHeight;
            }
            else
            {
                curY = childsHeight / 2;
            }
        }

        curY -= ChildsTopPadding;

        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            var child = _childs[i];

            var size = child.PreferableSize;

            var childWidth = size.X > 0 ? size.X : w;
            var childHeight = size.Y > 0 ? size.Y : fitHeight;

            // Hidden children keep their width. A flexible-height child is given the whole
            // leftover height. Only children that are not Visible or not created are moved off to
            // x = 10000.
            if (!child.IsCreated || !child.Visible || !child.WeakVisible)
            {
                childHeight = child.IsFlexibleHeight ? leftHeight : -1;
                if (!child.Visible || !child.IsCreated)
                    child.SetPositionAndRect(10000, 0, -1, childHeight, true);

                continue;
            }

            if (child.ExcludeFromLayout) continue;

            if (child.Fullscreen && transWidget)
            {
                var pt = PanelManager.Instance.PanelsRoot.TransformPoint(-384f, 0f, 0f);
                pt = transWidget.transform.InverseTransformPoint(pt);

                child.SetPositionAndRect((int)pt.x, (int)pt.y, 768, (int)(Screen.height / PanelManager.Instance.Scale));
                continue;
            }

            // x follows the anchor: 0 for left, minus the full width for right, minus half the
            // width otherwise. Without a content widget, children are centered.
            var curX = 0;

            if (transWidget)
            {
                if (Helper.IsRightAnchor(transWidget))
                {
                    curX -= childWidth;
                }
                else if (!Helper.IsLeftAnchor(transWidget))
                {
                    curX -= childWidth / 2;
                }
            }
            else
            {
                curX -= childWidth / 2;
            }

            child.SetPositionAndRect(curX, curY, childWidth, childHeight, size.Y == 0);
            curY -= childHeight;
        }
    }

    /// <summary>
    /// These frame hooks are connected to PanelManager events only when a subclass overrides them;
    /// see the constructor.
    /// </summary>
    protected virtual void FrameUpdate()
    {

    }

    protected virtual void FrameLateUpdate()
    {

    }

    protected virtual void FullscreenChanged()
    {
        
    }

    protected virtual void VisibleChanged()
    {
        if (OnVisibleChanged != null)
            OnVisibleChanged(this);
    }

    /// <summary>
    /// Starts at the parent, so this control itself is never returned; null when no ancestor is a
    /// T.
    /// </summary>
    public T FindParent<T>() where T : DynamicControl
    {
        var p = this;
        while (true)
        {
            var parent = p.Parent;
            if (parent == null) return null;
            var t = parent as T;
            if (t != null) return t;
            p = parent;
        }
    }
    
    protected virtual void RectChanged()
    {
        if (RectChangedEvent != null) RectChangedEvent();
    }

    /// <summary>
    /// Runs from the last index down so the loop stays valid if pooling detaches children. Children
    /// that are not a T are left in place.
    /// </summary>
    public void AddChildsToPool<T>() where T : DynamicControl
    {
        for (var i = ChildCount - 1; i >= 0; i--)
        {
            var control = GetChild(i) as T;
            if (control == null) continue;

            PoolManager.Instance.AddControl(control, 60);
        }
    }

    /// <summary>
    /// Image requests share the one loader created in the constructor, which receives UniqueName as
    /// a callback. Clean and Pooled release its textures through CleanTextures.
    /// </summary>
    protected internal void SetImageFromResource(EZData.Property<Texture2D> property, string path, bool now = false, bool customPath = false)
    {
        _imageLoader.SetImageFromResource(property, path, now, customPath);
    }

    protected internal void SetImage(EZData.Property property, string path, bool unloadImmediately = false)
    {
        _imageLoader.SetImage(property, path, unloadImmediately);
    }

    protected void SetImageCallback(EZData.Property property, string path, UnityEngine.Object resource, bool unloadImmediately)
    {
        _imageLoader.SetImageCallback(property, path, resource, unloadImmediately);
    }

    protected void CleanTextures()
    {
        _imageLoader.CleanTextures();
    }

    /// <summary>
    /// The computed PreferableSize is not used. Bounds are recalculated only through the cached
    /// _instanceWidget field, which is filled once UIWidget has been read. Every descendant is
    /// recalculated in turn.
    /// </summary>
    public void Recalculate()
    {
        Point size = PreferableSize;
        if (_instanceWidget != null)
            _instanceWidget.CalculateBounds();

        foreach (var child in _childs)
            child.Recalculate();
    }

    #region Helper Structs

    /// <summary>
    /// Authored panel depth captured at instantiation and used as an offset by UpdatePanelDepth.
    /// </summary>
    private struct UIPParameter
    {
        public UIPanel  Panel;
        public int      Depth;
    }

    /// <summary>
    /// Authored widget depth and ignore flag captured at instantiation, used by depth updates and
    /// by SetWeakVisible.
    /// </summary>
    protected struct UIWParameter
    {
        public UIWidget Widget;
        public int      Depth;
        public bool     IgnoreBounds;
    }

    #endregion
}
