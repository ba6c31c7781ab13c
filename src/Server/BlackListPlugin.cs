/*
 * Manages the user's blacklist. Add, remove, load and update requests go out through SendAndWait,
 * and server replies arrive on separate codes that the constructor maps to handlers. Add, delete
 * and update replies all raise the one BlacklistUpdateEvent, told apart by an UpdateTypes value.
 * The info reply raises BlacklistInfoEvent with a UserData built from the "usr" field.
 */
using System.Collections.Generic;
using Data;

namespace Server
{
	public class BlackListPlugin : BasePlugin
	{		
		public const string ADD_BLACKUSER 		= "act.bla";
		public const string DELETE_BLACKUSER	= "act.bld";
		public const string LOAD_BLACKUSER		= "act.bll";
		public const string UPDATE_BLACKUSER	= "act.blu";
		
		public const string RSP_ADD_BLACKUSER	= "blk.add";
		public const string RSP_DELETE_BLACKUSER = "blk.del";
		public const string RSP_INFO_BLACKUSER = "blk.nfo";
		public const string RSP_UPDATE_BLACKUSER = "blk.upd";
		
		public BlackListPlugin(ServerController server) 
		{
			server.AddServerEventListener(RSP_ADD_BLACKUSER, BlacklistUsersReceived);
			server.AddServerEventListener(RSP_DELETE_BLACKUSER, BlacklistDeleteReceived);
			server.AddServerEventListener(RSP_INFO_BLACKUSER, BlacklistInfoReceived);
			server.AddServerEventListener(RSP_UPDATE_BLACKUSER,BlacklistUpdateReceived);
			// The outgoing update code is also listened for, so the reply to UpdateBlackuser is
			// routed to UpdateDone rather than to BlacklistUpdateEvent.
			server.AddServerEventListener(UPDATE_BLACKUSER,UpdateDone);
		}

		public event UpdateHandler<BlacklistUserEventData> BlacklistUpdateEvent;
		public event ParameterHandler<UserData> BlacklistInfoEvent;

		private void UpdateDone(SocketEventData data)
		{
		
		}
		
		private void BlacklistUsersReceived(SocketEventData data)
		{
			// Each of these handlers builds BlacklistUserEventData only when someone is
			// subscribed.
			if(BlacklistUpdateEvent != null)
				BlacklistUpdateEvent(UpdateTypes.Add,new BlacklistUserEventData(data));
			
		}
		
		private void BlacklistDeleteReceived(SocketEventData data)
		{
			if(BlacklistUpdateEvent != null)
				BlacklistUpdateEvent(UpdateTypes.Remove,new BlacklistUserEventData(data));
		}
		
		private void BlacklistUpdateReceived(SocketEventData data)
		{
			if(BlacklistUpdateEvent != null)
				BlacklistUpdateEvent(UpdateTypes.Update,new BlacklistUserEventData(data));
		}
		
		private void BlacklistInfoReceived(SocketEventData data)
		{
			if(BlacklistInfoEvent != null)
				BlacklistInfoEvent(new UserData(data.Data["usr"]));
		}
		
		/// <summary>
		/// fraction defaults to 0, and all details are sent alongside the uid in a single request.
		/// </summary>
		public void AddBlackuser(int uid, string name, string description, string photo, int fraction = 0)
		{
			SendAndWait(RequestBuilder.Build(ADD_BLACKUSER)
				.AddParam("uid", uid)
				.AddParam("n", name)
				.AddParam("d", description)
				.AddParam("p", photo)
				.AddParam("f", fraction)
				);
		}
		
		public void RemoveBlackusers(List<int> uids)
		{
			
			SendAndWait(RequestBuilder.Build(DELETE_BLACKUSER)
				.AddParam("ckk", GetKeysArray(uids))
				);
		}
		
		public void LoadBlackuser(int uid)
		{
			SendAndWait(RequestBuilder.Build(LOAD_BLACKUSER)
				.AddParam("uid", uid)
				);
		}
		
		public void UpdateBlackuser(int uid, string description)
		{
			SendAndWait(RequestBuilder.Build(UPDATE_BLACKUSER)
				.AddParam("uid", uid)
				.AddParam("d", description)
				);
		}
	}
}
