using Braredex.Vikings.Server.API.Dictionary;

namespace Server
{
	/// <summary>
	/// The game session: login on the game server, keep-alive ping, server time, tutorial steps,
	/// daily bonus, promo codes and maintenance notices. After the login the server sends the
	/// player's data and then GAME_STARTED.
	/// </summary>
	public class GamePlugin : BasePlugin
	{
		public const string AUTHENTICATE = "act.gau";
		public const string PING = "act.png";
		public const string GAME_STEP = "act.gst";
		public const string REQUEST_CHANGES = "act.chg";
		public const string DAILY_BONUS = "act.dbn";
		public const string PROMO_CODE = "act.prc";
		public const string ENGINEERING_WORKS_GIFT_CLAIM = "act.ewg";

		public const string GAME_STARTED = "gme.str";
		public const string USER_SESSION = "gme.ses";
		public const string SERVER_TIME = "gme.tim";
		public const string STUDY_LOCATION_POINT = "gme.stl";
		public const string USER_SESSIONS_COUNT = "gme.ssc";
		public const string PROMO_REWARD = "gme.prm";
		public const string ENGINEERING_WORKS_ALERT = "ewk.alr";
		public const string ENGINEERING_WORKS_GIFT_ADD = "ewk.gft";
		// The daily chest ("lct": the next chest's timer, "lcp": the presents just taken) and the
		// daily login bonus ("id": the bonus to take). No code of the first commit names these.
		public const string DAILY_BONUS_UPDATE = "dbn.upd";
		public const string DAILY_LOGIN_BONUS_ADD = "dlb.add";
		public const string GET_DAILY_LOGIN_BONUS = "act.dlb";

		public GamePlugin(ServerController server)
		{
			server.AddServerEventListener(GAME_STARTED, GameStartedHandler);
			server.AddServerEventListener(USER_SESSION, UserSessionHandler);
			server.AddServerEventListener(SERVER_TIME, ServerTimeHandler);
			server.AddServerEventListener(STUDY_LOCATION_POINT, StudyLocationPointHandler);
			server.AddServerEventListener(USER_SESSIONS_COUNT, UserSessionsCountHandler);
			server.AddServerEventListener(PROMO_REWARD, PromoRewardHandler);
			server.AddServerEventListener(ENGINEERING_WORKS_ALERT, EngineeringWorksAlertHandler);
			server.AddServerEventListener(ENGINEERING_WORKS_GIFT_ADD, EngineeringWorksGiftAddHandler);
			server.AddServerEventListener(DAILY_BONUS_UPDATE, d => { if (DailyBonusRecieved != null) DailyBonusRecieved(d); });
			server.AddServerEventListener(DAILY_LOGIN_BONUS_ADD, d => { if (DailyLoginBonusRecieved != null) DailyLoginBonusRecieved(d.GetInt("id")); });
		}

		public event EmptyHandler GameStarted;

		/// <summary>
		/// Carries the session id in "sid".
		/// </summary>
		public event ParameterHandler<SocketEventData> UserSession;

		/// <summary>
		/// Server time and server start time, in seconds.
		/// </summary>
		public event Parameter2Handler<int, int> ServerTimeRecieved;

		public event ParameterHandler<Point> StudyLocationPointRecieved;

		/// <summary>
		/// Carries the number of the player's sessions in "c".
		/// </summary>
		public event ParameterHandler<SocketEventData> UserSessionsCountRecieved;

		public event ParameterHandler<SocketEventData> PromoRewardRecieved;

		public event ParameterHandler<EngineeringWorksData> EngineeringWorksAlert;

		public event ParameterHandler<EngineeringWorksGiftData> EngineeringWorksGiftAdded;

		public event ParameterHandler<SocketEventData> DailyBonusRecieved;

		public event ParameterHandler<int> DailyLoginBonusRecieved;

		/// <summary>
		/// Logs in with the user id, token and server id the balancer gave.
		/// </summary>
		public void Authenticate()
		{
			var data = CoreBase.Game.BalancerData;
			SendAndWait(RequestBuilder.Build(AUTHENTICATE)
				.AddParam("uid", data.UserId)
				.AddParam("tn", data.Token)
				.AddParam("sid", data.ServerId));
		}

		/// <summary>
		/// Sent without waiting for a reply; any message from the server counts as the answer.
		/// </summary>
		public void Ping()
		{
			Send(RequestBuilder.Build(PING));
		}

		public void SendGameStep(int step)
		{
			Send(RequestBuilder.Build(GAME_STEP).AddParam("stp", step));
		}

		/// <summary>
		/// Asks for the state changed by timers that ran out; the server sends the changes.
		/// </summary>
		public void RequestChanges()
		{
			Send(RequestBuilder.Build(REQUEST_CHANGES));
		}

		public void RequestDailyBonus(CityType cityType)
		{
			SendAndWait(RequestBuilder.Build(DAILY_BONUS).AddParam("cid", (int)cityType));
		}

		public void GetDailyLoginBonus(int id)
		{
			SendAndWait(RequestBuilder.Build(GET_DAILY_LOGIN_BONUS).AddParam("id", id));
		}

		public void SendPromoCode(string code)
		{
			SendAndWait(RequestBuilder.Build(PROMO_CODE).AddParam("cd", code));
		}

		public void SendEngineeringWorksGiftClaim(int timerId)
		{
			SendAndWait(RequestBuilder.Build(ENGINEERING_WORKS_GIFT_CLAIM).AddParam("tid", timerId));
		}

		private void GameStartedHandler(SocketEventData data)
		{
			if (GameStarted != null)
			{
				GameStarted();
			}
		}

		private void UserSessionHandler(SocketEventData data)
		{
			if (UserSession != null)
			{
				UserSession(data);
			}
		}

		private void ServerTimeHandler(SocketEventData data)
		{
			if (ServerTimeRecieved != null)
			{
				ServerTimeRecieved(data.GetInt("t"), data.GetInt("st"));
			}
		}

		private void StudyLocationPointHandler(SocketEventData data)
		{
			if (StudyLocationPointRecieved != null)
			{
				StudyLocationPointRecieved(new Point(data.GetInt("x"), data.GetInt("y"), data.GetInt("kid")));
			}
		}

		private void UserSessionsCountHandler(SocketEventData data)
		{
			if (UserSessionsCountRecieved != null)
			{
				UserSessionsCountRecieved(data);
			}
		}

		private void PromoRewardHandler(SocketEventData data)
		{
			if (PromoRewardRecieved != null)
			{
				PromoRewardRecieved(data);
			}
		}

		private void EngineeringWorksAlertHandler(SocketEventData data)
		{
			if (EngineeringWorksAlert != null)
			{
				EngineeringWorksAlert(new EngineeringWorksData(data.Data));
			}
		}

		private void EngineeringWorksGiftAddHandler(SocketEventData data)
		{
			if (EngineeringWorksGiftAdded != null)
			{
				EngineeringWorksGiftAdded(new EngineeringWorksGiftData(data.Data));
			}
		}
	}
}
