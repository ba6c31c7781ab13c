/*
 * Turns server popup events into notifications, one at a time. Events wait in per-type lists, and
 * the head of the current type's list is wrapped as a NotificatonItem in Items, which never holds
 * more than one entry. When that item raises Expired, RemoveItem drops it and its queue entry,
 * then pulls the next one. An event of a new type discards the previous type's list. The widget
 * also derives IsVisible and PanelOpened from other UI state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EZData;
using JetBrains.Annotations;
using UnityEngine;
using Object = UnityEngine.Object;

public class NotificationsWidget : WidgetControl
{
    private NotificationPanel _notificationPanel;
    private readonly EZData.Collection<NotificatonItem> _privateItems = new EZData.Collection<NotificatonItem>(false);
    private readonly EZData.Property<bool> _privatePanelOpenedProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateIsVisibleProperty = new EZData.Property<bool>();
    private readonly EZData.Property<GameObject> _privateGameObjectProperty = new EZData.Property<GameObject>();
    /// <summary>
    /// Pending events keyed by notification type id; entry 0 of a list is the event on screen or
    /// the next to show.
    /// </summary>
    private readonly Dictionary<int, List<Server.PopupEventData>> _queue = new Dictionary<int, List<Server.PopupEventData>>();
    /// <summary>
    /// The event behind the displayed item; RemoveItem compares against it by reference, so only
    /// that event is taken off its list.
    /// </summary>
    private Server.PopupEventData _shownData;
    
    public EZData.Collection<NotificatonItem> Items { get { return this._privateItems; } }
    public EZData.Property<bool> PanelOpenedProperty { get { return this._privatePanelOpenedProperty; } }
    public bool PanelOpened { get { return this.PanelOpenedProperty.GetValue(); } set { this.PanelOpenedProperty.SetValue(value); } }
    public EZData.Property<bool> IsVisibleProperty { get { return this._privateIsVisibleProperty; } }
    public bool IsVisible { get { return this.IsVisibleProperty.GetValue(); } set { this.IsVisibleProperty.SetValue(value); } }
    public EZData.Property<GameObject> GameObjectProperty { get { return this._privateGameObjectProperty; } }
    public GameObject GameObject { get { return this.GameObjectProperty.GetValue(); } set { this.GameObjectProperty.SetValue(value); } }

    public override void Init()
    {
        base.Init();
        CoreBase.Server.Popup.Popup += this.PopupHandler;
        CoreBase.Game.GameStopped += this.GameStoppedHandler;
        PanelManager.Instance.PanelOpened += this.OnPanel;
        PanelManager.Instance.PanelClosed += this.OnPanel;
        Ngui.gui.NewHeroLevel.VisibleChanged += NewHeroLevelOnVisibleChanged;
        Ngui.gui.InputBlockerPanel.TutorialDialogVisibleChanged += NewHeroLevelOnVisibleChanged;
        Ngui.gui.BottomPanel.VisibleChanged += NewHeroLevelOnVisibleChanged;
        Ngui.gui.Common.ChangeScreenStateProperty.OnChange += ChangeScreenStatePropertyHandler;
        Ngui.gui.LoadScreenPanel.VisibleChanged += ChangeScreenStatePropertyHandler;
        this.Visible = true;
        UpdateVisibility();
    }

    private void ChangeScreenStatePropertyHandler()
    {
        UpdateVisibility();
    }

    protected override void Showed()
    {
        base.Showed();
        UpdateVisibility();
    }

    protected override void Hided()
    {
        base.Hided();
        UpdateVisibility();
    }

    private void UpdateVisibility()
    {
        bool previousState = IsVisible;
        // Visible only while the widget is shown, the screen change has finished and no load
        // screen is up.
        IsVisible = Visible && Ngui.gui.Common.ChangeScreenState == ChangeScreenStateType.Finished && !Ngui.gui.LoadScreenPanel.Visible;
        // The panel is looked up once GameObject is available, then kept.
        if (!_notificationPanel && GameObject)
            _notificationPanel = GameObject.GetComponentInChildren<NotificationPanel>();
        // On the change to visible, the table layout is rebuilt so the icons are positioned for
        // the visible panel.
        if (previousState != IsVisible && IsVisible && _notificationPanel)
        {
            _notificationPanel.PresentsTable.repositionNow = true;
            _notificationPanel.PresentsTable.Reposition();
        }
    }
    
    public int CurrentNotificationId { get; private set; }
    /// <summary>
    /// Does nothing while an item is displayed. If the current type has no list, it falls back to
    /// whichever list enumerates first; with no lists at all it stops. RemoveItem is subscribed to
    /// the new item's Expired event, so expiry advances the queue.
    /// </summary>
    private void AddItem()
    {
        if (Items.Count > 0)
            return;

        if (!_queue.ContainsKey(CurrentNotificationId))
        {
            if (_queue.Count == 0)
                return;
            CurrentNotificationId = GetPreviousQueue();
        }
        
        Server.PopupEventData data = _queue[CurrentNotificationId][0];
        _shownData = data;
        Items.Add(new NotificatonItem
        {
            Text = data.NotificationText,
            IsPresent = data.isPresentsInclude,
            PresentsList = data.NotificationPresents,
            Id = data.NotificationTypeID,
            Sound = data.sound
        });

        Items.GetItem(0).Expired += this.RemoveItem;
    }

    /// <summary>
    /// Unsubscribes first so the handler cannot run twice for one item. The queue head is removed
    /// only if it is still the shown event; a list dropped by a type change leaves nothing to
    /// remove. Then the next item is pulled.
    /// </summary>
    private void RemoveItem()
    {
        if (Items.Count > 0)
        {
            Items.GetItem(0).Expired -= this.RemoveItem;
            if (_queue.ContainsKey(Items.GetItem(0).Id) && _queue[Items.GetItem(0).Id][0] == _shownData)
                RemoveItemFromQueue(Items.GetItem(0).Id, 0);
            Items.Remove(0);
        }
        AddItem();
    }

    private void AddQueue(Server.PopupEventData data)
    {
        _queue[CurrentNotificationId] = new List<Server.PopupEventData>{ data };
    }

    private void RemoveQueue(int notificationTypeId)
    {
        if (!_queue.ContainsKey(notificationTypeId))
            return;
        _queue.Remove(notificationTypeId);
    }

    /// <summary>
    /// An event of a new type drops the previous type's list. For the same type, a list longer than
    /// two is cut to its head before the event is appended. Example: A,B,C plus D becomes A,D,
    /// while A plus B becomes A,B.
    /// </summary>
    private void AddItemToQueue(Server.PopupEventData data)
    {
        if (CurrentNotificationId != data.NotificationTypeID)
        {
            RemoveQueue(CurrentNotificationId);
            CurrentNotificationId = data.NotificationTypeID;
        }
        if (_queue.ContainsKey(CurrentNotificationId))
        {
            SplitQueue(CurrentNotificationId);
            _queue[CurrentNotificationId].Add(data);
        }
        else
        {
            AddQueue(data);
        }
        
        AddItem();
    }

    private void RemoveItemFromQueue(int notificationTypeId, int index = 0)
    {
        if (!_queue.ContainsKey(notificationTypeId))
            return;

        if (_queue[notificationTypeId][index] != null)
        {
            _queue[notificationTypeId].RemoveAt(index);
        }
        
        if (_queue[notificationTypeId].Count == 0)
        {
            RemoveQueue(notificationTypeId);
        }
    }

    private void SplitQueue(int notificationTypeId, int limit = 2)
    {
        if (!_queue.ContainsKey(notificationTypeId))
            return;

        if (_queue[notificationTypeId].Count <= limit)
            return;

        // Keeps index 0, which may be the event on screen, so RemoveItem still finds it.
        _queue[notificationTypeId].RemoveRange(1, (_queue[notificationTypeId].Count - 1));
    }

    /// <summary>
    /// Returns the first key in enumeration order, or 0 when empty; AddItem checks for an empty
    /// dictionary before calling this.
    /// </summary>
    private int GetPreviousQueue()
    {
        foreach (var value in _queue.Keys)
            return value;
        return 0;
    }

    protected override Vector3 GetHidePosition()
    {
        return new Vector3(0, -75, 0);
    }

    protected override Vector3 GetShowPosition()
    {
        // Sits at y -75 while a DynamicDialog is the active panel, and at -125 otherwise.
        return new Vector3(0, PanelManager.Instance.PanelCount != 0 && PanelManager.Instance.ActivePanel is DynamicDialog ? -75 : -125, 0);
    }


    protected override GameObject GetGameObject()
    {
        return this.GameObject;
    }

    /// <summary>
    /// Handles three different visibility events but reads only NewHeroLevel.Visible.
    /// </summary>
    private void NewHeroLevelOnVisibleChanged()
    {
        this.PanelOpened = Ngui.gui.NewHeroLevel.Visible;
    }

    private void OnPanel(DynamicControl v)
    {
        this.PanelOpened = PanelManager.Instance.ActivePanel is DynamicDialog;
    }

    private void TogglePanelOpened()
    {
        this.PanelOpened = PanelManager.Instance.ActivePanel != null || Ngui.gui.NewHeroLevel.Visible || Ngui.gui.InputBlockerPanel.TutorialDialogVisible || !Ngui.gui.BottomPanel.Visible;
    }

    /// <summary>
    /// Events are dropped, not deferred, until the forced tutorial has finished.
    /// </summary>
    private void PopupHandler(Server.PopupEventData eventData)
    {
        if (!TutorialManager.Instance.ForceTutorialFinished)
        {
            return;
        }
        AddItemToQueue(eventData);
    }

    /// <summary>
    /// Drops the shown item, then empties every list.
    /// </summary>
    private void GameStoppedHandler()
    {
        RemoveItem();
        _queue.Clear();
    }
}
