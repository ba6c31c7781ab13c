/*
 * Holds no state and subscribes to nothing; the constructor ignores the server argument.
 */
namespace Server {
	using Data;

	public class TempleEventPlugin {

		public TempleEventPlugin(ServerController server) {
		}
	}
}
