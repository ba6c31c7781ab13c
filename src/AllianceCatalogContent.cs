/*
 * Shows every dictionary item flagged for the alliance catalog in a scrolling list, grouped under
 * separator headers, or a centred empty message when there are none. CreateControls lays out
 * spacers, a top bar and the list, then fills the list and sets the empty state. _substate, set to
 * 1 here, chooses the IoC variant of the bar and tiles and also the empty message. Tile images
 * load only when the list reports a tile becoming visible, and Clean unsubscribes and pools the
 * list's BaseItem children.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class AllianceCatalogContent : VerticalDynamicContent
{
	private AllianceMarketTopBarBlock _topBar;

	protected ListBox _list;

	protected int _substate;

	/// <summary>
	/// Holds the summed height of the top and bottom border spacers only, not the top bar.
	/// RectChanged subtracts it when centring the empty block.
	/// </summary>
	protected int _excludeHeight;

	protected SpacingControl _messageSpacing;

	protected AllianceMarketEmptyBlock _allianceMarketEmptyBlock;

	public AllianceCatalogContent()
		: base("EmptyControlWithBackground", 768)
	{
		_layoutType = LayoutType.Vertical;
		_substate = 1;
	}

	public override void Clean()
	{
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
		SaveItemsToPool();
		base.Clean();
	}

	private void SaveItemsToPool()
	{
		_list.AddChildsToPool<BaseItem>();
		_list.CleanChilds();
	}

	protected virtual void AddTopSpacing()
	{
		AddChild(new VBorderSpacingControl(13));
		_excludeHeight += GetChild(ChildCount - 1).PreferableSize.Y;
	}

	protected virtual void AddBottomSpacing()
	{
		AddChild(new VBottomBorderSpacingControl(12));
		_excludeHeight += GetChild(ChildCount - 1).PreferableSize.Y;
	}

	protected virtual void AddTopBarSpacing()
	{
		AddChild(new VBorderSpacingControl(2));
	}

	protected virtual void AddItemsSeparator(DynamicControl control)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddTopSpacing();
		_topBar = IoCSetup.Resolve<AllianceMarketTopBarBlock>(_substate);
		AddChild(_topBar);
		AddTopBarSpacing();
		_list = AddChild<ListBox>();
		_list.ItemVisibleChanged += ItemVisibleChangedHandler;
		_list.DisableInvisibleItems = true;
		_messageSpacing = new SpacingControl();
		// The spacer and the empty block sit in the list ahead of any item, so resizing the spacer
		// pushes the block down. Both start hidden.
		_list.AddChild(_messageSpacing);
		_messageSpacing.Visible = false;
		// Substate 0 gets the text pointing to the item catalogue and its own prefab; any other
		// value gets the no-items text.
		_allianceMarketEmptyBlock = new AllianceMarketEmptyBlock((_substate != 0) ? Language.ClanStore_Dialog.NoItemsAvailableAtTheMoment : Language.ClanStore_Dialog.AtTheMomentThereAreNoAvailableItemsButYouCanProcureThemFromTheItemCatalogue, (_substate != 0) ? string.Empty : "AlliancePanel/AllianceMarket/AllianceMarketEmptyBlock");
		_allianceMarketEmptyBlock.IsFlexibleHeight = true;
		_list.AddChild(_allianceMarketEmptyBlock);
		_allianceMarketEmptyBlock.Visible = false;
		AddBottomSpacing();
		_list.DecelerationAmount = 0.7f;
		_list.ListDirection = UIListBox.ListDirection.TopToBottom;
		_list.Anchor = HorizontalAnchor.Center;
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
		// FillShopItems resets visibility and fills the list first; ItemsChangedHandler then
		// decides whether the empty state replaces it.
		FillShopItems();
		ItemsChangedHandler();
	}

	protected virtual void ItemsChangedHandler()
	{
		int num = 0;
		foreach (KeyValuePair<int, DictionaryInfo.Item> item in CoreBase.Game.Dictionary.Items)
		{
			if (item.Value.IsInAllianceCatalog)
			{
				num++;
			}
		}
		// With zero flagged items the empty state shows and scrolling is locked; RectChanged then
		// sizes the spacer at once.
		_messageSpacing.Visible = num == 0;
		_allianceMarketEmptyBlock.Visible = num == 0;
		_list.AllowScroll = num > 0;
		if (_allianceMarketEmptyBlock.Visible)
		{
			RectChanged();
		}
	}

	protected virtual void FillShopItems()
	{
		_messageSpacing.Visible = false;
		_allianceMarketEmptyBlock.Visible = false;
		_list.AllowScroll = true;
		int num = 0;
		List<DictionaryInfo.Item> list = new List<DictionaryInfo.Item>();
		ItemGroup itemGroup = default(ItemGroup);
		foreach (KeyValuePair<int, DictionaryInfo.Item> item in CoreBase.Game.Dictionary.Items)
		{
			if (item.Value.IsInAllianceCatalog)
			{
				list.Add(item.Value);
			}
		}
		// Sorts by higher ItemGroup first, then by lower SortId. Groups 2, 1, 2 with SortIds 5, 3,
		// 1 end up ordered as (2,1), (2,5), (1,3).
		list.Sort(delegate(DictionaryInfo.Item def1, DictionaryInfo.Item def2)
		{
			if (def1.ItemGroup != def2.ItemGroup)
			{
				return def2.ItemGroup - def1.ItemGroup;
			}
			return def1.SortId - def2.SortId;
		});
		for (int i = 0; i < list.Count; i++)
		{
			DictionaryInfo.Item itemInfo = list[i];
			// A header and a 3-unit spacer start each new group. itemGroup begins at
			// default(ItemGroup), so if the first item's group equals that default it gets no
			// header.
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
			AllianceMarketItem allianceMarketItem = IoCSetup.Resolve<AllianceMarketItem>(_substate);
			allianceMarketItem.Visible = true;
			_list.AddChild(allianceMarketItem);
			// The separator hook runs only between neighbours in the same group; the base version
			// adds nothing.
			if (i < list.Count - 1 && itemGroup == list[i + 1].ItemGroup)
			{
				AddItemsSeparator(_list);
			}
			allianceMarketItem.SetItem(itemInfo);
			num++;
		}
	}

	protected override void RectChanged()
	{
		base.RectChanged();
		if (!_allianceMarketEmptyBlock.Visible)
		{
			return;
		}
		Point preferableSize = _allianceMarketEmptyBlock.PreferableSize;
		// Height 600, excluded height 40 and block height 200 give (600 - 40) / 2 - 200 / 2 = 180
		// for the spacer. Integer division drops halves.
		int num = UIWidget.height - _excludeHeight;
		num /= 2;
		num -= preferableSize.Y / 2;
		_messageSpacing.Size.Y = num;
	}

	private void AllianceChangedHandler(UpdateTypes v)
	{
		if (v == UpdateTypes.Remove)
		{
			PanelManager.CloseAll();
		}
	}

	private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
	{
		BaseItem baseItem = control as BaseItem;
		if (baseItem != null)
		{
			UpdateItem(isVisible, baseItem);
		}
	}

	protected virtual void UpdateItem(bool isVisible, BaseItem item)
	{
		// Hiding a tile does nothing here.
		if (isVisible)
		{
			item.LoadImage();
		}
	}
}
