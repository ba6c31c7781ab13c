using Data;

namespace Server
{
	/// <summary>
	/// Buys and uses items and raises ItemsChanged for the item updates the server sends.
	/// </summary>
	public class ItemPlugin : BasePlugin
	{
		public const string ITEMS_ADD = "itm.add";
		public const string ITEMS_UPDATE = "itm.upd";
		public const string ITEMS_DELETE = "itm.del";

		public const string ITEM_USE = "act.itu";
		public const string ITEM_BUY = "act.itb";
		public const string ITEM_BUY_AND_USE = "act.ita";

		public ItemPlugin(ServerController server)
		{
			server.AddServerEventListener(ITEMS_ADD, ItemsAddHandler);
			server.AddServerEventListener(ITEMS_UPDATE, ItemsUpdateHandler);
			server.AddServerEventListener(ITEMS_DELETE, ItemsDeleteHandler);
		}

		public event UpdateHandler<ItemEventData> ItemsChanged;

		public void UseItem(int cityId, int itemId, int count = 1)
		{
			SendAndWait(UseRequest(cityId, itemId, count));
		}

		/// <summary>
		/// Uses the hero's look-changing item for the look chosen, its id in "skn" as the hero's.
		/// </summary>
		public void UseItem(int cityId, int itemId, int count, int skinId)
		{
			SendAndWait(UseRequest(cityId, itemId, count).AddParam("skn", skinId));
		}

		private static RequestBuilder UseRequest(int cityId, int itemId, int count)
		{
			return RequestBuilder.Build(ITEM_USE)
				.AddParam("cid", cityId)
				.AddParam("iid", itemId)
				.AddParam("c", count);
		}

		/// <summary>
		/// The money flag goes out as 1 or 0 in "m".
		/// </summary>
		public void BuyItem(int itemId, bool money, int count = 1)
		{
			SendAndWait(RequestBuilder.Build(ITEM_BUY)
				.AddParam("iid", itemId)
				.AddParam("m", money ? 1 : 0)
				.AddParam("c", count));
		}

		public void BuyAndUseItem(int itemId, int cityId, int count = 1)
		{
			SendAndWait(RequestBuilder.Build(ITEM_BUY_AND_USE)
				.AddParam("iid", itemId)
				.AddParam("cid", cityId)
				.AddParam("c", count));
		}

		private void ItemsAddHandler(SocketEventData data)
		{
			if (ItemsChanged != null)
			{
				ItemsChanged(UpdateTypes.Add, new ItemEventData(data));
			}
		}

		private void ItemsUpdateHandler(SocketEventData data)
		{
			if (ItemsChanged != null)
			{
				ItemsChanged(UpdateTypes.Update, new ItemEventData(data));
			}
		}

		private void ItemsDeleteHandler(SocketEventData data)
		{
			if (ItemsChanged != null)
			{
				ItemsChanged(UpdateTypes.Remove, new ItemEventData(data));
			}
		}
	}
}
