/*
 * Requests rating tables from the server and passes incoming rating messages to subscribers. All
 * command and message names are private, so callers use only the three request methods and the
 * Ratings and UserRatings events. The request methods return nothing, and incoming data is
 * surfaced only through those events.
 */
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;

namespace Server {
	public class RatingPlugin : BasePlugin {
		#region Constants

		private const string RATINGS_COMMAND = "act.rtn";
		private const string USER_RATING_COMMAND = "act.rus";
		private const string FILTERED_RATINGS_COMMAND = "act.art";

		private const string RATINGS_MESSAGE = "rtn.rnt";
		private const string USER_RATING_MESSAGE = "rtn.usr";

		#endregion

		public RatingPlugin(ServerController server) {
			server.AddServerEventListener(RATINGS_MESSAGE, RatingsHandler);
			server.AddServerEventListener(USER_RATING_MESSAGE, UserRatingsHandler);
		}

		public event ParameterHandler<RatingsEventData> Ratings;
		public event ParameterHandler<UserRatingsEventData> UserRatings;

		/// <summary>
		/// Both handlers skip building their event data when nobody subscribes.
		/// </summary>
		void RatingsHandler(SocketEventData data) {
			if (Ratings != null) {
				Ratings(new RatingsEventData(data));
			}
		}

		void UserRatingsHandler(SocketEventData data) {
			if (UserRatings != null) {
				UserRatings(new UserRatingsEventData(data));
			}
		}

		/// <summary>
		/// Both enums are sent as their integer values. from and count pass through unchanged under
		/// "f" and "c".
		/// </summary>
		public void GetRatings(RatingType type, RatingPeriodType period, int from, int count) {
			SendAndWait(RequestBuilder.Build(RATINGS_COMMAND)
				.AddParam("rid", (int)type)
				.AddParam("pid", (int)period)
				.AddParam("f", from)
				.AddParam("c", count)
				);
		}

		/// <summary>
		/// Sends the filter text under "n" with the same "f" and "c" keys. No rating type or period
		/// is sent.
		/// </summary>
		public void GetFilteredRatings(string filter, int from, int count) {
			SendAndWait(RequestBuilder.Build(FILTERED_RATINGS_COMMAND)
				.AddParam("n", filter)
				.AddParam("f", from)
				.AddParam("c", count)
				);
		}

		/// <summary>
		/// Sends only the period, as an integer.
		/// </summary>
		public void GetUserRating(RatingPeriodType period) {
			SendAndWait(RequestBuilder.Build(USER_RATING_COMMAND)
				.AddParam("pid", (int)period)
				);
		}
	}
}
