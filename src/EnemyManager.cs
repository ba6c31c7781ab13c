using Data;

/// <summary>
/// Requests a player's statistics and hands each reply to StatisticReceived. Screens subscribe
/// before they request and drop the handler on the reply they wait for.
/// </summary>
public class EnemyManager : BaseManager
{
    public event ParameterHandler<UserStatistic> StatisticReceived;

    public EnemyManager()
    {
        CoreBase.Server.Enemy.UserStatisticReceivedEvent += UserStatisticReceivedHandler;
    }

    private void UserStatisticReceivedHandler(UserStatistic statistic)
    {
        if (StatisticReceived != null)
        {
            StatisticReceived(statistic);
        }
    }

    public void RequestStatistic(int userId)
    {
        CoreBase.Server.Enemy.RequestUserStatistic(userId);
    }

    public void RequestMyStatistics()
    {
        RequestStatistic(User.Id);
    }
}
