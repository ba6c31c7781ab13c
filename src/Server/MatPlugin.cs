/*
 * Listens for one server event and reads its "evt" array. When that array is present and someone
 * subscribes, it raises MatEvent tagged Add.
 */
namespace Server {
	public class MatPlugin : BasePlugin {
		public const string MAT_EVENT = "usr.kms";

		public event UpdateHandler<Data.MatData> MatEvent;

		public MatPlugin(ServerController server) {
			server.AddServerEventListener(MAT_EVENT, MatEventHandler);
		}

		void MatEventHandler(SocketEventData data) {
			var evtData = data.GetArray("evt");

			if (evtData == null) {
				return;
			}

			if (MatEvent != null) {
				MatEvent.Invoke(UpdateTypes.Add, new Data.MatData(evtData));
			}
		}
	}
}
