/*
 * Takes the server controller but registers no listeners and exposes no members.
 */
namespace Server {

	public class MarketPlugin {

		public MarketPlugin(ServerController server) {
		}
	}
}
