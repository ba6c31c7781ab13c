/// <summary>
/// The news (PanelManager.OpenNews): the list, and a chosen item in full with buttons to the
/// previous and next ones. Back returns from an item to the list.
/// </summary>
public class NewsPanel : CaptionPanel
{
	/// <summary>
	/// The list is created once and only hidden while an item is shown, so its rows and order stay
	/// available for the previous and next lookups.
	/// </summary>
	private NewsList _list;
	private NewsNavigationBlock _navigation;
	private NewsDetailsBlock _details;
	/// <summary>
	/// This is the item shown in full, and it is null while the list is shown. Back uses it to
	/// decide whether to return to the list.
	/// </summary>
	private NewsData _current;

	protected override void CreateControls()
	{
		base.CreateControls();
		DontCleanPanel = true;
		Caption = Language.News.Win_Name;
		_list = AddChild(IoCSetup.Resolve<NewsList>());
		// Rows raise their selection through the list. Clean removes this handler again.
		_list.NewsItemSelected += NewsItemSelectedHandler;
	}

	public override void Clean()
	{
		if (_list != null)
		{
			_list.NewsItemSelected -= NewsItemSelectedHandler;
		}
		// This also cleans the detail blocks, and it does nothing when no item was opened.
		CloseDetails();
		_list = null;
		base.Clean();
	}

	public override bool Back()
	{
		// Returning false leaves the back step to the caller. That happens when the panel was
		// opened to close directly or when it already shows the list.
		if (Data.IsClose || _current == null)
		{
			return false;
		}
		CloseDetails();
		_list.Visible = true;
		Update();
		return true;
	}

	private void NewsItemSelectedHandler(NewsItemBlock item)
	{
		// The navigation and detail blocks are created together on the first selection and reused
		// for later ones. CloseDetails always drops them together.
		if (_details == null)
		{
			_navigation = AddChild(new NewsNavigationBlock());
			_navigation.PrevClicked += PrevClickedHandler;
			_navigation.NextClicked += NextClickedHandler;
			_details = AddChild(IoCSetup.Resolve<NewsDetailsBlock>());
		}
		_list.Visible = false;
		ShowNews(item.NewsData);
	}

	private void ShowNews(NewsData news)
	{
		_current = news;
		// The opening is reported only for unread items. Readed is not changed here.
		if (!news.Readed)
		{
			CoreBase.Server.News.RequestNewsOpen(news.Id);
		}
		_details.Show(news);
		// The buttons follow the item's neighbours in the list, so the first item has Previous
		// disabled and the last has Next disabled.
		_navigation.IsPrevEnabled = _list.GetPreviousItem(news) != null;
		_navigation.IsNextEnabled = _list.GetNextItem(news) != null;
		Update();
	}

	private void PrevClickedHandler()
	{
		// A click that arrives after the details were closed finds no current item and does
		// nothing.
		var item = _current != null ? _list.GetPreviousItem(_current) : null;
		if (item != null) ShowNews(item.NewsData);
	}

	private void NextClickedHandler()
	{
		var item = _current != null ? _list.GetNextItem(_current) : null;
		if (item != null) ShowNews(item.NewsData);
	}

	private void CloseDetails()
	{
		_current = null;
		if (_navigation != null)
		{
			// The handlers are removed before cleaning, so the old block cannot call into this
			// panel afterwards.
			_navigation.PrevClicked -= PrevClickedHandler;
			_navigation.NextClicked -= NextClickedHandler;
			_navigation.Clean();
			_navigation = null;
		}
		if (_details != null)
		{
			_details.Clean();
			_details = null;
		}
	}
}
