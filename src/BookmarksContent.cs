/*
 * Builds the bookmarks panel body as a vertical stack: filter panel, quota block, a scroll of rows
 * and a bottom spacer. The filter panel's bit mask and the user's bookmarks feed UpdateBookmarks.
 * It refills the scroll with one BookmarkItemContent per matching bookmark or, when nothing
 * matches, drops the scroll and shows a warning message. Rows build their item only when the
 * scroll reports them visible and release it when hidden. Event subscriptions made in
 * CreateControls are undone in Clean.
 */
using Bookmark = Data.BookmarkData;

public class BookmarksContent : VerticalDynamicContent
{
    /// <summary>
    /// Filter bits from BookmarksFiltersPanel: bit 0 means all types, and bit n selects bookmark
    /// type n.
    /// </summary>
    private int _selectedFiltersMask;
    private BookmarksFiltersPanel _bookmarksFiltersPanel;
    private Scroll _scroll;
    private WarningMessageBlock _messageBlock;
    protected BookmarksMoreItemsBlock _bookmarksMoreItemsBlock;
    /// <summary>
    /// Kept so a scroll rebuilt by UpdateBookmarks can be added back with this spacer as its
    /// position argument.
    /// </summary>
    private VBottomBorderSpacingControl _vBottomBorderSpacingControl;

    public BookmarksContent()
        : base("EmptyControlWithBackground", 768)
    {
    }

    /// <summary>
    /// Removes every handler added in CreateControls or UpdateBookmarks. The scroll may already be
    /// null, since UpdateBookmarks can tear it down.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.UserManager.BookmarkChanged -= BookmarkChangedHandler; 
        CoreBase.Game.UserManager.BookmarkQuantityUpdate -= BookmarkQuantityUpdateHandler;
        if (_scroll != null)
            _scroll.ItemVisibleChanged -= ItemVisibleChangedHandler;
        if (_bookmarksFiltersPanel != null)
            _bookmarksFiltersPanel.FilterClicked -= FilterClickHandler;
    }

	protected override void CreateControls()
	{
		base.CreateControls();

		IsFlexibleHeight = IsFlexibleWidth = true;
		AddUpSpacing();
		_bookmarksFiltersPanel = AddChild<BookmarksFiltersPanel>();
		AddFilterBlockSpacing();
		_bookmarksMoreItemsBlock = IoCSetup.Resolve<BookmarksMoreItemsBlock>();
		AddChild(_bookmarksMoreItemsBlock);
		AddMoreItemsBlockSpacing();
		_scroll = AddChild<Scroll>();
		_scroll.DisableInvisibleItems = true;
		_scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
		AddBottomSpacing();

		_bookmarksFiltersPanel.FilterClicked += FilterClickHandler;
        // Runs the handler once with the panel's current mask so the list is built without waiting
        // for a click. This also plays the click sound.
        FilterClickHandler(_bookmarksFiltersPanel.result);

        CoreBase.Game.UserManager.BookmarkChanged += BookmarkChangedHandler;
        CoreBase.Game.UserManager.BookmarkQuantityUpdate += BookmarkQuantityUpdateHandler;
	}

	protected virtual void AddUpSpacing()
	{
		AddChild(new SpacingControl(0, 16), -1);
	}

    protected virtual void AddFilterBlockSpacing()
    {
        AddChild(new VBorderSpacingControl(4), -1);
    }

    protected virtual void AddMoreItemsBlockSpacing()
    {
        AddChild(new VBorderSpacingControl(4), -1);
    }

    protected virtual void AddBottomSpacing()
    {
        _vBottomBorderSpacingControl = new VBottomBorderSpacingControl(12);
        AddChild(_vBottomBorderSpacingControl, -1);
    }

    /// <summary>
    /// Rebuilds the whole list on every filter change and every bookmark change event.
    /// </summary>
    private void UpdateBookmarks()
    {
        
        if (CoreBase.Game.User.Bookmarks.Values.Count > 0)
        {
            if (_messageBlock != null)
            {
                _messageBlock.Clean();
                _messageBlock = null;
            }
            // The scroll is null after an earlier pass showed the message, so it is recreated and
            // subscribed again here.
            if (_scroll == null)
            {
                _scroll = new Scroll();
                _scroll.DisableInvisibleItems = true;
                _scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
                AddChild(_scroll, _vBottomBorderSpacingControl);
            }
            _scroll.CleanChilds();
            _scroll.ResetPosition();
            foreach (Bookmark data in CoreBase.Game.User.Bookmarks.Values)
            {
                // Example: with mask 10 (red 2 + purple 8), a bookmark of Type 3 tests bit 8 and
                // is shown, while Type 2 tests bit 4 and is skipped. With bit 1 set, every
                // bookmark passes.
                if ((_selectedFiltersMask & 1) > 0 ||
                    (_selectedFiltersMask & (1 << data.Type)) > 0)
                {
                    _scroll.AddChild(IoCSetup.Resolve<BookmarkItemContent>(data));    
                }
            }
            _scroll.Update();
        }

        // Also reached when bookmarks exist but none passed the filter. The scroll is unsubscribed
        // before it is cleaned and released.
        if (CoreBase.Game.User.Bookmarks.Values.Count == 0 || _scroll == null || _scroll.ChildCount == 0)
        {
            if (_scroll != null)
            {
                _scroll.ItemVisibleChanged -= ItemVisibleChangedHandler;
                _scroll.CleanChilds();
                _scroll.ResetPosition();
                _scroll.Clean(); 
                _scroll = null;
            }

            if (_messageBlock != null)
            {
                _messageBlock.Clean();
                _messageBlock = null;
            }
            // The message tells apart "nothing matches the filter" from "no bookmarks at all".
            string messageText = CoreBase.Game.User.Bookmarks.Values.Count > 0
                    ? Language.Bookmarks_Dialog.NoBookmarkMatchesParameters
                    : Language.Bookmarks_Dialog.NoBookmarksAreMade;
            _messageBlock = new WarningMessageBlock(messageText);
            AddChild(_messageBlock);
            _messageBlock.IsFlexibleHeight = true;
        }
        // Refreshes the quota block, then re-lays out this control and its parent after the
        // children changed.
        BookmarkQuantityUpdateHandler();
        Update();
        Parent.Update();
    }

    /// <summary>
    /// Creates or removes the row's BookmarkItem as it enters or leaves view and sets the row's
    /// Instance active to match. Other controls in the scroll are ignored.
    /// </summary>
    private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        BookmarkItemContent bookmarkItemContent = control as BookmarkItemContent;
        if (bookmarkItemContent == null)
            return;
        if (isVisible)
            bookmarkItemContent.Create();
        else
            bookmarkItemContent.Remove();
        bookmarkItemContent.Instance.SetActive(isVisible);
    }

    private void FilterClickHandler(int selectedFiltersMask)
    {
        _selectedFiltersMask = selectedFiltersMask;
        UpdateBookmarks();
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    private void BookmarkChangedHandler(UpdateTypes type, System.Collections.Generic.List<int> v)
    {
        UpdateBookmarks();
    }

    protected virtual void BookmarkQuantityUpdateHandler()
    {
        // Shown once the count is within five of the quota. Example: with a quota of 50, 45
        // bookmarks show it and 44 hide it.
        _bookmarksMoreItemsBlock.Visible = CoreBase.Game.User.Bookmarks.Values.Count >= CoreBase.Game.User.BookmarkQuantity - 5;
        _bookmarksMoreItemsBlock.UpdateBookmarks();
    }
}
