/*
 * Connects the crafting part of the protocol to the rest of the client. The constructor maps
 * incoming server message keys to private handlers. Each handler wraps the raw SocketEventData in
 * a typed object and raises one public event, with an UpdateTypes value chosen by the key. Public
 * methods work the other way: they build a request under an action key with short parameter names
 * and pass it to the inherited SendAndWait. Some keys go both ways, so a key can be sent as a
 * request and also arrive as a server message.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
namespace Server
{
	public class CraftPlugin : BasePlugin
	{
		/// <summary>
		/// Keys in the mat, jwr, jct, cft and arm groups arrive from the server. The constructor
		/// ties each one to a handler whose UpdateTypes follows the suffix (add, upd, del, rfr).
		/// The exception is arm.rst, which goes to a separate reset event.
		/// </summary>
		public const string MATERIAL_ADD = "mat.add";
		public const string MATERIAL_UPDATE = "mat.upd";
		public const string MATERIAL_DELETE = "mat.del";
		public const string MATERIAL_REFRESH = "mat.rfr";
		
		public const string JEWEL_ADD = "jwr.add";
		public const string JEWEL_REMOVE = "jwr.del";
		public const string JEWEL_UPDATE = "jwr.upd";
		
		public const string JEWEL_CRAFT_ADD = "jct.add";
		public const string JEWEL_CRAFT_DEL = "jct.del";
		public const string JEWEL_CRAFT_UPDATE = "jct.upd";
		
		public const string CRAFT_ADD = "cft.add";
		public const string CRAFT_UPDATE = "cft.upd";
		public const string CRAFT_DELETE = "cft.del";
		
		/// <summary>
		/// Action keys sent by the request methods below. In this group, only the two speed-up keys
		/// and the armor destroy key are also registered as incoming messages in the constructor.
		/// </summary>
		public const string CRAFT_MATERIAL 			= "act.crm";
		public const string INSERT_JEWEL			= "act.inj";
		public const string REMOVE_JEWEL			= "act.rmj";
		public const string CRAFT_ARMOR				= "act.crs";
		public const string CRAFT_CANCEL			= "act.acc";
		public const string CRAFT_SPEED_UP			= "act.asd";
		public const string CRAFT_JEWEL				= "act.scj";
		public const string JEWEL_CRAFT_CANCEL		= "act.ccj";
		public const string JEWEL_CRAFT_SPEED_UP	= "act.csj";
		public const string ARMOR_DESTROY			= "act.arr";
		
		public const string ARMOR_ADD 			= "arm.add";
		public const string ARMOR_REMOVE 		= "arm.del";
		public const string ARMOR_UPDATE 		= "arm.upd";
		public const string ARMOR_RESET 		= "arm.rst";
		
		/// <summary>
		/// These three keys are only sent as requests; the constructor registers no listener for
		/// them.
		/// </summary>
		public const string CRAFT_COMPLETE 				= "act.acm";
		public const string JEWEL_CRAFT_COMPLETE 		= "act.cjc";
		public const string ARMOR_DESTROY_ON_HERO		= "act.har2";
		
		/// <summary>
		/// ARMOR_DESTROY and ARMOR_REMOVE both route to ArmorRemoveHandler. A server message under
		/// either key therefore raises ArmorChanged with UpdateTypes.Remove.
		/// </summary>
		public CraftPlugin(ServerController server) 
		{
			server.AddServerEventListener(JEWEL_ADD, new ServerController.ServerEventHandler(JewelAddHandler));
			server.AddServerEventListener(JEWEL_REMOVE, new ServerController.ServerEventHandler(JewelRemoveHandler));
			server.AddServerEventListener(JEWEL_UPDATE, new ServerController.ServerEventHandler(JewelUpdateHandler));
			
			server.AddServerEventListener(MATERIAL_ADD, new ServerController.ServerEventHandler(MaterialAddHandler));
			server.AddServerEventListener(MATERIAL_UPDATE, new ServerController.ServerEventHandler(MaterialUpdateHandler));
			server.AddServerEventListener(MATERIAL_DELETE, new ServerController.ServerEventHandler(MaterialDeleteHandler));
			server.AddServerEventListener(MATERIAL_REFRESH, new ServerController.ServerEventHandler(MaterialRefreshHandler));
			
			server.AddServerEventListener(JEWEL_CRAFT_ADD, new ServerController.ServerEventHandler(JewelCraftAddHandler));
			server.AddServerEventListener(JEWEL_CRAFT_UPDATE, new ServerController.ServerEventHandler(JewelCraftUpdateHandler));
			server.AddServerEventListener(JEWEL_CRAFT_DEL, new ServerController.ServerEventHandler(JewelCraftDeleteHandler));
			
			server.AddServerEventListener(CRAFT_ADD, new ServerController.ServerEventHandler(CraftAddHandler));
			server.AddServerEventListener(CRAFT_UPDATE, new ServerController.ServerEventHandler(CraftUpdateHandler));
			server.AddServerEventListener(CRAFT_DELETE, new ServerController.ServerEventHandler(CraftDeleteHandler));
			
			server.AddServerEventListener(ARMOR_DESTROY, new ServerController.ServerEventHandler(ArmorRemoveHandler));
			server.AddServerEventListener(ARMOR_ADD, new ServerController.ServerEventHandler(ArmorAddHandler));
			server.AddServerEventListener(ARMOR_REMOVE, new ServerController.ServerEventHandler(ArmorRemoveHandler));
			server.AddServerEventListener(ARMOR_UPDATE, new ServerController.ServerEventHandler(ArmorUpdateHandler));
			server.AddServerEventListener(ARMOR_RESET, new ServerController.ServerEventHandler(ArmorResetHandler));

			server.AddServerEventListener(CRAFT_SPEED_UP, new ServerController.ServerEventHandler(CraftSuccessSpeedUpHandler));
			server.AddServerEventListener(JEWEL_CRAFT_SPEED_UP, new ServerController.ServerEventHandler(JewelCraftSuccessSpeedUpHandler));
		}
		
		/// <summary>
		/// UpdateHandler events pass the kind of change together with the payload, while
		/// ParameterHandler events pass only a payload.
		/// </summary>
		public event UpdateHandler<MaterialEventData> MaterialChanged;
		public event UpdateHandler<JewelEventData> JewelChanged;
		public event UpdateHandler<JewelCraftEventData> JewelCraftChanged;
		public event UpdateHandler<CraftEventData> CraftChanged;
		/// <summary>
		/// SuccessSpeedUp and JewelSuccessSpeedUp are raised for incoming speed-up messages, always
		/// with UpdateTypes.Update.
		/// </summary>
		public event UpdateHandler<CraftEventData> SuccessSpeedUp;
		public event UpdateHandler<JewelCraftEventData> JewelSuccessSpeedUp;
		public event UpdateHandler<ArrayData<ArmorData>> ArmorChanged;
		public event ParameterHandler<ArrayData<ArmorData>> ArmorReseted;
		/// <summary>
		/// Raised by DestroyArmor itself rather than by a server message, and carries the armor id
		/// that was sent.
		/// </summary>
		public event ParameterHandler<int> WaitingForDestroyArmor;
		
		/// <summary>
		/// The three jewel handlers share one event and differ only in the UpdateTypes they pass,
		/// so subscribers must branch on that value.
		/// </summary>
		private void JewelAddHandler(SocketEventData data) 
		{
			// The null check skips building the event data when nobody listens, so such a message
			// is dropped rather than queued.
			if(JewelChanged != null) 
			{
				JewelChanged(UpdateTypes.Add, new JewelEventData(data));
			}
		}
		
		private void JewelUpdateHandler(SocketEventData data) 
		{
			if(JewelChanged != null) 
			{
				JewelChanged(UpdateTypes.Update, new JewelEventData(data));
			}
		}
		
		private void JewelRemoveHandler(SocketEventData data) 
		{
			if(JewelChanged != null) 
			{
				JewelChanged(UpdateTypes.Remove, new JewelEventData(data));
			}
		}
		
		/// <summary>
		/// Registered on the same key that SpeedupCraft sends, so a server message under the
		/// speed-up key lands here.
		/// </summary>
		private void CraftSuccessSpeedUpHandler(SocketEventData data)
		{
			if (SuccessSpeedUp != null)
			{
				SuccessSpeedUp(UpdateTypes.Update, new CraftEventData(data));
			}
		}
		
		private void JewelCraftSuccessSpeedUpHandler(SocketEventData data)
		{
			if (JewelSuccessSpeedUp != null)
			{
				JewelSuccessSpeedUp(UpdateTypes.Update, new JewelCraftEventData(data));
			}
		}
		
		private void MaterialAddHandler(SocketEventData data) 
		{
			if(MaterialChanged != null) 
			{
				MaterialChanged(UpdateTypes.Add, new MaterialEventData(data));
			}
		}
		
		private void MaterialDeleteHandler(SocketEventData data) 
		{
			if(MaterialChanged != null) 
			{
				MaterialChanged(UpdateTypes.Remove, new MaterialEventData(data));
			}
		}
		
		/// <summary>
		/// This is the only handler in the class that passes UpdateTypes.Refresh.
		/// </summary>
		private void MaterialRefreshHandler(SocketEventData data) 
		{
			if(MaterialChanged != null) 
			{
				MaterialChanged(UpdateTypes.Refresh, new MaterialEventData(data));
			}
		}
		
		private void MaterialUpdateHandler(SocketEventData data) 
		{
			if(MaterialChanged != null) 
			{
				MaterialChanged(UpdateTypes.Update, new MaterialEventData(data));
			}
		}
		
		private void CraftAddHandler(SocketEventData data)
		{
			if(CraftChanged != null) 
			{
				CraftChanged(UpdateTypes.Add, new CraftEventData(data));
			}
		}
		
		private void CraftUpdateHandler(SocketEventData data) 
		{
			if(CraftChanged != null) 
			{
				CraftChanged(UpdateTypes.Update, new CraftEventData(data));
			}
		}
		
		private void CraftDeleteHandler(SocketEventData data) 
		{
			if(CraftChanged != null) 
			{
				CraftChanged(UpdateTypes.Remove, new CraftEventData(data));
			}
		}
		
		private void JewelCraftAddHandler(SocketEventData data)
		{
			if(JewelCraftChanged != null) 
			{
				JewelCraftChanged(UpdateTypes.Add, new JewelCraftEventData(data));
			}
		}
		
		private void JewelCraftUpdateHandler(SocketEventData data) 
		{
			if(JewelCraftChanged != null) 
			{
				JewelCraftChanged(UpdateTypes.Update, new JewelCraftEventData(data));
			}
		}
		
		private void JewelCraftDeleteHandler(SocketEventData data) 
		{
			if(JewelCraftChanged != null) 
			{
				JewelCraftChanged(UpdateTypes.Remove, new JewelCraftEventData(data));
			}
		}
		
		/// <summary>
		/// The casts send each enum as its underlying int value, and count goes under "c".
		/// </summary>
		public void CraftMaterial(int cityId, int count, int materialId, MaterialClassType classType, ObtainType obtainType)
		{
			SendAndWait(RequestBuilder.Build(CRAFT_MATERIAL)
				.AddParam("cid", cityId)
				.AddParam("mid", materialId)
				.AddParam("oid", ((int) obtainType))
				.AddParam("clid", ((int)classType))
				.AddParam("c", count));
		}
		
		/// <summary>
		/// heroArmor is sent under "h" as a bool rather than converted to 1 or 0. armorKey and the
		/// two slot ids are sent as akk, sid and jsid.
		/// </summary>
		public void InsertJewel(int cityId, bool heroArmor, int armorKey, int heroArmorSlotId, int jewelrySlotId, MaterialClassType classType, int jewerlyType)
		{
			SendAndWait(RequestBuilder.Build(INSERT_JEWEL)
				.AddParam("cid", cityId)
				.AddParam("h", heroArmor)
				.AddParam("akk", armorKey)	
				.AddParam("sid", heroArmorSlotId)
				.AddParam("jsid", jewelrySlotId)
				.AddParam("clid", (int)classType)
				.AddParam("jid", jewerlyType));
		}
		
		/// <summary>
		/// Uses the same addressing as InsertJewel, plus itemId under "iid" and the money flag
		/// under "m", which is sent as a bool.
		/// </summary>
		public void RemoveJewel(int cityId, bool heroArmor, int armorKey, int heroArmorSlotId, int jewelrySlotId, int itemId, bool money)
		{
			SendAndWait(RequestBuilder.Build(REMOVE_JEWEL)
				.AddParam("cid", cityId)
				.AddParam("h", heroArmor)
				.AddParam("akk", armorKey)	
				.AddParam("sid", heroArmorSlotId)
				.AddParam("jsid", jewelrySlotId)
				.AddParam("iid", itemId)
				.AddParam("m", money));
		}
		
		/// <summary>
		/// materials is added under "mtr" exactly as the caller built it.
		/// </summary>
		public void CraftArmor(int cityId, int armorId, ObtainType obtainType, JSONArray materials)
		{
			SendAndWait(RequestBuilder.Build(CRAFT_ARMOR)
				.AddParam("cid", cityId)
				.AddParam("aid", armorId)
				.AddParam("oid", (int)obtainType)
				.AddParam("mtr", materials));
		}
		
		/// <summary>
		/// Sends the CRAFT_JEWEL action key; the method name and the key name differ.
		/// </summary>
		public void CombineJewel(int cityId, int jewelId, ObtainType obtainType, MaterialClassType classType)
		{
			SendAndWait(RequestBuilder.Build(CRAFT_JEWEL)
				.AddParam("cid", cityId)
				.AddParam("jid", jewelId)
				.AddParam("oid", (int)obtainType)
				.AddParam("clid", ((int)classType)));
		}
		
		/// <summary>
		/// money is converted to an int, so true sends m=1 and false sends m=0. The craft key goes
		/// under "ckk", where the jewel variant uses "jkk".
		/// </summary>
		public void SpeedupCraft(int cityId, string craftKey, int itemId, bool money, int count)
		{
			SendAndWait(RequestBuilder.Build(CRAFT_SPEED_UP)
				.AddParam("cid", cityId)
				.AddParam("ckk", craftKey)
				.AddParam("iid", itemId)
				.AddParam("m", money ? 1 : 0)
				.AddParam("c", count));
		}
		
		public void SpeedupJewelCraft(int cityId, string craftKey, int itemId, bool money, int count)
		{
			SendAndWait(RequestBuilder.Build(JEWEL_CRAFT_SPEED_UP)
				.AddParam("cid", cityId)
				.AddParam("jkk", craftKey)
				.AddParam("iid", itemId)
				.AddParam("m", money ? 1 : 0)
				.AddParam("c", count));
		}
		
		/// <summary>
		/// Cancel and complete use "ckk" for armor crafts and "jkk" for jewel crafts. Passing a key
		/// to the wrong method sends it under the wrong parameter name.
		/// </summary>
		public void CancelCraft(int cityId, string craftKey)
		{
			SendAndWait(RequestBuilder.Build(CRAFT_CANCEL)
				.AddParam("cid", cityId)
				.AddParam("ckk", craftKey));
		}
		
		public void CancelJewelCraft(int cityId, string craftKey)
		{
			SendAndWait(RequestBuilder.Build(JEWEL_CRAFT_CANCEL)
				.AddParam("cid", cityId)
				.AddParam("jkk", craftKey));
		}
		
		public void CompleteCraft(int cityId, string craftKey)
		{
			SendAndWait(RequestBuilder.Build(CRAFT_COMPLETE)
				.AddParam("cid", cityId)
				.AddParam("ckk", craftKey));
		}
		
		public void CompleteJewelCraft(int cityId, string craftKey)
		{
			SendAndWait(RequestBuilder.Build(JEWEL_CRAFT_COMPLETE)
				.AddParam("cid", cityId)
				.AddParam("jkk", craftKey));
		}
		
		/// <summary>
		/// The armor id goes under "akk". WaitingForDestroyArmor fires once SendAndWait returns,
		/// whatever the reply, and a server message on the same key reaches ArmorRemoveHandler
		/// separately.
		/// </summary>
		public void DestroyArmor(int cityId, int armorId)
		{
			SendAndWait(RequestBuilder.Build(ARMOR_DESTROY)
				.AddParam("cid", cityId)
				.AddParam("akk", armorId));
			
			if (WaitingForDestroyArmor != null)
			{
				WaitingForDestroyArmor(armorId);
			}
		}
		
		/// <summary>
		/// Armor payloads are read from the "arm" field and wrapped as ArrayData&lt;ArmorData&gt;,
		/// stamped with the message's ReceiveTime.
		/// </summary>
		private void ArmorAddHandler(SocketEventData data)
		{
			if(ArmorChanged != null)
			{
				ArmorChanged(UpdateTypes.Add, new ArrayData<ArmorData>(data.Data["arm"], data.ReceiveTime));
			}
		}
		
		private void ArmorRemoveHandler(SocketEventData data)
		{
			if(ArmorChanged != null)
			{
				ArmorChanged(UpdateTypes.Remove, new ArrayData<ArmorData>(data.Data["arm"], data.ReceiveTime));
			}			
		}
		
		private void ArmorUpdateHandler(SocketEventData data)
		{
			if(ArmorChanged != null)
			{
				ArmorChanged(UpdateTypes.Update, new ArrayData<ArmorData>(data.Data["arm"], data.ReceiveTime));
			}
		}
		
		/// <summary>
		/// Reset uses a ParameterHandler event with no UpdateTypes, so subscribers receive only the
		/// armor array.
		/// </summary>
		private void ArmorResetHandler(SocketEventData data)
		{
			if(ArmorReseted != null)
			{
				ArmorReseted(new ArrayData<ArmorData>(data.Data["arm"], data.ReceiveTime));
			}
		}
		
		
		/// <summary>
		/// Addresses the hero's armor by slot id under "sid" rather than by armor key, and does not
		/// raise WaitingForDestroyArmor.
		/// </summary>
		public void DestoryArmorOnHero(int cityId, int slotId)
		{
			SendAndWait(RequestBuilder.Build(ARMOR_DESTROY_ON_HERO)
				.AddParam("cid", cityId)
				.AddParam("sid", slotId));
		}
	}
}
