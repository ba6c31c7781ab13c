/*
 * Relays quest changes from the server and sends quest actions back. Three handlers wrap the
 * incoming data in QuestEventData and raise the matching event. They pass true only for closed
 * quests and false for completed additions and deletions. Close, ClientClose and QuestStatictics
 * each send one request keyed by quest id under "qid".
 */
using Data;
using UnityEngine;

namespace Server {
	public class QuestPlugin : BasePlugin {
		#region Constants

		public const string QUEST_COMPLETED_ADD = "qsc.add";
		public const string QUEST_COMPLETED_DELETE = "qsc.del";
		public const string QUEST_CLOSED_ADD = "qsd.add";
		public const string QUEST_CLOSE = "act.qsc";
		public const string CLIENT_QUEST_CLOSE = "act.cqs";
		public const string QUEST_STATISTICS = "bit.qps";

		#endregion

		#region Ctor

		/// <summary>
		/// Only the three incoming names are registered. QUEST_CLOSE, CLIENT_QUEST_CLOSE and
		/// QUEST_STATISTICS are used only as outgoing request names.
		/// </summary>
		public QuestPlugin(ServerController server) {
			server.AddServerEventListener(QUEST_COMPLETED_ADD, QuestCompletedAdd);
			server.AddServerEventListener(QUEST_COMPLETED_DELETE, QuestCompletedDelete);
			server.AddServerEventListener(QUEST_CLOSED_ADD, QuestClosedAdd);
		}

		#endregion

		#region Server events handlers

		/// <summary>
		/// Nothing is parsed unless a subscriber exists; the deleted and closed handlers follow the
		/// same rule.
		/// </summary>
		private void QuestCompletedAdd(SocketEventData data) {
			if (CompletedQuestsAdded != null) {
				CompletedQuestsAdded.Invoke(new QuestEventData(data, false));
			}
		}

		private void QuestCompletedDelete(SocketEventData data) {
			if (CompletedQuestsDeleted != null) {
				CompletedQuestsDeleted.Invoke(new QuestEventData(data, false));
			}
		}

		private void QuestClosedAdd(SocketEventData data) {
			if (ClosedQuestsAdded != null) {
				ClosedQuestsAdded.Invoke(new QuestEventData(data, true));
			}
		}

		#endregion

		#region Events

		public event ParameterHandler<QuestEventData> CompletedQuestsAdded;
		public event ParameterHandler<QuestEventData> CompletedQuestsDeleted;
		public event ParameterHandler<QuestEventData> ClosedQuestsAdded;

		#endregion
		#region Server Events

		public void Close(int questId) {
			SendAndWait(RequestBuilder.Build(QUEST_CLOSE)
				.AddParam("qid", questId)
			);

		}

		/// <summary>
		/// Differs from Close only in its request name and a fixed "v" value of 1.
		/// </summary>
		public void ClientClose(int questId) {
			SendAndWait(RequestBuilder.Build(CLIENT_QUEST_CLOSE)
				.AddParam("qid", questId)
				.AddParam("v", 1)
			);
		}

		/// <summary>
		/// The category and progress types are passed as plain integers under "qct" and "qpt", with
		/// no validation here.
		/// </summary>
		public void QuestStatictics(int questId, int categoryType, int progressType) {
			SendAndWait(RequestBuilder.Build(QUEST_STATISTICS)
				.AddParam("qid", questId)
				.AddParam("qct", categoryType)
				.AddParam("qpt", progressType)
			);
		}
		
	#endregion
	}
}
