/*
 * Holds no state and registers no listeners; construction does nothing.
 */
namespace Server
{
	public class GlobalEventPlugin 
	{
		public GlobalEventPlugin(ServerController server)
		{
		}
	}
}
