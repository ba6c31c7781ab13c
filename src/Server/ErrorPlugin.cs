/*
 * Listens for the error key and raises Error with the integer read from the message's "eid" field;
 * with no subscriber the error is dropped.
 */
namespace Server
{
	public class ErrorPlugin
	{
		public const string ErrorKey = "act.err";
		
		public ErrorPlugin(ServerController server) 
		{
			server.AddServerEventListener(ErrorKey, new ServerController.ServerEventHandler(ErrorHandler));
		}
		
		public event ParameterHandler<int> Error;
		
		private void ErrorHandler(SocketEventData data) 
		{
			if(Error != null) 
			{
				Error(data.GetInt("eid"));
			}
		}
	}
}
