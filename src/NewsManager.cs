using System.Collections.Generic;

/// <summary>
/// Relays the news pushes and keeps the unread count of Game.NewsStatusData in step: opening an
/// unread news counts it as read, reading all clears the count. Each page of news is handed on
/// newest first.
/// </summary>
public class NewsManager : BaseManager
{
    public event EmptyHandler NewsAdd;
    public event ParameterHandler<List<NewsData>> NewsList;
    public event ParameterHandler<int> NewsOpen;
    public event EmptyHandler ReadedNewsUpdate;
    public event EmptyHandler ReadAll;

    /// <summary>
    /// The news received so far, by id.
    /// </summary>
    private readonly Dictionary<int, NewsData> _news = new Dictionary<int, NewsData>();

    public NewsManager()
    {
        CoreBase.Server.News.NewsAdd += NewsAddHandler;
        CoreBase.Server.News.NewsList += NewsListHandler;
        CoreBase.Server.News.NewsOpen += NewsOpenHandler;
        CoreBase.Server.News.ReadAll += ReadAllHandler;
    }

    private void NewsAddHandler()
    {
        if (NewsAdd != null)
        {
            NewsAdd();
        }
    }

    private void NewsListHandler(List<NewsData> list)
    {
        list.Sort();
        foreach (NewsData news in list)
        {
            _news[news.Id] = news;
        }
        if (NewsList != null)
        {
            NewsList(list);
        }
    }

    /// <summary>
    /// Only a news not read before lowers the unread count.
    /// </summary>
    private void NewsOpenHandler(int id)
    {
        NewsData news;
        bool unread = !_news.TryGetValue(id, out news) || !news.Readed;
        if (news != null)
        {
            news.Readed = true;
        }
        if (unread && Game.NewsStatusData != null)
        {
            Game.NewsStatusData.ReadNew(id);
        }

        if (NewsOpen != null)
        {
            NewsOpen(id);
        }
        if (ReadedNewsUpdate != null)
        {
            ReadedNewsUpdate();
        }
    }

    private void ReadAllHandler()
    {
        foreach (NewsData news in _news.Values)
        {
            news.Readed = true;
        }
        if (Game.NewsStatusData != null)
        {
            Game.NewsStatusData.ReadAll();
        }
        if (ReadAll != null)
        {
            ReadAll();
        }
    }
}
