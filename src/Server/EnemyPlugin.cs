/*
 * Requests one user's statistics by id. The matching server message becomes a UserStatistic built
 * from the raw message data, which is raised through UserStatisticReceivedEvent when there is a
 * subscriber.
 */
using Data;
namespace Server
{
	public class EnemyPlugin : BasePlugin
	{
		public const string REQUEST_USER_STATISTIC 	= "act.stt";
		public const string USER_STATISTIC 			= "usr.stt";
		
		public EnemyPlugin(ServerController server) 
		{
			server.AddServerEventListener(USER_STATISTIC, new ServerController.ServerEventHandler(UserStatisticReceived));
		}
		
		public event ParameterHandler<UserStatistic> UserStatisticReceivedEvent;
		
		private void UserStatisticReceived(SocketEventData data)
		{
			if (UserStatisticReceivedEvent != null)
			{
				UserStatisticReceivedEvent(new UserStatistic(data.Data));
			}
		}
		
		/// <summary>
		/// The reply comes back under USER_STATISTIC, not under the request key.
		/// </summary>
		public void RequestUserStatistic(int userId)
		{
			SendAndWait(RequestBuilder.Build(REQUEST_USER_STATISTIC)
				.AddParam("uid", userId));
		}
	}
}
