/*
 * Keeps the client's news state in step with the server. Incoming events either replace the global
 * news status or raise events carrying parsed data. The request methods ask the server to open one
 * item, fetch part of the list, or mark everything read. The only stored state is the write to
 * CoreBase.Game.NewsStatusData.
 */
using System.Collections.Generic;
using SimpleJson;

namespace Server {
	public class NewsPlugin : BasePlugin {
		public const string NEWS_ADD = "nws.add";
		public const string NEWS_OPEN = "nws.opn";
		public const string NEWS_LIST = "nws.lst";
		public const string READ_ALL = "nws.all";

		public event ParameterHandler<int> NewsOpen;
		public event ParameterHandler<List<NewsData>> NewsList;
		public event EmptyHandler NewsAdd;
		public event EmptyHandler ReadAll;

		public const string NEWS_OPEN_ACTION = "act.onw";
		public const string NEWS_LIST_ACTION = "act.lnw";
		public const string READ_ALL_ACTION = "act.anw";

		public NewsPlugin(ServerController server) {
			server.AddServerEventListener(NEWS_ADD, NewsAddHandler);
			server.AddServerEventListener(NEWS_OPEN, NewsOpenHandler);
			server.AddServerEventListener(NEWS_LIST, NewsListHandler);
			server.AddServerEventListener(READ_ALL, ReadAllHandler);
		}

		void ReadAllHandler(SocketEventData data) {
			if (ReadAll != null) {
				ReadAll();
			}
		}

		/// <summary>
		/// The status is replaced before NewsAdd fires, so subscribers reading
		/// CoreBase.Game.NewsStatusData see the new value. The replacement happens even when nobody
		/// subscribes.
		/// </summary>
		void NewsAddHandler(SocketEventData data) {
			CoreBase.Game.NewsStatusData = new NewsStatusData(data.Data);
			if (NewsAdd != null) {
				NewsAdd();
			}
		}

		/// <summary>
		/// Returns early without subscribers; otherwise "nid" is read as an int and passed on.
		/// </summary>
		void NewsOpenHandler(SocketEventData data) {
			if (NewsOpen == null) {
				return;
			}

			NewsOpen(data.Data["nid"].AsInt);
		}

		/// <summary>
		/// The list is parsed even when nobody listens. An empty "nws" array gives an empty list.
		/// </summary>
		void NewsListHandler(SocketEventData data) {
			List<NewsData> newsList = new List<NewsData>();
			var listItems = data.Data["nws"].AsArray;
			for (int i = 0; i < listItems.Count; i++) {
				newsList.Add(new NewsData(listItems[i]));
			}

			if (NewsList != null) {
				NewsList(newsList);
			}
		}

		public void RequestNewsOpen(int nid) {
			SendAndWait(RequestBuilder.Build(NEWS_OPEN_ACTION)
				.AddParam("nid", nid));
		}

		/// <summary>
		/// from and count go under "f" and "c" as given, with no checking here.
		/// </summary>
		public void RequestNewsList(int from, int count) {
			SendAndWait(RequestBuilder.Build(NEWS_LIST_ACTION)
				.AddParam("f", from)
				.AddParam("c", count));
		}

		public void RequestReadAllNews() {
			SendAndWait(RequestBuilder.Build(READ_ALL_ACTION));
		}
	}
}
