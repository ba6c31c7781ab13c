/*
 * Wraps unit resurrection requests and the matching server notifications. Handlers registered in
 * the constructor turn each incoming SocketEventData into RecoveryEventData and raise
 * ResurrectionChanged or ResurrectionQueueChanged with Add, Update or Remove. Resurrect and
 * RemoveUnit send act.* commands through SendAndWait, with the city id as "cid".
 */
namespace Server {
	using System.Collections.Generic;
	using Data;
	using Braredex.Vikings.Server.API.Dictionary;

	public class ResurrectionPlugin : BasePlugin {
		public const string UNITS_ADD = "rcv.add";
		public const string UNITS_UPDATE = "rcv.upd";
		public const string UNITS_REMOVE = "rcv.del";
		public const string ADD_RESURRECTION_QUEUE = "rcv.add";
		public const string UPDATE_RESURRECTION_QUEUE = "rcv.upd";
		public const string REMOVE_RESURRECTION_QUEUE = "rcv.del";
		public const string RECOVER_UNITS = "act.rcv";
		public const string REMOVE_UNIT = "act.lzd";

		public ResurrectionPlugin(ServerController server) {
			server.AddServerEventListener(UNITS_ADD, UnitsAddHandler);
			server.AddServerEventListener(UNITS_UPDATE, UnitsUpdateHandler);
			server.AddServerEventListener(UNITS_REMOVE, UnitsRemoveHandler);
			server.AddServerEventListener(ADD_RESURRECTION_QUEUE, AddQueueHandler);
			server.AddServerEventListener(UPDATE_RESURRECTION_QUEUE, UpdateQueueHandler);
			server.AddServerEventListener(REMOVE_RESURRECTION_QUEUE, RemoveQueueHandler);
		}

		public event UpdateHandler<RecoveryEventData> ResurrectionChanged;
		public event UpdateHandler<RecoveryEventData> ResurrectionQueueChanged;

		/// <summary>
		/// An empty units map returns before anything is sent, so no request goes out when no unit
		/// types are given; otherwise the map is serialized by DataHelper.CreateUnitsJson into
		/// "unt", and the obtain type goes under "oid" as its int value.
		/// </summary>
		public void Resurrect(int cityId, Dictionary<UnitId, int> units, ObtainType obtainType) {
			if (units.Count == 0) {
				return;
			}
			this.SendAndWait(RequestBuilder.Build(RECOVER_UNITS)
				.AddParam("cid", cityId)
				.AddParam("unt", DataHelper.CreateUnitsJson(units))
				.AddParam("oid", (int) obtainType));
		}

		/// <summary>
		/// Sends a single unit type as its int value under "uid" and no count parameter, unlike
		/// UnitPlugin.Remove, which also sends "c".
		/// </summary>
		public void RemoveUnit(int cityId, UnitId unitId) {
			this.SendAndWait(RequestBuilder.Build(REMOVE_UNIT)
				.AddParam("cid", cityId)
				.AddParam("uid", (int) unitId));
		}

		/// <summary>
		/// The null check skips raising when there are no subscribers, since invoking a null event
		/// delegate throws.
		/// </summary>
		private void UnitsAddHandler(SocketEventData data) {
			if (this.ResurrectionChanged != null) {
				this.ResurrectionChanged(UpdateTypes.Add, new RecoveryEventData(data));
			}
		}

		private void UnitsUpdateHandler(SocketEventData data) {
			if (this.ResurrectionChanged != null) {
				this.ResurrectionChanged(UpdateTypes.Update, new RecoveryEventData(data));
			}
		}

		private void UnitsRemoveHandler(SocketEventData data) {
			if (this.ResurrectionChanged != null) {
				this.ResurrectionChanged(UpdateTypes.Remove, new RecoveryEventData(data));
			}
		}

		private void AddQueueHandler(SocketEventData data) {
			if (this.ResurrectionQueueChanged != null) {
				this.ResurrectionQueueChanged(UpdateTypes.Add, new RecoveryEventData(data));
			}
		}

		private void UpdateQueueHandler(SocketEventData data) {
			if (this.ResurrectionQueueChanged != null) {
				this.ResurrectionQueueChanged(UpdateTypes.Update, new RecoveryEventData(data));
			}
		}

		private void RemoveQueueHandler(SocketEventData data) {
			if (this.ResurrectionQueueChanged != null) {
				this.ResurrectionQueueChanged(UpdateTypes.Remove, new RecoveryEventData(data));
			}
		}
	}
}
