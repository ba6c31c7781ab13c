/*
 * Applies server item batches (add, update, remove) to the user's item dictionary keyed by item
 * id. It then raises ItemsChanged once with the update type and the ids it handled.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings;

public class ItemManager
{
	public ItemManager()
	{
		CoreBase.Server.Item.ItemsChanged += ItemsChangedHandler;
	}

	public event Parameter2Handler<UpdateTypes, List<int>> ItemsChanged;

	private void ItemsChangedHandler(UpdateTypes type, ItemEventData data)
	{
		List<int> list = new List<int>();
		foreach (ItemData item in data.List)
		{
			switch (type)
			{
			case UpdateTypes.Add:
				CoreBase.Game.User.Items[item.Id] = item;
				break;
			case UpdateTypes.Update:
				// Updates for items not held locally are skipped and left out of the reported ids.
				// Adds overwrite any existing entry, and removes of unknown ids are still
				// reported.
				if (!CoreBase.Game.User.Items.ContainsKey(item.Id))
				{
					continue;
				}
				CoreBase.Game.User.Items[item.Id].Update(item);
				break;
			case UpdateTypes.Remove:
				CoreBase.Game.User.Items.Remove(item.Id);
				break;
			}
			list.Add(item.Id);
		}
		// No event is raised for a batch that handled nothing, such as an update that names only
		// unknown items.
		if (list.Count > 0 && this.ItemsChanged != null)
		{
			this.ItemsChanged(type, list);
		}
	}
}
