/*
 * A tab control whose pages sit in a swipe list box, so the user can swipe between pages as well
 * as press tab buttons. CreateControls builds the list box and listens for its selection. A swipe
 * calls SetSelectedIndex, which sets the index, fires the change and scrolls the list to that
 * page. AddTab puts each page into both _tabs and the list box in the same order, so their indexes
 * match, and adds a button to the tabs control.
 */
using UnityEngine;

public class ScrollableTabControl : TabControl {
    protected SwipeListBox _listBox;

    public ScrollableTabControl(string buttonPrefabName = null, string tabsPrefabName = null, string prefabName = null) : base(buttonPrefabName, tabsPrefabName, prefabName) {
    }

    public override void Clean() {
        base.Clean();
        _listBox.ItemSelected -= ItemSelectedHandler;
    }

    protected override void CreateControls() {
        base.CreateControls();
        CreateTobBorderControl();
        _listBox = new SwipeListBox();
        _listBox.ItemSelected += ItemSelectedHandler;
        AddChild(_listBox);
    }

    /// <summary>
    /// This is an empty hook for subclasses and runs before the list box is created.
    /// </summary>
    protected virtual void CreateTobBorderControl() {
    }

    private void ItemSelectedHandler(int i) {
        SetSelectedIndex(i);
    }

    public void SetEnabled(bool enabled) {
        _listBox.SetEnabled(enabled);
    }

    /// <summary>
    /// Here this only forwards to AddTab; subclasses may override it.
    /// </summary>
    public virtual TabButton AddAllianceTab(DynamicControl tab, string spriteIcon, string tabPrefab = null) {
        return AddTab(tab, spriteIcon, tabPrefab);
    }

    public override TabButton AddTab(DynamicControl tab, string spriteIcon = "", string tabPrefab = null) {
        // The tabs control must exist first; otherwise an error is logged, nothing is added and
        // null is returned.
        if (_tabsControl == null) {
            CoreBase.LogError("Before adding tab add TabControl to parent");
            return null;
        }
        _tabs.Add(tab);
        _listBox.AddChild(tab);
        return _tabsControl.AddTab(tabPrefab, spriteIcon);
    }

    public override void SetSelectedIndex(int index, bool fast = false) {
        // An out-of-range index such as -1 or _tabs.Count is ignored.
        if (index < 0 || index >= _tabs.Count) {
            return;
        }
        // Updates are locked while the index is set and the change fires. The list box scrolls
        // only after unlocking, including when the selection came from a swipe.
        LockUpdate(true);
        SelectedIndex = index;
        FireChanged();
        LockUpdate(false);
        _listBox.SelectItem(index);
    }
}
