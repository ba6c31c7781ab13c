/// <summary>
/// An analytics tracker: CoreBase.GoogleAnalytics. Every caller checks it for null, and the client
/// leaves it null, so no event is sent anywhere.
/// </summary>
public interface IAnalytics
{
    void LogEvent(string category, string action, string label = "", long value = 0);
}
