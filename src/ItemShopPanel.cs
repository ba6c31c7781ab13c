using System;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The item shop (PanelManager.OpenItemShop): the item groups as tabs over the shop's content.
/// It opens on the tab asked for, else on the group of the asked item type (Data "itemType"). Two
/// tabs above switch the content between the store and the player's own items (its inventory mode).
/// </summary>
public class ItemShopPanel : CaptionPanel
{
	/// <summary>The item group of each tab, in ItemTabsContainer's order (the captions AllianceMarketSeparatorBlock gives the groups).</summary>
	private static readonly ItemGroup[] TabGroups = { ItemGroup.Jewel, ItemGroup.Resource, ItemGroup.Boost, ItemGroup.Gift, ItemGroup.Weapon };

	private Scripts.ItemTabsContainer _tabs;
	private Scripts.ItemShopContent _content;
	private TabsContainer _modeTabs;
	private bool _isInventory;

	protected override void CreateControls()
	{
		base.CreateControls();
		DontCleanPanel = true;
		Caption = Language.Common.Store;
		_modeTabs = AddChild(new TabsContainer());
		_modeTabs.GroupTabs.AddTab().Text = Language.Items_Store_Dialog.Tab_ItemsStore;
		_modeTabs.GroupTabs.AddTab().Text = Language.Items_Store_Dialog.Tab_MyItems;
		_modeTabs.GroupTabs.SelectedTab = _isInventory ? 1 : 0;
		_modeTabs.SelectedTabChanged += ModeTabChangedHandler;
		_tabs = AddChild(new Scripts.ItemTabsContainer());
		_content = AddChild(IoCSetup.Resolve<Scripts.ItemShopContent>());
		_tabs.SelectedTabChanged += SelectedTabChangedHandler;
		SelectedTabChangedHandler(StartTab());
	}

	public override void Clean()
	{
		if (_tabs != null)
		{
			_tabs.SelectedTabChanged -= SelectedTabChangedHandler;
			_modeTabs.SelectedTabChanged -= ModeTabChangedHandler;
		}
		_modeTabs = null;
		_tabs = null;
		_content = null;
		base.Clean();
	}

	private int StartTab()
	{
		if (Data.Contain("tabIndex"))
		{
			return Math.Max(0, Math.Min(TabGroups.Length - 1, Data.Get<int>("tabIndex")));
		}
		var itemType = Data.Get<ItemType>("itemType");
		if (itemType != ItemType.None)
		{
			foreach (var item in CoreBase.Game.Dictionary.Items.Values)
			{
				if (item.Type != itemType) continue;
				var index = Array.IndexOf(TabGroups, item.ItemGroup);
				if (index >= 0) return index;
			}
		}
		return 0;
	}

	private void SelectedTabChangedHandler(int index)
	{
		if (_content == null || index < 0 || index >= TabGroups.Length)
		{
			return;
		}
		Data.Set("tabIndex", index);
		_content.RebuildItems(_isInventory, TabGroups[index]);
	}

	private void ModeTabChangedHandler(int index)
	{
		_isInventory = index == 1;
		_modeTabs.GroupTabs.SelectedTab = index;
		SelectedTabChangedHandler(Data.Get<int>("tabIndex"));
	}
}
