/*
 * Carries march traffic between the server connection and game code, in both directions. The
 * constructor subscribes private handlers to named server events. Most handlers wrap the incoming
 * SocketEventData in a typed data object, tag it Add, Update or Remove, and raise one of the
 * public C# events. Every handler does nothing when the event has no subscribers, so no data
 * object is built in that case. The public methods go the other way: each builds one named request
 * with short parameter keys through RequestBuilder and passes it to SendAndWait. The only state
 * kept between calls is the event subscriber lists.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Server {
	public class MarchPlugin : BasePlugin {
		/// <summary>
		/// These names are matched as exact strings against server traffic, so changing one breaks
		/// the match with the server side. Public ones can be referenced from other classes.
		/// </summary>
		public const string MARCH_SUCCESS_SEND_MONSTER_ATTACK = "act.mrh";
		public const string MARCH_SUCCESS_SEND_UNITS = "act.mra";
		public const string MARCH_SUCCESS_CANCEL = "act.mrc";
		public const string MARCH_SUCCESS_SPEED_UP_MARCH = "act.mrs";
		public const string MARCH_RETURN = "act.mrr";
		public const string MARCH_ADD_QUEUE_MARCH = "mrq.add";
		public const string MARCH_UPDATE_QUEUE_MARCH = "mrq.upd";
		public const string MARCH_UPDATE_ATTACKED_INFO_MARCH = "mrq.upt";
		public const string MARCH_DELETE_QUEUE_MARCH = "mrq.del";
		public const string MARCH_ADD_QUEUE_NOTES = "ntc.add";
		public const string MARCH_UPDATE_QUEUE_NOTES = "ntc.upd";
		public const string MARCH_DELETE_QUEUE_NOTES = "ntc.del";
		public const string MARCH_DEFENCE_ADD = "def.add";
		public const string MARCH_DEFENCE_UPDATE = "def.upd";
		public const string MARCH_DEFENCE_REMOVE = "def.del";
		public const string MARCH_DEFENCE_CITY_NAME_UPDATE = "def.upc";
		public const string MARCH_REINFORCE_ADD = "rnf.add";
		public const string MARCH_REINFORCE_UPDATE = "rnf.upd";
		public const string MARCH_REINFORCE_REMOVE = "rnf.del";
		public const string MARCH_SUCCESS_REINFORCE_RETURN = "act.rnr";
		public const string MARCH_SUCCESS_DEFENCE_REMOVE = "act.dfr";
		public const string MARCH_SEARCH_LOCATION = "act.gwl";
		public const string MARCH_FINDED_LOCATION = "wld.lcn";
		public const string MARCH_REINFORCE_UPDATE_LOCATION = "rnf.upl";
		public const string MARCH_REINFORCE_UPDATE_ALLIANCE = "rnf.upa";
		public const string MARCH_DEFENCE_UPDATE_ALLIANCE = "def.upa";
		public const string DEFENCE_ALLIANCE_LOCATIONS_REMOVE = "act.dar";
		public const string TUTORIAL_SEND_MARCH = "act.msq";
		/// <summary>
		/// These three are private, so only the constructor's registrations refer to them.
		/// </summary>
		private const string FOREIGN_MARCH_ADD = "mnt.add";
		private const string FOREIGN_MARCH_UPDATE = "mnt.upd";
		private const string FOREIGN_MARCH_REMOVE = "mnt.del";
		public const string MARCH_COOPERATIVE_SUCCESS_SEND = "act.cmr";
		public const string MARCH_SEND_SUPPORT = "act.msa";
		public const string MARCH_SEND_ALLIANCE_CITY_SUPPORT = "act.mac";
		public const string REMOVE_FANTOM_FROM_MARCH = "mrq.rmh";
		public const string REMOVE_FANTOM_FROM_REINFORCE = "rnf.rmh";
		public const string REMOVE_FANTOM_FROM_DEFENCE = "def.hrm";

		public const string MARCH_INFO_ADD = "min.add";
		public const string MARCH_INFO_UPDATE = "min.upd";
		public const string MARCH_INFO_DELETE = "min.del";

		/// <summary>
		/// Each name here maps to one handler, and the handlers are live as soon as the object is
		/// constructed. The speed-up name is also used as the outgoing request name in Speedup, so
		/// that one string serves both directions.
		/// </summary>
		public MarchPlugin(ServerController server) {
			server.AddServerEventListener(MARCH_ADD_QUEUE_MARCH, AddQueueMarchHandler);
			server.AddServerEventListener(MARCH_UPDATE_QUEUE_MARCH, UpdateQueueMarchHandler);
			server.AddServerEventListener(MARCH_DELETE_QUEUE_MARCH, DeleteQueueMarchHandler);

			server.AddServerEventListener(MARCH_DEFENCE_ADD, MarchDefenceAddHandler);
			server.AddServerEventListener(MARCH_DEFENCE_UPDATE, MarchDefenceUpdateHandler);
			server.AddServerEventListener(MARCH_DEFENCE_REMOVE, MarchDefenceRemoveHandler);

			server.AddServerEventListener(MARCH_REINFORCE_ADD, MarchReinforceAddHandler);
			server.AddServerEventListener(MARCH_REINFORCE_UPDATE, MarchReinforceUpdateHandler);
			server.AddServerEventListener(MARCH_REINFORCE_REMOVE, MarchReinforceRemoveHandler);

			server.AddServerEventListener(FOREIGN_MARCH_ADD, ForeignMarchAddHandler);
			server.AddServerEventListener(FOREIGN_MARCH_UPDATE, ForeignMarchUpdateHandler);
			server.AddServerEventListener(FOREIGN_MARCH_REMOVE, ForeignMarchRemoveHandler);
			server.AddServerEventListener(MARCH_SUCCESS_SPEED_UP_MARCH, MarchSuccessSpeedUpHandler);

			server.AddServerEventListener(MARCH_INFO_ADD, MarchInfoAdd);
			server.AddServerEventListener(MARCH_INFO_UPDATE, MarchInfoUpdate);
			server.AddServerEventListener(MARCH_INFO_DELETE, MarchInfoDelelete);

			server.AddServerEventListener(REMOVE_FANTOM_FROM_MARCH, RemoveFantomFromMarchHandler);
			server.AddServerEventListener(REMOVE_FANTOM_FROM_REINFORCE, RemoveFantomFromReinforceHandler);
			server.AddServerEventListener(REMOVE_FANTOM_FROM_DEFENCE, RemoveFantomFromDefenceHandler);
		}

		/// <summary>
		/// EnemyMarchData is built from the server payload plus the event's ReceiveTime. The add
		/// event gets a whole batch as a list, while update and delete get one entry each.
		/// </summary>
		public event ParameterHandler<System.Collections.Generic.List<Data.EnemyMarchData>> EnemyMarchAdd;
		public event ParameterHandler<Data.EnemyMarchData> EnemyMarchUpdate;
		public event ParameterHandler<Data.EnemyMarchData> EnemyMarchDelelete;
		/// <summary>
		/// Raised for queue add, update and remove, and also as an Update when
		/// RemoveFantomFromMarchHandler runs.
		/// </summary>
		public event UpdateHandler<Data.MarchEventData> MarchQueueChanged;
		public event UpdateHandler<Data.MarchEventData> SuccessSpeedUp;
		/// <summary>
		/// ReinforceChanged and DefenceChanged share ReinforceEventData. The fantom-removal
		/// handlers raise them with UpdateTypes.Update.
		/// </summary>
		public event UpdateHandler<Data.ReinforceEventData> ReinforceChanged;
		public event UpdateHandler<Data.ReinforceEventData> DefenceChanged;
		public event UpdateHandler<Data.ForeignMarchEventData> ForeignMarchChanged;
		public event ParameterHandler<SocketEventData> FantomRemovedFromMarch;
		/// <summary>
		/// Raised locally by Cancel and Return after their SendAndWait call, not by any server
		/// event handled in this class.
		/// </summary>
		public event EmptyHandler MarchReturn;

		/// <summary>
		/// A fantom removal reaches listeners as an ordinary Update of the defence entry. By
		/// UpdateTypes alone, subscribers cannot tell it apart from what MarchDefenceUpdateHandler
		/// raises.
		/// </summary>
		void RemoveFantomFromDefenceHandler(SocketEventData data) {
			if (DefenceChanged != null) {
				DefenceChanged.Invoke(UpdateTypes.Update, new Data.ReinforceEventData(data));
			}
		}


		/// <summary>
		/// Same pattern as the defence case: reinforce subscribers see an Update.
		/// </summary>
		void RemoveFantomFromReinforceHandler(SocketEventData data) {
			if (ReinforceChanged != null) {
				ReinforceChanged.Invoke(UpdateTypes.Update, new Data.ReinforceEventData(data));
			}
		}

		void RemoveFantomFromMarchHandler(SocketEventData data) {
			if (MarchQueueChanged != null) {
				MarchQueueChanged.Invoke(UpdateTypes.Update, new Data.MarchEventData(data));
			}
		}

		/// <summary>
		/// Returns before parsing anything when nobody listens. Otherwise every element of the
		/// "min" array becomes one EnemyMarchData stamped with the same ReceiveTime. For example, a
		/// payload with three entries yields a three-item list raised in one call, and an empty
		/// array still raises the event with an empty list.
		/// </summary>
		void MarchInfoAdd(SocketEventData data) {
			if (EnemyMarchAdd == null) {
				return;
			}

			var enemyMarchDataArr = new System.Collections.Generic.List<Data.EnemyMarchData>();
			var marchInfoListData = data.Data["min"].AsArray;
			for (int i = 0; i < marchInfoListData.Count; i++) {
				enemyMarchDataArr.Add(new Data.EnemyMarchData(marchInfoListData[i], data.ReceiveTime));
			}

			EnemyMarchAdd.Invoke(enemyMarchDataArr);
		}

		/// <summary>
		/// Unlike the add path, update and delete read the whole payload as a single march and do
		/// not unwrap a "min" array.
		/// </summary>
		void MarchInfoUpdate(SocketEventData data) {
			if (EnemyMarchUpdate != null) {
				EnemyMarchUpdate.Invoke(new Data.EnemyMarchData(data.Data, data.ReceiveTime));
			}
		}

		void MarchInfoDelelete(SocketEventData data) {
			if (EnemyMarchDelelete != null) {
				EnemyMarchDelelete.Invoke(new Data.EnemyMarchData(data.Data, data.ReceiveTime));
			}
		}

		/// <summary>
		/// Triggered by the server event that shares its name with the Speedup request. It is
		/// reported as an Update through SuccessSpeedUp, not through MarchQueueChanged.
		/// </summary>
		void MarchSuccessSpeedUpHandler(SocketEventData data) {
			if (SuccessSpeedUp != null) {
				SuccessSpeedUp.Invoke(UpdateTypes.Update, new Data.MarchEventData(data));
			}
		}

		/// <summary>
		/// The three queue handlers differ only in the UpdateTypes value they pass. MarchEventData
		/// is constructed only when a subscriber exists.
		/// </summary>
		void AddQueueMarchHandler(SocketEventData data) {
			if (MarchQueueChanged != null) {
				MarchQueueChanged.Invoke(UpdateTypes.Add, new Data.MarchEventData(data));
			}
		}

		void UpdateQueueMarchHandler(SocketEventData data) {
			if (MarchQueueChanged != null) {
				MarchQueueChanged.Invoke(UpdateTypes.Update, new Data.MarchEventData(data));
			}
		}

		void DeleteQueueMarchHandler(SocketEventData data) {
			if (MarchQueueChanged != null) {
				MarchQueueChanged.Invoke(UpdateTypes.Remove, new Data.MarchEventData(data));
			}
		}

		/// <summary>
		/// The defence and reinforce handlers below repeat the add/update/remove pattern, each on
		/// its own event.
		/// </summary>
		void MarchDefenceAddHandler(SocketEventData data) {
			if (DefenceChanged != null) {
				DefenceChanged.Invoke(UpdateTypes.Add, new Data.ReinforceEventData(data));
			}
		}

		void MarchDefenceUpdateHandler(SocketEventData data) {
			if (DefenceChanged != null) {
				DefenceChanged.Invoke(UpdateTypes.Update, new Data.ReinforceEventData(data));
			}
		}

		void MarchDefenceRemoveHandler(SocketEventData data) {
			if (DefenceChanged != null) {
				DefenceChanged.Invoke(UpdateTypes.Remove, new Data.ReinforceEventData(data));
			}
		}

		void MarchReinforceAddHandler(SocketEventData data) {
			if (ReinforceChanged != null) {
				ReinforceChanged.Invoke(UpdateTypes.Add, new Data.ReinforceEventData(data));
			}
		}

		void MarchReinforceUpdateHandler(SocketEventData data) {
			if (ReinforceChanged != null) {
				ReinforceChanged.Invoke(UpdateTypes.Update, new Data.ReinforceEventData(data));
			}
		}

		void MarchReinforceRemoveHandler(SocketEventData data) {
			if (ReinforceChanged != null) {
				ReinforceChanged.Invoke(UpdateTypes.Remove, new Data.ReinforceEventData(data));
			}
		}

		/// <summary>
		/// Foreign march events use the private names and their own ForeignMarchEventData type.
		/// </summary>
		void ForeignMarchAddHandler(SocketEventData data) {
			if (ForeignMarchChanged != null) {
				ForeignMarchChanged.Invoke(UpdateTypes.Add, new Data.ForeignMarchEventData(data));
			}
		}

		void ForeignMarchUpdateHandler(SocketEventData data) {
			if (ForeignMarchChanged != null) {
				ForeignMarchChanged.Invoke(UpdateTypes.Update, new Data.ForeignMarchEventData(data));
			}
		}

		void ForeignMarchRemoveHandler(SocketEventData data) {
			if (ForeignMarchChanged != null) {
				ForeignMarchChanged.Invoke(UpdateTypes.Remove, new Data.ForeignMarchEventData(data));
			}
		}

		/// <summary>
		/// Booleans go out as lowercase text: true.ToString() gives "True", so "h" and "r" become
		/// "true" or "false". The point is split into separate "x" and "y" params, and the march
		/// type goes as its integer value. Units are serialized by DataHelper.CreateUnitsJson, and
		/// fantomId is 0 unless given.
		/// </summary>
		public void Send(int cityId, MarchType type, Point p, System.Collections.Generic.Dictionary<UnitId, int> units, bool sendHero, bool attackAnyway, int fantomId = 0) {
			SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_SEND_UNITS)
				.AddParam("cid", cityId)
				.AddParam("mid", (int)type)
				.AddParam("x", p.X)
				.AddParam("y", p.Y)
				.AddParam("h", sendHero.ToString().ToLowerInvariant())
				.AddParam("unt", DataHelper.CreateUnitsJson(units))
				.AddParam("r", attackAnyway.ToString().ToLower())
				.AddParam("fid", fantomId)
				);
		}

		/// <summary>
		/// Uses the same encoding as Send, but has no units or march type. The power flag goes
		/// under "p" as "true" or "false".
		/// </summary>
		public void SendAttackMonster(int cityId, Point point, bool PowerAttack, int fantomId = 0) {
			SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_SEND_MONSTER_ATTACK)
				.AddParam("cid", cityId)
				.AddParam("x", point.X)
				.AddParam("y", point.Y)
				.AddParam("p", PowerAttack.ToString().ToLowerInvariant())
				.AddParam("fid", fantomId));
		}

		public void TutorialSend(int cityId, MarchType type, Point p, System.Collections.Generic.Dictionary<UnitId, int> units, bool sendHero) {
			SendAndWait(RequestBuilder.Build(TUTORIAL_SEND_MARCH)
				.AddParam("unt", DataHelper.CreateUnitsJson(units)));
		}

		/// <summary>
		/// The march is identified by queueKey under "mkk", and money goes as "true" or "false".
		/// MarchReturn fires after the SendAndWait call, without this class checking any server
		/// response.
		/// </summary>
		public void Cancel(int cityId, string queueKey, bool money) {
			SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_CANCEL)
				.AddParam("cid", cityId)
				.AddParam("mkk", queueKey)
				.AddParam("m", money.ToString().ToLowerInvariant())
			);
			if (MarchReturn != null) {
				MarchReturn();
			}
		}

		/// <summary>
		/// Same key and the same call-then-event order as Cancel, but without the money flag.
		/// </summary>
		public void Return(int cityId, string queueKey) {
			SendAndWait(RequestBuilder.Build(MARCH_RETURN)
				.AddParam("cid", cityId)
				.AddParam("mkk", queueKey)
			);
			if (MarchReturn != null) {
				MarchReturn();
			}
		}

		/// <summary>
		/// itemId goes under "iid" and money as "true" or "false". Because this request name is
		/// also registered as a server event, an incoming event with it raises SuccessSpeedUp.
		/// </summary>
		public void Speedup(int cityId, string queueKey, int itemId, bool money) {
			SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_SPEED_UP_MARCH)
				.AddParam("cid", cityId)
				.AddParam("mkk", queueKey)
				.AddParam("iid", itemId)
				.AddParam("m", money.ToString().ToLowerInvariant())
			);
		}

		/// <summary>
		/// The target point is split into "x" and "y", and the resources are converted by
		/// GetResourceArray under "rss".
		/// </summary>
		public void SendSupport(int cityId, Point point, System.Collections.Generic.Dictionary<ResourceType, int> resources) {
			SendAndWait(RequestBuilder.Build(MARCH_SEND_SUPPORT)
				.AddParam("cid", cityId)
				.AddParam("x", point.X)
				.AddParam("y", point.Y)
				.AddParam("rss", GetResourceArray(resources))
				);
		}

		/// <summary>
		/// Like SendSupport, but it also sends items under "itm" through GetItemsArray. "rse" is
		/// always sent as a new, empty JSON array.
		/// </summary>
		public void SendAllianceCitySupport(int cityId, Point point, System.Collections.Generic.Dictionary<ResourceType, int> resources, System.Collections.Generic.Dictionary<int, int> items) {
			SendAndWait(RequestBuilder.Build(MARCH_SEND_ALLIANCE_CITY_SUPPORT)
				.AddParam("cid", cityId)
				.AddParam("x", point.X)
				.AddParam("y", point.Y)
				.AddParam("rss", GetResourceArray(resources))
				.AddParam("itm", GetItemsArray(items))
				.AddParam("rse", new SimpleJson.JSONArray())
				);
		}

		/// <summary>
		/// Reinforce entries are keyed by "rkk" here, and defence entries by "dkk" in
		/// ReturnDefence, whereas marches use "mkk". Neither method raises MarchReturn.
		/// </summary>
		public void ReturnReinforce(int cityId, string key) {
			SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_REINFORCE_RETURN)
				.AddParam("cid", cityId)
				.AddParam("rkk", key)
				);
		}

		public void ReturnDefence(int cityId, string key) {
			SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_DEFENCE_REMOVE)
				.AddParam("cid", cityId)
				.AddParam("dkk", key)
				);
		}
	}
}
