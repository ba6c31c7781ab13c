/*
 * The constructor subscribes private handlers to server event codes. Each handler turns the
 * incoming SocketEventData into data objects and raises the matching public event, while the
 * public methods build outgoing requests with RequestBuilder. Most handlers return early when
 * nobody subscribes, so no payload is parsed in that case. The count handler always stores the
 * parsed count on the current user first. Most requests use SendAndWait, but joining uses plain
 * Send and its reply surfaces as AssaultJoinResponse.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

namespace Server
{
	public class AssaultPlugin : BasePlugin
	{		
		public const string ASSAULT_CREATE  	  = "act.aad";
		public const string ASSAULT_LIST    	  = "act.aal";
		public const string ASSAULT_CANCEL  	  = "act.asc";
		public const string ASSAULT_START   	  = "act.aas";
		public const string ASSAULT_OPEN    	  = "act.aao";
		public const string ASSAULT_JOIN    	  = "act.aaj";
		public const string ASSAULT_EXTEND  	  = "act.aex";
		public const string ASSAULT_REMOVE_PARTY  = "act.apc";
		public const string ASSAULT_PARTY_ADD  	  = "ass.pas";
		public const string ASSAULT_PARTY_UPDATE  = "ass.pup";
		public const string ASSAULT_PARTY_REACHED = "ass.pre";
		public const string ASSAULT_ADD  	  	  = "ass.add";
		public const string ASSAULT_UPDATE  	  = "ass.upd";
		public const string ASSAULT_DELETE  	  = "ass.del";
		public const string ASSAULT_COUNT  	  	  = "ass.cnt";
		
		/// <summary>
		/// ASSAULT_CREATE and ASSAULT_JOIN are both sent and listened for under the same code, so
		/// the server's reply to those requests arrives here. The other registered codes are never
		/// sent by this class.
		/// </summary>
		public AssaultPlugin(ServerController server) 
		{
			server.AddServerEventListener(ASSAULT_CREATE, 	   AssaultCreateHandler);
			server.AddServerEventListener(ASSAULT_ADD,    	   AssaultAddHandler);
			server.AddServerEventListener(ASSAULT_DELETE,      AssaultDeleteHandler);
			server.AddServerEventListener(ASSAULT_UPDATE,      AssaultUpdateHandler);
			server.AddServerEventListener(ASSAULT_PARTY_ADD,   AssaultPartyAddHandler);
			server.AddServerEventListener(ASSAULT_PARTY_UPDATE,       AssaultPartyUpdateHandler);
			server.AddServerEventListener(ASSAULT_PARTY_REACHED,      AssaultPartyReachedHandler);
			server.AddServerEventListener(ASSAULT_COUNT,      AssaultCountHandler);
			server.AddServerEventListener(ASSAULT_JOIN, AssaultJoinHandler);
		}
		
		public event ParameterHandler<AssaultData> AssaultCreate;
		public event ParameterHandler<List<AssaultData>> AssaultAdd;
		public event ParameterHandler<AssaultData> AssaultUpdate;
		public event ParameterHandler<string> AssaultDelete;
		public event ParameterHandler<List<AssaultPartyData>> AssaultPartyAdd;
		public event ParameterHandler<AssaultPartyData> AssaultPartyUpdate;
		public event Parameter2Handler<string, int> AssaultPartyReached;
		public event EmptyHandler AssaultCount;
		public event EmptyHandler AssaultJoinResponse;

        private void AssaultJoinHandler(SocketEventData data)
        {
            if (AssaultJoinResponse != null) AssaultJoinResponse();
        }

        private void AssaultPartyUpdateHandler(SocketEventData data)
		{
			if (AssaultPartyUpdate == null) return;
			// Each update carries its own "aid", which is read from the same payload and given to
			// the party object.
			AssaultPartyUpdate(new AssaultPartyData(data.Data, data.ReceiveTime, data.Data["aid"]));
		}

		private void AssaultPartyReachedHandler(SocketEventData data)
		{
			if (AssaultPartyReached == null) return;
			// Passes the assault id string and the party's "uid" converted to int.
			AssaultPartyReached(data.Data["aid"], data.Data["uid"].AsInt);
		}

		private void AssaultCountHandler(SocketEventData data)
		{
			// The user's AssaultCount is replaced before the event fires, so listeners read the
			// new value from CoreBase.Game.User, and it is stored even when nobody listens.
			CoreBase.Game.User.AssaultCount = new AssaultCountData(data.Data);
			if (AssaultCount != null) AssaultCount();
		}
		
		private void AssaultDeleteHandler(SocketEventData data)
		{
			if (AssaultDelete != null) AssaultDelete(data.Data["aid"]);
		}
		
		private void AssaultPartyAddHandler(SocketEventData data)
		{
			if (AssaultPartyAdd == null) return;
			// Every party in one message shares the single envelope "aid". Each element of the
			// "pas" array becomes one AssaultPartyData stamped with the message's receive time,
			// and an empty array raises the event with an empty list.
			var aid = data.Data["aid"];
			List<AssaultPartyData> parties = new List<AssaultPartyData>();
			var jpas = data.Data["pas"].AsArray;
			for (int i = 0; i < jpas.Count; i++)
			{
				parties.Add(new AssaultPartyData(jpas[i], data.ReceiveTime, aid));
			}
			AssaultPartyAdd(parties);
		}
		
		private void AssaultUpdateHandler(SocketEventData data)
		{
			if (AssaultUpdate != null) AssaultUpdate(new AssaultData(data.Data, data.ReceiveTime));
		}
		
		private void AssaultAddHandler(SocketEventData data)
		{
			if (AssaultAdd == null) return;
			List<AssaultData> assaults = new List<AssaultData>();
			// Each element of the "ass" array becomes an AssaultData with the shared receive time;
			// an empty array still raises AssaultAdd with an empty list.
			var jass = data.Data["ass"].AsArray;
			for (int i = 0; i < jass.Count; i++)
			{
				assaults.Add(new AssaultData(jass[i], data.ReceiveTime));
			}
			AssaultAdd(assaults);
		}
		
		private void AssaultCreateHandler(SocketEventData data)
		{
		}

		/// <summary>
		/// fantomId defaults to 0. The hero flag is sent as the text "true" or "false", not as a
		/// number. DataHelper.CreateUnitsJson packs the whole unit dictionary into the single "unt"
		/// value.
		/// </summary>
		public void CreateAssault(int cityId, Point p, Dictionary<UnitId, int> units, bool sendHero, int timerId, int fantomId = 0)
		{
			SendAndWait(RequestBuilder.Build(ASSAULT_CREATE)
			.AddParam("cid", cityId)
			.AddParam("x", p.X)
			.AddParam("y", p.Y)
			.AddParam("h", sendHero.ToString().ToLowerInvariant())
			.AddParam("unt", DataHelper.CreateUnitsJson(units))
			.AddParam("tid", timerId)
			.AddParam("fid", fantomId)
			);
		}
		
		public void RequestAssaultList()
		{
			SendAndWait(RequestBuilder.Build(ASSAULT_LIST));
		}
		
		public void StartAssault(string id, int cityId)
		{
			SendAndWait(RequestBuilder.Build(ASSAULT_START).AddParam("cid", cityId).AddParam("aid", id));
		}
		
		public void CancelAssault(string id, int cityId)
		{
			SendAndWait(RequestBuilder.Build(ASSAULT_CANCEL).AddParam("cid", cityId).AddParam("aid", id));
		}
		
		public void AssaultOpen(string id)
		{
			SendAndWait(RequestBuilder.Build(ASSAULT_OPEN).AddParam("aid", id));
		}
		
		public void AssaultJoin(string id, int cityId, Dictionary<UnitId,int> units, bool sendHero, int fantomId = 0)
		{
			var request = RequestBuilder.Build(ASSAULT_JOIN)
				.AddParam("aid", id)
				.AddParam("cid", cityId)
				.AddParam("h", sendHero.ToString().ToLowerInvariant())
				.AddParam("unt", DataHelper.CreateUnitsJson(units))
				.AddParam("fid", fantomId);

			// Plain Send here, unlike every other request in this class.
			Send(request);
		}
		
		public void RemoveMember(int cityId, string asid, int uid)
		{
			// The asid argument goes out under the key "aid".
			SendAndWait(RequestBuilder.Build(ASSAULT_REMOVE_PARTY)
				.AddParam("aid", asid)
				.AddParam("cid", cityId)
				.AddParam("uid", uid));
		}
		
		public void AssaultExtend(string asid, bool money)
		{
			// The money flag is sent as lowercase "true" or "false" text.
			SendAndWait(RequestBuilder.Build(ASSAULT_EXTEND).AddParam("aid", asid).AddParam("m", money.ToString().ToLowerInvariant()));
		}
	}
}
