/*
 * Variant of the catalog content, using substate 0, that lists the alliance's stocked market items
 * instead of catalog-flagged ones. FillShopItems keeps only entries that have a non-zero count and
 * also exist in the dictionary, records their keys in _shownKeys and builds the list.
 * AllianceItemsChanged events compare the changed keys against that set and rebuild the list only
 * when an item enters or leaves stock.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class AllianceMarketContent : AllianceCatalogContent
{
	/// <summary>
	/// Keys of the items currently shown. It stays in step with the list because both are refilled
	/// together in FillShopItems.
	/// </summary>
	private readonly HashSet<int> _shownKeys = new HashSet<int>();

	public AllianceMarketContent()
	{
		_layoutType = LayoutType.Vertical;
		_substate = 0;
	}

	public override void Clean()
	{
		CoreBase.Game.AllianceManager.AllianceItemsChanged -= AllianceItemsChangedHandler;
		base.Clean();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		CoreBase.Game.AllianceManager.AllianceItemsChanged += AllianceItemsChangedHandler;
	}

	protected virtual void ItemsChangedHandler(UpdateTypes type, List<int> list)
	{
		// Counts market entries with a non-zero count, whatever the arguments are. A count of zero
		// shows the empty block and disables scrolling.
		int num = 0;
		foreach (KeyValuePair<int, ItemData> allianceMarketItem in CoreBase.Game.User.AllianceMarketItems)
		{
			if (allianceMarketItem.Value.Count != 0)
			{
				num++;
			}
		}
		_messageSpacing.Visible = num == 0;
		_allianceMarketEmptyBlock.Visible = num == 0;
		_list.AllowScroll = num > 0;
		if (_allianceMarketEmptyBlock.Visible)
		{
			RectChanged();
		}
	}

	protected override void FillShopItems()
	{
		_messageSpacing.Visible = false;
		_allianceMarketEmptyBlock.Visible = false;
		_list.AllowScroll = true;
		int num = 0;
		_shownKeys.Clear();
		List<DictionaryInfo.Item> list = new List<DictionaryInfo.Item>();
		ItemGroup itemGroup = default(ItemGroup);
		foreach (KeyValuePair<int, ItemData> allianceMarketItem in CoreBase.Game.User.AllianceMarketItems)
		{
			if (allianceMarketItem.Value.Count == 0)
			{
				continue;
			}
			DictionaryInfo.Item value;
			// Entries missing from the dictionary are skipped and left out of _shownKeys.
			if (CoreBase.Game.Dictionary.Items.TryGetValue(allianceMarketItem.Key, out value))
			{
				list.Add(value);
				_shownKeys.Add(allianceMarketItem.Key);
			}
		}
		// Only SortId orders the list, so a group can reappear after another group and then gets a
		// second header.
		list.Sort((DictionaryInfo.Item def1, DictionaryInfo.Item def2) => def1.SortId - def2.SortId);
		for (int i = 0; i < list.Count; i++)
		{
			DictionaryInfo.Item itemInfo = list[i];
			if (itemGroup != list[i].ItemGroup)
			{
				itemGroup = list[i].ItemGroup;
				AllianceMarketSeparatorBlock child = new AllianceMarketSeparatorBlock(itemGroup)
				{
					Visible = true
				};
				_list.AddChild(child);
				_list.AddChild(new VBorderSpacingControl(3));
			}
			AllianceMarketItem allianceMarketItem2 = IoCSetup.Resolve<AllianceMarketItem>(_substate);
			allianceMarketItem2.Visible = true;
			_list.AddChild(allianceMarketItem2);
			if (i < list.Count - 1 && itemGroup == list[i + 1].ItemGroup)
			{
				AddItemsSeparator(_list);
			}
			allianceMarketItem2.SetItem(itemInfo);
			num++;
		}
	}

	private void AllianceItemsChangedHandler(List<int> list)
	{
		// Every changed key is checked; the list is rebuilt when an item's stock state no longer
		// matches whether it is shown.
		bool rebuild = false;
		foreach (int key in list)
		{
			ItemData data;
			bool inStock = CoreBase.Game.User.AllianceMarketItems.TryGetValue(key, out data) && data.Count != 0;
			// For example, a shown key whose count drops from 5 to 3 still matches and changes
			// nothing, while a drop to 0 mismatches and triggers a rebuild.
			if (inStock != _shownKeys.Contains(key))
			{
				rebuild = true;
				break;
			}
		}
		if (rebuild)
		{
			// The scroll position is saved before clearing, restored after refilling, and then
			// discarded.
			_list.SavePosition();
			_list.CleanChilds();
			FillShopItems();
			_list.RestorePosition();
			_list.ErasePosition();
		}
	}
}
