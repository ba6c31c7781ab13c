/*
 * Pages the alliance market purchase history from the server into a scroll list, with a load-more
 * tile at the end and a placeholder when the history is empty. CreateControls lays out spacing,
 * the info block, the list title and the scroll, subscribes to history and alliance events, and
 * requests the first page. Results arrive through AllianceMarketHistoryAdd, are sorted newest
 * first and appended. _currentStartIndex tracks how far requests have walked back from the end of
 * the history, and _itemsCount counts the rows received.
 */
using System;
using System.Collections.Generic;
using Data;
using UnityEngine;

public class AllianceMarketHistoryContent : VerticalDynamicContent
{
	protected Scroll _scroll;

	private AllianceMarketHistoryInfoBlock _topBar;

	private MailLoadMore _loadMore;

	private int _itemsCount;

	private int _currentStartIndex;

	protected DynamicControl _noHistory;

	private int HistoryCount
	{
		get
		{
			return CoreBase.Game.User.AllianceMarketHistoryCount;
		}
	}

	public AllianceMarketHistoryContent()
		: base("EmptyControlWithBackground", 768)
	{
		_layoutType = LayoutType.Vertical;
	}

	public override void Clean()
	{
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
		CoreBase.Game.AllianceManager.AllianceMarketHistoryAdd -= AllianceMarketHistoryAddHandler;
		base.Clean();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		TopBorder();
		AddSpacing();
		_topBar = new AllianceMarketHistoryInfoBlock();
		AddChild(_topBar);
		AddSmallSpacing();
		CreateScroll();
		AddSpacing();
		_itemsCount = 0;
		CoreBase.Game.AllianceManager.AllianceMarketHistoryAdd += AllianceMarketHistoryAddHandler;
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
		RequestMore();
	}

	protected virtual void TopBorder()
	{
	}

	protected virtual void AddSpacing()
	{
		AddChild(new VBorderSpacingControl(11));
	}

	protected virtual void AddSmallSpacing()
	{
		AddChild(new VBorderSpacingControl(3));
	}

	protected virtual void AddScrollSpacing()
	{
		_scroll.AddChild(new VBorderSpacingControl(3));
	}

	protected virtual void CreateScroll()
	{
		AddChild(new AllianceMarketHistoryListTitleBlock());
		AddSmallSpacing();
		_scroll = AddChild<Scroll>();
	}

	protected virtual void CreateHistoryTile()
	{
	}

	protected virtual void CleanHistoryTile()
	{
	}

	protected void RequestMore(int start = -1, int messagesCount = 0)
	{
		if (!CheckNoMore())
		{
			// Without an explicit count, pages of up to 70 walk down from the end. With 150
			// entries the requests are start 80 count 70, then start 10 count 70, then start 0
			// count 10, while _currentStartIndex goes 70, 140, 150.
			int num = ((messagesCount > 0) ? messagesCount : Mathf.Min(70, HistoryCount - _currentStartIndex));
			CoreBase.Server.Alliance.AllianceShopHistory((messagesCount <= 0) ? (HistoryCount - _currentStartIndex - num) : start, num);
			if (messagesCount == 0)
			{
				_currentStartIndex += num;
			}
			// With an explicit count the load-more tile is removed. Otherwise it stays while fewer
			// rows than HistoryCount have arrived, and it is marked waiting until FillItems clears
			// the flag.
			UpdateLoadMore(messagesCount != 0);
			if (_loadMore != null)
			{
				_loadMore.IsWaiting = true;
			}
		}
	}

	protected bool CheckNoMore()
	{
		// An empty history shows the placeholder, which is created once and reused, hides the
		// scroll and returns true so RequestMore sends nothing.
		if (HistoryCount == 0)
		{
			CreateHistoryTile();
			if (_noHistory == null)
			{
				_noHistory = AddChild(new NoBlock(Language.ClanStore_Dialog.YetWasntMadeAnyPurchase));
			}
			_noHistory.IsFlexibleHeight = true;
			_scroll.Visible = false;
			Update();
			return true;
		}
		CleanHistoryTile();
		if (_noHistory != null)
		{
			_noHistory.Clean();
			_noHistory = null;
		}
		// The scroll is refreshed only when returning from the empty state.
		if (!_scroll.Visible)
		{
			_scroll.Visible = true;
			_scroll.UpdatePosition();
			_scroll.Update();
		}
		return false;
	}

	protected void UpdateLoadMore(bool forceUpdate = false)
	{
		if (HistoryCount > _itemsCount && !forceUpdate)
		{
			if (_loadMore != null)
			{
				return;
			}
			_loadMore = _scroll.AddChild<MailLoadMore>();
			_loadMore.Clicked += LoadMoreHandler;
		}
		else
		{
			if (_loadMore == null)
			{
				return;
			}
			_loadMore.Clean();
			_loadMore = null;
		}
		Update();
	}

	protected void LoadMoreHandler()
	{
		RequestMore();
	}

	protected virtual void FillItems(List<AllianceMarketHistoryData> list)
	{
		// The offset is captured before rows are added and reapplied afterwards, so the view keeps
		// its position.
		int absoluteYOffset = _scroll.AbsoluteYOffset;
		LockUpdate();
		foreach (AllianceMarketHistoryData item in list)
		{
			_scroll.AddChild(IoCSetup.Resolve<AllianceMarketHistoryItem>(item), _loadMore);
			AddScrollSpacing();
			_itemsCount++;
		}
		UpdateLoadMore();
		if (_loadMore != null)
		{
			_loadMore.IsWaiting = false;
		}
		LockUpdate(false);
		_scroll.ScrollToPosition(absoluteYOffset);
		_scroll.Update();
	}

	protected void SortAndAddItems(List<AllianceMarketHistoryData> list)
	{
		if (_loadMore != null)
		{
			_loadMore.Clean();
			_loadMore = null;
		}
		if (_noHistory != null)
		{
			_noHistory.Clean();
			_noHistory = null;
		}
		// Orders each received batch by Date, newest first.
		list.Sort((AllianceMarketHistoryData x, AllianceMarketHistoryData y) => y.Date.CompareTo(x.Date));
		FillItems(list);
		UpdateLoadMore();
		CheckNoMore();
	}

	private void AllianceChangedHandler(UpdateTypes v)
	{
		if (v == UpdateTypes.Remove)
		{
			PanelManager.CloseAll();
		}
	}

	private void AllianceMarketHistoryAddHandler(AllianceMarketHistoryEventData v)
	{
		SortAndAddItems(v.Alliances);
	}
}
