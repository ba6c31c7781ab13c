/*
 * Shows the player's contact list with a search field, a scrolling list of checkable contact rows
 * and a bottom bar for bulk actions such as deleting the selected contacts. FillData rebuilds the
 * whole view when the contact set changes and refills the rows when a search runs; with no
 * contacts or no matches it shows a not-found block instead. Checking the first row enters edit
 * mode and shows the bottom bar, which hides the full border. The bar's select-all, cancel and
 * delete events come back through TotalSelectionChange, CancelEdit and RemoveHandler.
 */
using System;
using System.Linq;

public class ContactsContent : DynamicControl
{
    protected DynamicControl _control;
    private SearchContactControl _filter;
    protected Scroll _scroll;
    protected ContactsBottomControl _mailControl;
    private DynamicControl _noBlock;
    private bool _editMode;
    /// <summary>
    /// Bound value for the full border; IsMailControlVisible keeps it the inverse of the bottom
    /// bar's visibility.
    /// </summary>
    private readonly EZData.Property<bool> _privateFullBorderVisibleProperty = new EZData.Property<bool>();

    /// <summary>
    /// A null or empty prefab name falls back to the default background-and-space prefab.
    /// </summary>
    public ContactsContent(TabControl tab, string prefabName = null)
        : base(string.IsNullOrEmpty(prefabName) ? "EmptyControlWithBackgroundAndSpace" : prefabName)
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
    }

    public EZData.Property<bool> FullBorderVisibleProperty
    {
        get
        {
            return _privateFullBorderVisibleProperty;
        }
    }

    public bool FullBorderVisible
    {
        get
        {
            return FullBorderVisibleProperty.GetValue();
        }
        set
        {
            FullBorderVisibleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Layout hooks for subclasses: the base adds fixed spacers and leaves the top border, the
    /// contacts spacing and the item separators empty.
    /// </summary>
    protected virtual void AddTopBorder()
    {
    }

    protected virtual void AddSearchSpacing()
    {
        _control.AddChild(new VBorderSpacingControl(6));
    }

    protected virtual void AddScrollSpacing()
    {
        _control.AddChild(new VBorderSpacingControl(4));
    }

    protected virtual void AddNoContactsSpacing()
    {
        _control.AddChild(new SpacingControl(0, 26));
    }

    protected virtual void AddContactsSpacing()
    {
    }

    protected virtual void AddScrollAndBottomControlSpacing()
    {
        _control.AddChild(new VBottomBorderSpacingControl(16));
    }

    protected virtual void AddItemsSeparator()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddTopBorder();
        // The first view is built without a search, and every later contact change rebuilds it;
        // Clean removes this subscription.
        FillData(false);
        CoreBase.Game.ContactsManager.ContactsChanged += ContactsChangedHandler;
    }

    public override void Clean()
    {
        // Unsubscribing before teardown keeps a late contact change from rebuilding a view that is
        // being cleaned.
        CoreBase.Game.ContactsManager.ContactsChanged -= ContactsChangedHandler;
        RemoveControls();
        base.Clean();
    }

    private void AddControls()
    {
        // Any earlier set of controls is torn down first, so the handlers below are never wired
        // twice.
        RemoveControls();
        _control = new DynamicControl(null);
        _control.IsFlexibleHeight = true;
        AddChild(_control);
        AddSearchSpacing();
        _filter = new SearchContactControl(true, true, SearchContactControl.SearchType.StartWithIgnoreCase);
        _filter.OnSearch += FilterSearchHandler;
        _control.AddChild(_filter);
        AddScrollSpacing();
        _scroll = new Scroll();
        _control.AddChild(_scroll);
        AddScrollAndBottomControlSpacing();
        _mailControl = new ContactsBottomControl();
        _mailControl.OnUnblock += RemoveHandler;
        _mailControl.OnCancel += CancelEdit;
        _mailControl.OnChange += TotalSelectionChange;
        AddChild(_mailControl);
        // The bar starts hidden and appears only when OnItemChanged enters edit mode or a search
        // keeps edit mode on.
        IsMailControlVisible(false);
    }

    private void RemoveControls()
    {
        if (_control != null)
        {
            _control.CleanChilds();
            _control.Clean();
        }
        if (_filter != null)
        {
            // Handlers are detached before cleaning so the discarded controls no longer call back
            // into this content.
            _filter.OnSearch -= FilterSearchHandler;
            _filter.Clean();
        }
        if (_scroll != null)
        {
            _scroll.Clean();
        }
        if (_mailControl != null)
        {
            _mailControl.OnChange -= TotalSelectionChange;
            _mailControl.OnUnblock -= RemoveHandler;
            _mailControl.OnCancel -= CancelEdit;
            _mailControl.Clean();
        }
        _control = null;
        _filter = null;
        _scroll = null;
        _mailControl = null;
        // With no bottom bar left, the full border is shown.
        FullBorderVisible = true;
    }

    private void IsMailControlVisible(bool value)
    {
        if (_mailControl != null)
        {
            _mailControl.Visible = value;
        }
        // The bar and the full border are mutually exclusive: showing the bar hides the border,
        // and hiding it shows the border.
        FullBorderVisible = !value;
    }

    protected virtual void RemoveHandler()
    {
        // Asks for confirmation; DoRemove runs on yes, and no only goes back.
        PanelManager.OpenAlertDialog(Language.Common.DeleteContact, Language.Message.YouSureYouWantToDeleteSelectedContacts, DoRemove, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
    }

    protected void DoRemove()
    {
        // Collects the user ids of the checked rows. The rows are not removed here; the view
        // changes only when ContactsChanged fires and FillData rebuilds it.
        var selectedItems = _scroll.GetChilds<ContactsItem>().Where(child => child.IsChecked).Select(child => child.UserId).ToList();
        CoreBase.Server.Contacts.DeleteContacts(selectedItems);
        PanelManager.Back();
    }

    private void FilterSearchHandler()
    {
        // A new search first clears any selection and hides the bar, then refills the rows.
        DeselectAll();
        FillData(true);
    }

    private void FillData(bool search)
    {
        // Edit mode survives only a search refill. A full rebuild, from the first view or from a
        // contact change, always turns it off.
        _editMode = search && _editMode;
        int itemsCount = 0;
        // With no contacts at all, everything is torn down and only the not-found block is added,
        // so no search field or bar exists.
        if (CoreBase.Game.User.Contacts.Count == 0)
        {
            if (_noBlock != null)
            {
                _noBlock.Clean();
                _noBlock = null;
            }
            RemoveControls();
            _control = new DynamicControl(null);
            AddChild(_control);
            AddNoContactsSpacing();
            _noBlock = AddChild(new NoBlock(Language.Blacklist_Dialog.ContactsNotFound));
            _noBlock.IsFlexibleHeight = true;
            Update();
        }
        else
        {
            // A search reuses the existing controls; a full rebuild, or a missing bar, recreates
            // them.
            if (_mailControl == null || !search)
            {
                AddControls();
            }
            if (_noBlock != null)
            {
                _noBlock.Clean();
                _noBlock = null;
            }
            // An earlier search with no matches removed the scroll, so it is recreated here.
            if (_scroll == null)
            {
                _control.AddChild(_scroll = new Scroll());
            }
            // preFilter only decides whether the rows are rebuilt; each row is then chosen by
            // matching the contact name with IsMatch.
            var preFilter = _filter.Apply(CoreBase.Game.User.Contacts.Values, search);
            if (preFilter.Count > 0)
            {
                _scroll.CleanChilds();
                AddContactsSpacing();
                foreach (var kv in CoreBase.Game.User.Contacts)
                {
                    if (_filter != null && !_filter.IsMatch(kv.Value.Name))
                    {
                        continue;
                    }
                    var item = IoCSetup.Resolve<ContactsItem>(kv.Value);
                    // Each row reports its checkbox changes to OnItemChanged.
                    item.OnChange += OnItemChanged;
                    itemsCount++;
                    _scroll.AddChild(item);
                    AddItemsSeparator();
                }
            }
            // Example: contacts exist but the search matches none, so itemsCount stays 0. The
            // scroll is dropped and a not-found block is added, with _mailControl passed as the
            // reference control.
            if (itemsCount == 0)
            {
                _control.RemoveChild(_scroll);
                _scroll.Clean();
                _scroll = null;
                _noBlock = _control.AddChild(new NoBlock(Language.Blacklist_Dialog.ContactsNotFound), _mailControl);
                _noBlock.IsFlexibleHeight = true;
            }
            else
            {
                _scroll.UpdatePosition();
                _scroll.Update();
            }
            Update();
            if (_filter != null)
            {
                _filter.IsVisible = CoreBase.Game.User.Contacts.Count > 0;
            }
            if (_mailControl != null)
            {
                // TotalCount is the number of rows shown after filtering, not the total number of
                // contacts.
                _mailControl.TotalCount = itemsCount;
                IsMailControlVisible(_editMode);
            }
        }
    }

    private void OnItemChanged()
    {
        int selected = SelectedCount();
        // Only the first checked row, when the count reaches exactly 1, switches edit mode on.
        // Unchecking rows later leaves it on until CancelEdit runs.
        if (!_editMode && selected == 1)
        {
            _editMode = true;
            IsMailControlVisible(_editMode);
        }
        _mailControl.CurrentSelectedCount = selected;
    }

    private int SelectedCount()
    {
        // Counts the checked rows, or returns 0 when no scroll exists.
        return _scroll != null ? _scroll.GetChilds<ContactsItem>().Count(child => child.IsChecked) : 0;
    }

    private void ContactsChangedHandler(UpdateTypes type, System.Collections.Generic.List<int> keys)
    {
        // Any contact change causes a full rebuild; the update type and keys are ignored.
        FillData(false);
    }

    private void DeselectAll()
    {
        if (_mailControl != null)
        {
            _mailControl.IsAllChecked = false;
        }
       
        IsMailControlVisible(false);

        if (_mailControl != null)
        {
            _mailControl.CurrentSelectedCount = 0;
        }

        // With IsAllChecked now false, TotalSelectionChange unchecks every row.
        TotalSelectionChange();
    }

    private void CancelEdit()
    {
        // Edit mode is turned off first, so the next checked row turns it on again.
        _editMode = false;
        DeselectAll();
    }

    private void TotalSelectionChange()
    {
        if (_scroll == null)
        {
            return;
        }
        // Rows are found as BlackListItemControl, the base class of ContactsItem, and each is set
        // to the bar's select-all state.
        foreach (var item in _scroll.GetChilds<BlackListItemControl>())
        {
            item.IsChecked = _mailControl.IsAllChecked;
        }
    }
}
