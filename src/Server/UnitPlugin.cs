/*
 * Wraps unit training, hiding and removal in a city. The constructor maps server event names to
 * handlers that wrap the payload in UnitEventData and raise one of four events: Changed for units
 * (only update and delete names are listened for), QueueChanged for the training queue,
 * HideoutChanged for the wll.* entries, and SuccessSpeedUp for the speed-up reply. Every request
 * method sends the city id as "cid" and passes enums as their int values through SendAndWait.
 */
namespace Server {
	using System.Collections.Generic;
	using Data;
	using Braredex.Vikings.Server.API.Dictionary;

	public class UnitPlugin : BasePlugin {
		public const string UNITS_UPDATE = "unt.upd";
		public const string UNITS_DELETE = "unt.del";
		public const string UNITS_ADD_QUEUE = "utq.add";
		public const string UNITS_UPDATE_QUEUE = "utq.upd";
		public const string UNITS_DELETE_QUEUE = "utq.del";
		public const string UNITS_WALL_UPDATE = "wll.upd";
		public const string UNITS_WALL_DELETE = "wll.del";
		/// <summary>
		/// Among these act.* names only UNITS_SUCCESS_SPEED_UP is also listened for; the rest are
		/// only sent, and UNITS_ACCESS_UPDATE is not registered in this class.
		/// </summary>
		public const string UNITS_SUCCESS_BUY = "act.uta";
		public const string UNITS_SUCCESS_SPEED_UP = "act.uts";
		public const string UNITS_SUCCESS_DELETE = "act.utd";
		public const string UNITS_SUCCESS_ADD_WALL = "act.wla";
		public const string UNITS_SUCCESS_DELETE_WALL = "act.wld";
		public const string UNITS_REMOVE = "act.und";
		public const string UNITS_ACCESS_UPDATE = "aut.upd";

		public UnitPlugin(ServerController server) {
			server.AddServerEventListener(UNITS_UPDATE, UnitsUpdateHandler);
			server.AddServerEventListener(UNITS_DELETE, UnitsDeleteHandler);
			server.AddServerEventListener(UNITS_ADD_QUEUE, UnitsAddQueueHandler);
			server.AddServerEventListener(UNITS_UPDATE_QUEUE, UnitsUpdateQueueHandler);
			server.AddServerEventListener(UNITS_DELETE_QUEUE, UnitsDeleteQueueHandler);
			server.AddServerEventListener(UNITS_WALL_UPDATE, UnitsWallUpdateHandler);
			server.AddServerEventListener(UNITS_WALL_DELETE, UnitsWallDeleteHandler);
			server.AddServerEventListener(UNITS_SUCCESS_SPEED_UP, UnitsSuccessSpeedUpHandler);
		}

		public event UpdateHandler<UnitEventData> Changed;
		public event UpdateHandler<UnitEventData> SuccessSpeedUp;

		public event UpdateHandler<UnitEventData> QueueChanged;
		public event UpdateHandler<UnitEventData> HideoutChanged;

		/// <summary>
		/// Sends the unit type as "uid", the count under "c" and the obtain type under "oid" in a
		/// single request.
		/// </summary>
		public void Buy(int cityId, UnitId id, int count, ObtainType obtains) {
			this.SendAndWait(
					RequestBuilder.Build(UNITS_SUCCESS_BUY)
						.AddParam("cid", cityId)
						.AddParam("uid", (int) id)
						.AddParam("c", count)
						.AddParam("oid", (int) obtains)
				);
		}

		/// <summary>
		/// Queue entries are addressed by the string key "tkk", the same parameter DeleteQueue
		/// sends; money goes as 1 or 0 under "m".
		/// </summary>
		public void Speedup(int cityId, string queueKey, int itemId, bool money, int count) {
			this.SendAndWait(
					RequestBuilder.Build(UNITS_SUCCESS_SPEED_UP)
						.AddParam("cid", cityId)
						.AddParam("tkk", queueKey)
						.AddParam("iid", itemId)
						.AddParam("m", money ? 1 : 0)
						.AddParam("c", count)
				);
		}

		public void DeleteQueue(int cityId, string key) {
			this.SendAndWait(
					RequestBuilder.Build(UNITS_SUCCESS_DELETE)
						.AddParam("cid", cityId)
						.AddParam("tkk", key)
				);
		}

		/// <summary>
		/// Hide and Unhide serialize the units map with DataHelper.CreateUnitsJson into "unt" and
		/// differ only in the command name. Unlike ResurrectionPlugin.Resurrect, there is no
		/// empty-map check, so an empty map is still sent.
		/// </summary>
		public void Hide(int cityId, Dictionary<UnitId, int> units) {
			this.SendAndWait(
					RequestBuilder.Build(UNITS_SUCCESS_ADD_WALL)
						.AddParam("cid", cityId)
						.AddParam("unt", DataHelper.CreateUnitsJson(units))
				);
		}

		public void Unhide(int cityId, Dictionary<UnitId, int> units) {
			this.SendAndWait(
					RequestBuilder.Build(UNITS_SUCCESS_DELETE_WALL)
						.AddParam("cid", cityId)
						.AddParam("unt", DataHelper.CreateUnitsJson(units))
				);
		}

		/// <summary>
		/// Removes count units of one type, given as "uid" and "c", without a JSON map.
		/// </summary>
		public void Remove(int cityId, UnitId unitId, int count) {
			this.SendAndWait(
					RequestBuilder.Build(UNITS_REMOVE)
						.AddParam("cid", cityId)
						.AddParam("uid", (int) unitId)
						.AddParam("c", count)
				);
		}

		private void UnitsSuccessSpeedUpHandler(SocketEventData data) {
			if (this.SuccessSpeedUp != null) {
				this.SuccessSpeedUp(UpdateTypes.Update, new UnitEventData(data));
			}
		}

		private void UnitsUpdateHandler(SocketEventData data) {
			if (this.Changed != null) {
				this.Changed(UpdateTypes.Update, new UnitEventData(data));
			}
		}

		private void UnitsDeleteHandler(SocketEventData data) {
			if (this.Changed != null) {
				this.Changed(UpdateTypes.Remove, new UnitEventData(data));
			}
		}

		private void UnitsAddQueueHandler(SocketEventData data) {
			if (this.QueueChanged != null) {
				this.QueueChanged(UpdateTypes.Add, new UnitEventData(data));
			}
		}

		private void UnitsUpdateQueueHandler(SocketEventData data) {
			if (this.QueueChanged != null) {
				this.QueueChanged(UpdateTypes.Update, new UnitEventData(data));
			}
		}

		private void UnitsDeleteQueueHandler(SocketEventData data) {
			if (this.QueueChanged != null) {
				this.QueueChanged(UpdateTypes.Remove, new UnitEventData(data));
			}
		}

		/// <summary>
		/// The wall names have only update and delete handlers, so HideoutChanged is raised with
		/// Update or Remove but never with Add.
		/// </summary>
		private void UnitsWallUpdateHandler(SocketEventData data) {
			if (this.HideoutChanged != null) {
				this.HideoutChanged(UpdateTypes.Update, new UnitEventData(data));
			}
		}

		private void UnitsWallDeleteHandler(SocketEventData data) {
			if (this.HideoutChanged != null) {
				this.HideoutChanged(UpdateTypes.Remove, new UnitEventData(data));
			}
		}
	}
}
