/*
 * Shows news in a scroll, one page at a time. On creation it subscribes to the news manager's list
 * and open events and requests the first page. Each page that arrives is appended to _newsList,
 * and only the new entries get NewsItemBlocks; a load-more control at the end requests the next
 * page, starting at the current count. _newsList and _newsItemBlocks grow in the same order, and
 * previous/next lookups walk the block list. Opening a news item or calling ReadAll marks the data
 * as read and hides each block's effect. An empty-list message replaces the scroll while nothing
 * has loaded.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class NewsList : DynamicControl
{
    /// <summary>
    /// Page size, used both for the first request and for every load-more request.
    /// </summary>
    public const int NEWS_COUNT_PER_PAGE = 15;

    private readonly LinkedList<NewsItemBlock> _newsItemBlocks;

    private Scroll _scroll;
    private List<NewsData> _openedNewsList;
    private List<NewsData> _newsList;
    private NewsLoadMore _loadMore;
    private MessageBlock _message;

    public NewsList()
        : base(null)
    {
        IsFlexibleHeight = true;
        _newsItemBlocks = new LinkedList<NewsItemBlock>();
    }

    public event ParameterHandler<NewsItemBlock> NewsItemSelected;

    public int LoadedNewsCount
    {
        get
        {
            return _newsList.Count;
        }
    }

    public override void Clean()
    {
        // Handlers are removed before base.Clean, so no news event reaches this list during or
        // after teardown.
        CoreBase.Game.NewsManager.NewsList -= NewsListHandler;
        CoreBase.Game.NewsManager.NewsOpen -= NewsOpenHandler;

        if (_loadMore != null)
        {
            _loadMore.Clicked -= LoadMoreHandler;
        }

        base.Clean();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CoreBase.Game.NewsManager.NewsList += NewsListHandler;
        CoreBase.Game.NewsManager.NewsOpen += NewsOpenHandler;

        CoreBase.Server.News.RequestNewsList(0, NEWS_COUNT_PER_PAGE);

        _message = IoCSetup.Resolve<HospitalMessageBlock>(Language.News.NoNews);
        _message.IsFlexibleHeight = true;
        AddChild(_message);
        _message.Visible = false;

        _scroll = new Scroll();
        _newsList = new List<NewsData>();
        AddChild(_scroll);
    }

    private void UpdateEmptyMessage()
    {
        _message.Visible = _newsList.Count == 0;
        _scroll.Visible = !_message.Visible;
    }

    /// <summary>
    /// Marks every data entry with this id as read and hides the effect on every block that shows
    /// it.
    /// </summary>
    private void NewsOpenHandler(int id)
    {
        for (int i = 0; i < _newsList.Count; i++)
        {
            if (_newsList[i].Id == id)
            {
                _newsList[i].Readed = true;
            }
        }

        foreach (NewsItemBlock newsItemBlock in _newsItemBlocks)
        {
            if (newsItemBlock.NewsData.Id == id)
            {
                newsItemBlock.EffectVisible = false;
            }
        }
    }

    private void NewsListHandler(List<NewsData> list)
    {
        // The position is saved under the empty key and restored after the rebuild, so appending a
        // page keeps the view in place. The old load-more is removed before items are added, so
        // the new one ends up after them.
        _scroll.SavePosition(string.Empty);
        ClearLoadMore();
        _newsList.AddRange(list);
        AddNewsItems();
        AddLoadMore();
        _scroll.RestorePosition(string.Empty);
        _scroll.ErasePosition(string.Empty);

        UpdateEmptyMessage();
    }

    private void AddLoadMore()
    {
        // Example: with NewsCount 40 and 30 loaded, a button is added; with 40 loaded, it is not.
        // No button is added while nothing has loaded.
        if (CoreBase.Game.NewsStatusData.NewsCount == _newsList.Count || _newsList.Count == 0)
        {
            return;
        }

        _loadMore = new NewsLoadMore(Language.Mail_Dialog.ShowFullList);
        _scroll.AddChild(_loadMore);
        _loadMore.Clicked += LoadMoreHandler;
    }

    private void ClearLoadMore()
    {
        if (_loadMore == null)
        {
            return;
        }

        _loadMore.Clicked -= LoadMoreHandler;
        _loadMore.Clean();
        _loadMore = null;
    }

    private void LoadMoreHandler()
    {
        // Example: with 15 items loaded, this requests offset 15 and count 15.
        CoreBase.Server.News.RequestNewsList(_newsList.Count, NEWS_COUNT_PER_PAGE);
    }

    private void AddNewsItems()
    {
        if (_newsList.Count == 0)
        {
            return;
        }

        // Starts at the current block count, so only newly appended data gets a block. Example: 15
        // blocks and 30 data entries create blocks for indices 15 through 29.
        for (int i = _newsItemBlocks.Count; i < _newsList.Count; i++)
        {
            NewsItemBlock newsItemBlock = new NewsItemBlock(_newsList[i]);
            _scroll.AddChild(newsItemBlock);
            // Padding is added after every item; subclasses may override it.
            AddItemsBottomPadding();
            _newsItemBlocks.AddLast(newsItemBlock);
            newsItemBlock.NewsItemSelected += NewsItemSelectedHandler;
        }
    }

    /// <summary>
    /// Each subclass may have own bottom padding
    /// </summary>
    protected virtual void AddItemsBottomPadding()
    {
        _scroll.AddChild(new VBorderSpacingControl(1));
    }

    private void NewsItemSelectedHandler(NewsItemBlock v)
    {
        if (NewsItemSelected != null)
        {
            NewsItemSelected(v);
        }
    }

    /// <summary>
    /// Matches the block whose NewsData is this same reference and returns the block before it.
    /// Returns null if there is no match or the match is first.
    /// </summary>
    public NewsItemBlock GetPreviousItem(NewsData newsItemData)
    {
        LinkedListNode<NewsItemBlock> node;

        foreach (NewsItemBlock _newsItemBlock in _newsItemBlocks)
        {
            if (_newsItemBlock.NewsData != newsItemData)
            {
                continue;
            }

            node = _newsItemBlocks.Find(_newsItemBlock);
            if (node.Previous != null)
            {
                return node.Previous.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Mirror of GetPreviousItem; returns the following block, or null if there is no match or the
    /// match is last.
    /// </summary>
    public NewsItemBlock GetNextItem(NewsData newsItemData)
    {
        LinkedListNode<NewsItemBlock> node;

        foreach (NewsItemBlock _newsItemBlock in _newsItemBlocks)
        {
            if (_newsItemBlock.NewsData != newsItemData)
            {
                continue;
            }

            node = _newsItemBlocks.Find(_newsItemBlock);
            if (node.Next != null)
            {
                return node.Next.Value;
            }
        }

        return null;
    }

    public void ReadAll()
    {
        for (int i = 0; i < _newsList.Count; i ++)
        {
            _newsList[i].Readed = true;
        }

        foreach (NewsItemBlock newsItemBlock in _newsItemBlocks)
        {
            newsItemBlock.EffectVisible = false;
        }
    }
}

/// <summary>
/// Load-more control for the news list, with fixed localized loading text.
/// </summary>
public class NewsLoadMore : LoadMoreControl
{
    public NewsLoadMore(string text)
        : base(text, Language.Mail_Dialog.LoadingMessages)
    {
    }
}
