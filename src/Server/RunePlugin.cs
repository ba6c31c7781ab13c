/*
 * Holds no state and subscribes to nothing; the constructor ignores the server argument.
 */
namespace Server {
	using Data;
	using UnityEngine;
	using Braredex.Vikings.Server.API;
	using Braredex.Vikings.Server.API.Dictionary;

	public class RunePlugin {

		public RunePlugin(ServerController server) {
		}
	}
}
