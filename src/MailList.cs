/*
 * Shows a scrollable, paged list of mail dialogs for one mail group, keeps a selection bar in step
 * with checked rows, and sends reads and deletions to the server. Subclasses supply the group, the
 * total count and row creation. CreateControls builds the scroll and control bar, subscribes to
 * the mail counter and makes the first page request. AddItems, SortAndAddItems and UpdateItems
 * turn lists of mail data into rows. A load-more row and a no-letters block appear or vanish as
 * MailCount compares with the rows shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class MailList : DynamicControl
{
	/// <summary>
	/// Number of mails already requested or shown from the end of the total; RequestMore uses it to
	/// page further back, and it is mirrored into Data as "currentStartIndex".
	/// </summary>
	protected int _currentStartIndex;

	protected Scroll _scroll;

	protected MailLoadMore _loadMore;

	protected DynamicControl _noMail;

	protected MailControlBlock _mailControl;

	/// <summary>
	/// Rows added by AddItems minus rows removed by RemoveHandler; UpdateLoadMore compares it with
	/// MailCount.
	/// </summary>
	private int _itemsCount;

	/// <summary>
	/// Count seen at the previous counter change, used to tell whether mail was added, removed or
	/// unchanged.
	/// </summary>
	private int _lastMailCount;

	private IMailListHelper _helper;

	protected virtual MailGroup MailGroup
	{
		get
		{
			return MailGroup.All;
		}
	}

	protected virtual int MailCount
	{
		get
		{
			return 0;
		}
	}

	public event ParameterHandler<Data.MailData> MailSelected;

	public event ParameterHandler<bool> MailControlVisibilityChanged;

	public MailList()
		: base(null)
	{
	}

	protected virtual MailListItem CreateItem(Data.MailData data)
	{
		return null;
	}

	/// <summary>
	/// Walks rows in order and remembers the last mail row seen; when the current key is found,
	/// that remembered row is returned. The first row, or a key not present, gives null. Non-mail
	/// children such as the load-more row are skipped.
	/// </summary>
	public Data.MailData GetPrev(Data.MailData current)
	{
		Data.MailData result = null;
		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			MailListItem mailListItem = _scroll.GetChild(i) as MailListItem;
			if (!(mailListItem == null))
			{
				if (mailListItem.Mail.Key == current.Key)
				{
					return result;
				}
				result = mailListItem.Mail;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first mail row after the one with the current key; null when that key is last or
	/// absent.
	/// </summary>
	public Data.MailData GetNext(Data.MailData current)
	{
		bool flag = false;
		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			MailListItem mailListItem = _scroll.GetChild(i) as MailListItem;
			if (!(mailListItem == null))
			{
				if (mailListItem.Mail.Key == current.Key)
				{
					flag = true;
					continue;
				}
				if (!flag)
				{
					continue;
				}
				return mailListItem.Mail;
			}
		}
		return null;
	}

	/// <summary>
	/// Cleans only the first row with the key; the server call is made even when nothing matched,
	/// with an empty list. _itemsCount is not changed here.
	/// </summary>
	public void RemoveByKey(string key)
	{
		List<string> list = new List<string>();
		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			MailListItem mailListItem = _scroll.GetChild(i) as MailListItem;
			if (mailListItem == null)
			{
				continue;
			}
			if (mailListItem.Mail.Key != key)
			{
				continue;
			}
			list.Add(mailListItem.Mail.Key);
			mailListItem.Clean();
			break;
		}
		CoreBase.Server.Mail.RemoveKeys(MailGroup, list);
		_mailControl.CheckedCount = 0;
		_mailControl.UpdateState();
		HandleMailControlVisiblityChange();
	}

	/// <summary>
	/// Marks the matching row read; the server is told only while the stored mail is still unread,
	/// so repeated calls send nothing more.
	/// </summary>
	public void UpdateItem(Data.MailData data)
	{
		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			MailListItem mailListItem = _scroll.GetChild(i) as MailListItem;
			if (!(mailListItem == null) && mailListItem.Mail.Key == data.Key)
			{
				if (mailListItem.Mail.Unread)
				{
					mailListItem.Mail.Unread = false;
					CoreBase.Server.Mail.MarkRead(MailGroup, mailListItem.Mail.Key);
				}
				mailListItem.Unread = false;
				break;
			}
		}
	}

	public override void Clean()
	{
		// Unsubscribes from the shared mail manager before base cleanup so counter changes no
		// longer reach this list.
		CoreBase.Game.MailManager.CounterChanged -= MailCounterChangedHandler;
		MailControlVisibilityChanged = null;
		base.Clean();
	}

	/// <summary>
	/// Children are added in layout order: top border, scroll, scroll border, then the control bar.
	/// The count baseline is taken before subscribing and before the first RequestMore.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		_helper = IoCSetup.Resolve<IMailListHelper>();
		_itemsCount = 0;
		base.IsFlexibleHeight = (base.IsFlexibleWidth = true);
		_helper.AddTopBorder(this);
		_scroll = AddChild<Scroll>();
		_scroll.DisableInvisibleItems = true;
		_scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
		_helper.AddScrollBorder(this);
		_mailControl = AddChild<MailControlBlock>();
		_mailControl.Type = MailControlBlock.Types.Dialogs;
		_mailControl.MarkRead += MarkReadHandler;
		_mailControl.Remove += RemoveHandler;
		_mailControl.Uncheck += UncheckHandler;
		_mailControl.CheckAll += CheckAllHandler;
		HandleMailControlVisiblityChange();
		_scroll.ResetPosition();
		_lastMailCount = MailCount;
		CoreBase.Game.MailManager.CounterChanged += MailCounterChangedHandler;
		RequestMore();
	}

	/// <summary>
	/// Ignored before creation. Mails of another group, and mails for which CreateItem returns
	/// null, are skipped. Updates are locked around the batch so layout runs once at the end.
	/// </summary>
	protected void AddItems(IEnumerable list)
	{
		if (!base.IsCreated)
		{
			return;
		}
		LockUpdate(true);
		AddTopScrollSpacing();
		foreach (object item in list)
		{
			Data.MailData mailData = item as Data.MailData;
			if (mailData == null)
			{
				continue;
			}
			if (mailData.Group != MailGroup)
			{
				continue;
			}
			MailListItem mailListItem = CreateItem(mailData);
			if (mailListItem == null)
			{
				continue;
			}
			mailListItem.MailSelected += MailSelectedHandler;
			mailListItem.MailChecked += MailCheckedHandler;
			// Inserting before _loadMore keeps the load-more row below the mail rows.
			_scroll.AddChild(mailListItem, _loadMore);
			AddItemsSeparator();
			_itemsCount++;
		}
		UpdateLoadMore();
		if (_loadMore != null)
		{
			_loadMore.IsWaiting = false;
		}
		LockUpdate(false);
		_scroll.ResetPosition();
	}

	protected virtual void AddTopScrollSpacing()
	{
	}

	protected virtual void AddItemsSeparator()
	{
	}

	/// <summary>
	/// Merges fresh mail at the top: a row with the same key is moved to position 0 and refreshed,
	/// otherwise a new row goes in at 0 and _currentStartIndex grows by one so later pages skip it.
	/// The no-mail block is removed first.
	/// </summary>
	protected void UpdateItems(IEnumerable list)
	{
		if (_noMail != null)
		{
			_noMail.Clean();
		}
		_noMail = null;
		bool flag = false;
		foreach (object item in list)
		{
			Data.MailData mailData = item as Data.MailData;
			if (mailData == null)
			{
				continue;
			}
			if (mailData.Group != MailGroup)
			{
				continue;
			}
			bool flag2 = false;
			for (int i = 0; i < _scroll.ChildCount; i++)
			{
				MailListItem mailListItem = _scroll.GetChild(i) as MailListItem;
				if (!(mailListItem == null) && !(mailListItem.Mail.Key != mailData.Key))
				{
					_scroll.SetChildPosition(mailListItem, 0);
					mailListItem.UpdateMail(mailData);
					flag2 = true;
					break;
				}
			}
			if (flag2)
			{
				continue;
			}
			// The scroll is reset only if a new row arrived while the offset was below 90, so a
			// view scrolled further down keeps its place.
			flag |= _scroll.AbsoluteYOffset < 90;
			_currentStartIndex++;
			Data.Set("currentStartIndex", _currentStartIndex);
			MailListItem mailListItem2 = CreateItem(mailData);
			mailListItem2.MailSelected += MailSelectedHandler;
			mailListItem2.MailChecked += MailCheckedHandler;
			_scroll.AddChild(mailListItem2, 0);
			AddItemsSeparator();
		}
		UpdateLoadMore();
		Update();
		if (flag)
		{
			_scroll.ResetPosition();
		}
	}

	/// <summary>
	/// Builds the full set for a rebuild: a copy of the input kept to this group, plus each current
	/// row whose key is not in it. Returns empty without merging when no input mail is in the
	/// group.
	/// </summary>
	private List<T> GetAddItems<T>(List<T> list) where T : Data.MailData
	{
		list = new List<T>(list);
		for (int num = list.Count - 1; num >= 0; num--)
		{
			T val = list[num];
			if (val.Group != MailGroup)
			{
				list.RemoveAt(num);
			}
		}
		if (list.Count == 0)
		{
			return list;
		}
		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			MailListItem mailListItem = _scroll.GetChild(i) as MailListItem;
			if (mailListItem == null)
			{
				continue;
			}
			bool flag = false;
			for (int num2 = list.Count - 1; num2 >= 0; num2--)
			{
				if (list[num2].Key != mailListItem.Mail.Key)
				{
					continue;
				}
				flag = true;
				break;
			}
			if (!flag)
			{
				list.Add(mailListItem.Mail as T);
			}
		}
		// Newest date first; equal dates fall back to descending key, e.g. keys "a" and "b" with
		// the same date sort "b" first.
		list.Sort((T x, T y) => (!(y.Date != x.Date)) ? y.Key.CompareTo(x.Key) : y.Date.CompareTo(x.Date));
		return list;
	}

	/// <summary>
	/// Rebuilds all rows from the merged set while keeping the view: the scroll position is read
	/// before clearing and restored after re-adding. Load-more and no-mail are destroyed first so
	/// the later calls recreate them as needed; checks and the row count start from zero.
	/// </summary>
	protected void SortAndAddItems<T>(List<T> list) where T : Data.MailData
	{
		list = GetAddItems(list);
		if (list.Count == 0)
		{
			return;
		}
		int scrollAbsolutePosition = _scroll.ScrollAbsolutePosition;
		LockUpdate(true);
		if (_loadMore != null)
		{
			_loadMore.Clean();
			_loadMore = null;
		}
		if (_noMail != null)
		{
			_noMail.Clean();
			_noMail = null;
		}
		_scroll.CleanChilds();
		_itemsCount = 0;
		_mailControl.CheckedCount = 0;
		_mailControl.UpdateState();
		HandleMailControlVisiblityChange();
		AddItems(list);
		UpdateLoadMore();
		CheckNoMore();
		LockUpdate(false);
		_scroll.ScrollToPosition(scrollAbsolutePosition);
	}

	/// <summary>
	/// With no count given, asks for up to 20 mails counting back from the end of the total. E.g.
	/// MailCount 45: first call asks start 25, count 20; next start 5, count 20; then start 0,
	/// count 5. An explicit count requests that range and leaves the index alone. Nothing is sent
	/// when MailCount is zero.
	/// </summary>
	protected void RequestMore(int start = -1, int messagesCount = 0)
	{
		if (!CheckNoMore())
		{
			int num = ((messagesCount <= 0) ? Mathf.Min(20, MailCount - _currentStartIndex) : messagesCount);
			CoreBase.Server.Mail.RequestDialogs(MailGroup, (messagesCount <= 0) ? (MailCount - _currentStartIndex - num) : start, num);
			if (messagesCount == 0)
			{
				_currentStartIndex += num;
				Data.Set("currentStartIndex", _currentStartIndex);
			}
			// For explicit ranges the forced update removes the load-more row; otherwise a
			// remaining row shows its waiting state.
			UpdateLoadMore(messagesCount != 0);
			if (_loadMore != null)
			{
				_loadMore.IsWaiting = true;
			}
		}
	}

	/// <summary>
	/// Keeps a load-more row only while MailCount exceeds the rows added and no force is given,
	/// otherwise removes it; Update runs only when the row was created or removed.
	/// </summary>
	protected void UpdateLoadMore(bool forceUpdate = false)
	{
		if (MailCount > _itemsCount && !forceUpdate)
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

	/// <summary>
	/// When MailCount is zero, hides the scroll behind a no-letters block and returns true;
	/// otherwise removes the block and, only if the scroll was hidden, shows and repositions it.
	/// </summary>
	protected bool CheckNoMore()
	{
		if (MailCount == 0)
		{
			if (_noMail == null)
			{
				_noMail = AddChild(new NoBlock(Language.Mail_Dialog.NoLetters), _mailControl);
			}
			_noMail.IsFlexibleHeight = true;
			_scroll.Visible = false;
			Update();
			return true;
		}
		if (_noMail != null)
		{
			_noMail.Clean();
			_noMail = null;
		}
		if (!_scroll.Visible)
		{
			_scroll.Visible = true;
			_scroll.UpdatePosition();
			_scroll.Update();
		}
		return false;
	}

	/// <summary>
	/// Sets every mail row's check and puts the number of rows in the control bar, or zero when
	/// unchecking.
	/// </summary>
	protected void CheckAll(bool check)
	{
		int num = 0;
		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			MailListItem mailListItem = _scroll.GetChild(i) as MailListItem;
			if (!(mailListItem == null))
			{
				num++;
				mailListItem.IsChecked = check;
			}
		}
		_mailControl.CheckedCount = ((!check) ? 0 : num);
		_mailControl.MarkReadEnabled = IsAnyItemUnreadAndChecked();
		_mailControl.UpdateState();
		HandleMailControlVisiblityChange();
	}

	/// <summary>
	/// Chooses a refetch range from the count change: on a drop the last 20, on no change the last
	/// one, on a rise only the new tail. E.g. 30 to 33 asks start 30, count 3; 30 to 28 asks start
	/// 8, count 20; 30 to 30 asks start 29, count 1.
	/// </summary>
	protected void MailCounterChangedHandler(Data.MailCounterData data)
	{
		if (data.Group != MailGroup)
		{
			return;
		}
		if (_lastMailCount > MailCount)
		{
			RequestMore(Mathf.Max(MailCount - 20, 0), 20);
		}
		else if (_lastMailCount == MailCount)
		{
			RequestMore(MailCount - 1, 1);
		}
		else
		{
			RequestMore(_lastMailCount, MailCount - _lastMailCount);
		}
		_lastMailCount = MailCount;
	}

	protected void LoadMoreHandler()
	{
		RequestMore();
	}

	/// <summary>
	/// Marks checked unread rows read locally first, then sends them in one batch, which may be
	/// empty.
	/// </summary>
	protected void MarkReadHandler()
	{
		List<string> list = new List<string>();
		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			MailListItem mailListItem = _scroll.GetChild(i) as MailListItem;
			if (mailListItem != null && mailListItem.IsChecked && mailListItem.Mail.Unread)
			{
				list.Add(mailListItem.Mail.Key);
				mailListItem.Unread = (mailListItem.Mail.Unread = false);
			}
		}
		_mailControl.MarkReadEnabled = IsAnyItemUnreadAndChecked();
		_mailControl.UpdateState();
		HandleMailControlVisiblityChange();
		CoreBase.Server.Mail.MarkRead(MailGroup, list);
	}

	/// <summary>
	/// Stepping i back after each clean revisits the slot, because the next row moves into it once
	/// the cleaned row leaves the child list. When no rows remain the control bar is hidden.
	/// </summary>
	protected void RemoveHandler()
	{
		List<string> list = new List<string>();
		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			MailListItem mailListItem = _scroll.GetChild(i) as MailListItem;
			if (mailListItem != null && mailListItem.IsChecked)
			{
				list.Add(mailListItem.Mail.Key);
				mailListItem.Clean();
				_itemsCount--;
				int num = i;
				i = num - 1;
			}
		}
		CoreBase.Server.Mail.RemoveKeys(MailGroup, list);
		_mailControl.CheckedCount = 0;
		_mailControl.UpdateState();
		if (_itemsCount < 1)
		{
			_mailControl.Visible = false;
		}
		HandleMailControlVisiblityChange();
	}

	protected void UncheckHandler()
	{
		CheckAll(false);
		_mailControl.Visible = false;
		HandleMailControlVisiblityChange();
	}

	/// <summary>
	/// Toggles, so a second press unchecks all rows.
	/// </summary>
	protected void CheckAllHandler()
	{
		_mailControl.IsAllChecked = !_mailControl.IsAllChecked;
		CheckAll(_mailControl.IsAllChecked);
	}

	protected void FireMailSelected(Data.MailData mail)
	{
		if (this.MailSelected != null)
		{
			this.MailSelected(mail);
		}
	}

	/// <summary>
	/// Selection fires before the unread flag is cleared, so listeners still see the mail as
	/// unread. The mark-read state is recomputed only for a checked row, since only checked rows
	/// count.
	/// </summary>
	private void MailSelectedHandler(MailListItem item)
	{
		FireMailSelected(item.Mail);
		item.Mail.Unread = (item.Unread = false);
		if (item.IsChecked)
		{
			_mailControl.MarkReadEnabled = IsAnyItemUnreadAndChecked();
			_mailControl.UpdateState();
		}
	}

	private void MailCheckedHandler(MailListItem item)
	{
		_mailControl.CheckedCount += (item.IsChecked ? 1 : (-1));
		// All-checked needs a nonzero count equal to _itemsCount, e.g. with 3 rows checking the
		// third gives 3 == 3.
		_mailControl.IsAllChecked = _mailControl.CheckedCount != 0 && _mailControl.CheckedCount == _itemsCount;
		_mailControl.MarkReadEnabled = IsAnyItemUnreadAndChecked();
		_mailControl.UpdateState();
		HandleMailControlVisiblityChange();
	}

	private bool IsAnyItemUnreadAndChecked()
	{
		List<MailListItem> childs = _scroll.GetChilds<MailListItem>();
		for (int num = childs.Count - 1; num >= 0; num--)
		{
			MailListItem mailListItem = childs[num];
			if (mailListItem.IsChecked && mailListItem.Unread)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The scroll reports these because DisableInvisibleItems is on; only mail rows react, by
	/// hiding their content.
	/// </summary>
	private void ItemVisibleChangedHandler(DynamicControl control, bool visible)
	{
		MailListItem mailListItem = control as MailListItem;
		if (mailListItem != null)
		{
			mailListItem.SetContentVisible(visible);
		}
	}

	private void HandleMailControlVisiblityChange()
	{
		if (this.MailControlVisibilityChanged != null)
		{
			// Listeners get true when the control bar is hidden.
			this.MailControlVisibilityChanged(!_mailControl.Visible);
		}
	}
}
