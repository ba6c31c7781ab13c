/*
 * Links a NotificationPanel on the same object to a collection found in the data context. On bind
 * it hands the collection to the panel as its Items and forwards each insert to the panel, which
 * shows the item only if nothing is on screen. Unbind detaches the insert handler.
 */
using EZData;
using UnityEngine;

[AddComponentMenu("NGUI/NData/ItemsSource Binding")]
[System.Serializable]
public class NotificationPanelItemsBinding : NguiBinding
{
    private NotificationPanel _notificationPanel;
    protected EZData.Collection _collection;
    protected bool _isCollectionSelecting;

    /// <summary>
    /// Throws at once when the panel component is missing, because every later step calls into it.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        _notificationPanel = this.GetComponent<NotificationPanel>();
        if (_notificationPanel == null)
        {
            throw new MissingComponentException(string.Format("ProgressPanel component is missing in {0}", this.name));
        }
    }

    protected override void Bind()
    {
        base.Bind();
        NguiDataContext dataContext = GetContext(Path);
        if (dataContext == null) return;
        _collection = dataContext.FindCollection(Path, this);
        if (_collection == null)
        {
            return;
        }
        _collection.OnItemInsert += OnItemInsert;
        // The as cast yields null when the collection does not hold NotificatonItem, leaving the
        // panel with null Items.
        this._notificationPanel.Items = _collection as EZData.Collection<NotificatonItem>;
    }
    
    protected override void Unbind()
    {
        base.Unbind();
        if (_collection != null)
        {
            _collection.OnItemInsert -= OnItemInsert;
            _collection = null;
        }
    }

    private void OnItemInsert(int position, EZData.Context inserteditem)
    {
        this._notificationPanel.TryToShowNotification(inserteditem as NotificatonItem);
    }
}
