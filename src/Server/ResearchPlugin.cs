/*
 * Wraps the research part of the server protocol. The constructor subscribes private handlers to
 * server event names, and each handler wraps the incoming SocketEventData in a ResearchEventData
 * and raises a public event with an Add, Update or Remove kind. Researched entries and the
 * research queue arrive as separate add/upd/del name groups, routed to Changed and QueueChanged.
 * Public methods build requests with RequestBuilder and hand them to SendAndWait, passing enum
 * arguments as their int values. The speed-up name is both sent by SpeedUp and listened for, so
 * anything the server pushes under that name reaches SuccessSpeedUp.
 */
namespace Server {
	using Data;
	using Braredex.Vikings.Server.API;
	using Braredex.Vikings.Server.API.Dictionary;

	public class ResearchPlugin : BasePlugin {
		/// <summary>
		/// The rsc.* names carry changes to researched entries and the rsq.* names carry changes to
		/// the queue; the constructor registers a listener for all six.
		/// </summary>
		public const string RESEARCH_ADD = "rsc.add";
		public const string RESEARCH_UPDATE = "rsc.upd";
		public const string RESEARCH_DELETE = "rsc.del";
		public const string RESEARCH_ADD_QUEUE = "rsq.add";
		public const string RESEARCH_UPDATE_QUEUE = "rsq.upd";
		public const string RESEARCH_DELETE_QUEUE = "rsq.del";

		/// <summary>
		/// Of these act.* names only RESEARCH_SUCCESS_SPEED_UP is also registered as a listener;
		/// the others are only sent.
		/// </summary>
		public const string RESEARCH_SUCCESS_ADD = "act.rsa";
		public const string RESEARCH_SUCCESS_UPGRADE = "act.rsu";
		public const string RESEARCH_SUCCESS_SPEED_UP = "act.rss";
		public const string RESEARCH_SUCCESS_CANCEL = "act.rsc";
		public const string RESEARCH_SUCCESS_COMPLETE = "act.rsm";

		public ResearchPlugin(ServerController server) {
			server.AddServerEventListener(RESEARCH_ADD, ResearchAddHandler);
			server.AddServerEventListener(RESEARCH_UPDATE, ResearchUpdateHandler);
			server.AddServerEventListener(RESEARCH_DELETE, ResearchDeleteHandler);
			server.AddServerEventListener(RESEARCH_ADD_QUEUE, ResearchAddQueueHandler);
			server.AddServerEventListener(RESEARCH_UPDATE_QUEUE, ResearchUpdateQueueHandler);
			server.AddServerEventListener(RESEARCH_DELETE_QUEUE, ResearchDeleteQueueHandler);
			server.AddServerEventListener(RESEARCH_SUCCESS_SPEED_UP, ResearchSuccessSpeedUpHandler);
		}

		public event UpdateHandler<ResearchEventData> Changed;

		public event UpdateHandler<ResearchEventData> QueueChanged;

		public event UpdateHandler<ResearchEventData> SuccessSpeedUp;

		/// <summary>
		/// Learn and Upgrade send the same two parameters, the research id as "rid" and the obtain
		/// type as "oid", and differ only in the command name.
		/// </summary>
		public void Learn(ResearchType id, ObtainType obtain) {
			this.SendAndWait(
				RequestBuilder.Build(RESEARCH_SUCCESS_ADD)
					.AddParam("rid", (int) id)
					.AddParam("oid", (int) obtain)
			);
		}

		public void Upgrade(ResearchType id, ObtainType obtain) {
			this.SendAndWait(
				RequestBuilder.Build(RESEARCH_SUCCESS_UPGRADE)
					.AddParam("rid", (int) id)
					.AddParam("oid", (int) obtain)
			);
		}

		/// <summary>
		/// The money flag goes out as 1 or 0 under "m"; key names the queue entry through "ekk",
		/// the same parameter that Cancel and Complete send.
		/// </summary>
		public void SpeedUp(string key, int itemId, bool money, int count) {
			this.SendAndWait(
				RequestBuilder.Build(RESEARCH_SUCCESS_SPEED_UP)
					.AddParam("ekk", key)
					.AddParam("iid", itemId)
					.AddParam("m", money ? 1 : 0)
					.AddParam("c", count)
			);
		}

		public void Cancel(string key) {
			this.SendAndWait(
				RequestBuilder.Build(RESEARCH_SUCCESS_CANCEL)
					.AddParam("ekk", key)
			);
		}

		public void Complete(string key) {
			this.SendAndWait(
				RequestBuilder.Build(RESEARCH_SUCCESS_COMPLETE)
					.AddParam("ekk", key)
			);
		}

		/// <summary>
		/// Always reports Update, whatever the payload holds; the null check skips raising when
		/// nobody has subscribed, since invoking a null event delegate would throw.
		/// </summary>
		private void ResearchSuccessSpeedUpHandler(SocketEventData data) {
			if (this.SuccessSpeedUp != null) {
				this.SuccessSpeedUp(UpdateTypes.Update, new ResearchEventData(data));
			}
		}

		private void ResearchAddHandler(SocketEventData data) {
			if (this.Changed != null) {
				this.Changed(UpdateTypes.Add, new ResearchEventData(data));
			}
		}

		private void ResearchUpdateHandler(SocketEventData data) {
			if (this.Changed != null) {
				this.Changed(UpdateTypes.Update, new ResearchEventData(data));
			}
		}

		private void ResearchDeleteHandler(SocketEventData data) {
			if (this.Changed != null) {
				this.Changed(UpdateTypes.Remove, new ResearchEventData(data));
			}
		}

		private void ResearchAddQueueHandler(SocketEventData data) {
			if (this.QueueChanged != null) {
				this.QueueChanged(UpdateTypes.Add, new ResearchEventData(data));
			}
		}

		private void ResearchUpdateQueueHandler(SocketEventData data) {
			if (this.QueueChanged != null) {
				this.QueueChanged(UpdateTypes.Update, new ResearchEventData(data));
			}
		}

		private void ResearchDeleteQueueHandler(SocketEventData data) {
			if (this.QueueChanged != null) {
				this.QueueChanged(UpdateTypes.Remove, new ResearchEventData(data));
			}
		}
	}
}
