/*
 * Handles two groups of server events. Unit changes raise RecoveryChanged, and queue changes raise
 * RecoveryQueueChanged; each is tagged Add, Update or Remove. A speed-up event raises
 * SuccessSpeedUp, and that same name is also used as the outgoing Speedup request. The request
 * methods send recover, remove, speed-up and cancel actions through SendAndWait, keyed by city id
 * and, for queue actions, a queue key.
 */
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Server {
	public class RecoveryPlugin : BasePlugin {
		public const string UNITS_ADD = "lzr.add";
		public const string UNITS_UPDATE = "lzr.upd";
		public const string UNITS_REMOVE = "lzr.del";

		public const string ADD_RECOVER_QUEUE = "lrr.add";
		public const string UPDATE_RECOVER_QUEUE = "lrr.upd";
		public const string REMOVE_RECOVER_QUEUE = "lrr.del";

		public const string RECOVER_UNITS = "act.lzr";
		public const string REMOVE_UNIT = "act.lzd";
		public const string SPEED_UP_RECOVER = "act.lzs";
		public const string CANCEL_RECOVER = "act.lzn";

		public event UpdateHandler<RecoveryEventData> RecoveryChanged;
		public event UpdateHandler<RecoveryEventData> RecoveryQueueChanged;
		public event UpdateHandler<RecoveryEventData> SuccessSpeedUp;

		public RecoveryPlugin(ServerController server) {
			server.AddServerEventListener(UNITS_ADD, UnitsAddHandler);
			server.AddServerEventListener(UNITS_UPDATE, UnitsUpdateHandler);
			server.AddServerEventListener(UNITS_REMOVE, UnitsRemoveHandler);

			server.AddServerEventListener(ADD_RECOVER_QUEUE, AddQueueHandler);
			server.AddServerEventListener(UPDATE_RECOVER_QUEUE, UpdateQueueHandler);
			server.AddServerEventListener(REMOVE_RECOVER_QUEUE, RemoveQueueHandler);

			server.AddServerEventListener(SPEED_UP_RECOVER, RecoverySuccessSpeedUpHandler);
		}

		/// <summary>
		/// An empty units dictionary returns before anything is sent. A null dictionary throws on
		/// Count. Otherwise the units are serialized by DataHelper.CreateUnitsJson, and the obtain
		/// type goes as its integer value.
		/// </summary>
		public void Recover(int cityId, System.Collections.Generic.Dictionary<UnitId, int> units, ObtainType obtainType) {
			if (units.Count == 0) {
				return;
			}

			SendAndWait(RequestBuilder.Build(RECOVER_UNITS)
				.AddParam("cid", cityId)
				.AddParam("unt", DataHelper.CreateUnitsJson(units))
				.AddParam("oid", (int)obtainType)
				);
		}

		/// <summary>
		/// The unit id goes as its integer value under "uid", and count passes through unchanged
		/// under "cnt".
		/// </summary>
		public void RemoveUnit(int cityId, UnitId unitId, int count) {
			SendAndWait(RequestBuilder.Build(REMOVE_UNIT)
				.AddParam("cid", cityId)
				.AddParam("cnt", count)
				.AddParam("uid", (int)unitId)
				);
		}

		/// <summary>
		/// Unlike the march speed-up, money is encoded as 1 or 0 rather than "true" or "false", so
		/// true goes out as 1. count is sent under "c".
		/// </summary>
		public void Speedup(int cityId, string queueKey, int itemId, bool money, int count) {
			SendAndWait(RequestBuilder.Build(SPEED_UP_RECOVER)
				.AddParam("cid", cityId)
				.AddParam("lkk", queueKey)
				.AddParam("iid", itemId)
				.AddParam("m", money ? 1 : 0)
				.AddParam("c", count)
				);
		}

		/// <summary>
		/// Queue entries are keyed by "lkk" both here and in Speedup.
		/// </summary>
		public void CancelRecover(int cityId, string queueKey) {
			SendAndWait(RequestBuilder.Build(CANCEL_RECOVER)
				.AddParam("cid", cityId)
				.AddParam("lkk", queueKey)
				);
		}

		#region Handlers

		/// <summary>
		/// The speed-up event is reported as an Update on its own event, separate from
		/// RecoveryQueueChanged.
		/// </summary>
		void RecoverySuccessSpeedUpHandler(SocketEventData data) {
			if (SuccessSpeedUp != null) {
				SuccessSpeedUp.Invoke(UpdateTypes.Update, new RecoveryEventData(data));
			}
		}

		void UnitsAddHandler(SocketEventData data) {
			if (RecoveryChanged != null) {
				RecoveryChanged.Invoke(UpdateTypes.Add, new RecoveryEventData(data));
			}
		}

		void UnitsUpdateHandler(SocketEventData data) {
			if (RecoveryChanged != null) {
				RecoveryChanged.Invoke(UpdateTypes.Update, new RecoveryEventData(data));
			}
		}

		/// <summary>
		/// This is the only handler that passes true as the second RecoveryEventData argument. All
		/// the others use the one-argument form.
		/// </summary>
		void UnitsRemoveHandler(SocketEventData data) {
			if (RecoveryChanged != null) {
				RecoveryChanged.Invoke(UpdateTypes.Remove, new RecoveryEventData(data, true));
			}
		}

		/// <summary>
		/// The three queue handlers differ only in the UpdateTypes value they pass.
		/// </summary>
		void AddQueueHandler(SocketEventData data) {
			if (RecoveryQueueChanged != null) {
				RecoveryQueueChanged.Invoke(UpdateTypes.Add, new RecoveryEventData(data));
			}
		}

		void UpdateQueueHandler(SocketEventData data) {
			if (RecoveryQueueChanged != null) {
				RecoveryQueueChanged.Invoke(UpdateTypes.Update, new RecoveryEventData(data));
			}
		}

		void RemoveQueueHandler(SocketEventData data) {
			if (RecoveryQueueChanged != null) {
				RecoveryQueueChanged.Invoke(UpdateTypes.Remove, new RecoveryEventData(data));
			}
		}
		#endregion
	}
}
