/*
 * Builds the scrolling list of craftable armor for one protection type and armor category.
 * CreateControls creates the scroll, subscribes to the craft manager's craft and material events,
 * seeds the list from the user's craft queue and restores the saved scroll position. Clean saves
 * that position under the protection type's name and unsubscribes. Each queue addition clears and
 * refills the list, then inserts a progress block at the top. Items are split into enabled and
 * disabled groups, each sorted by level, and scroll visibility changes create or remove item
 * contents.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using ArmorCategory = Braredex.Vikings.Server.API.Dictionary.ArmorCategory;

using CraftQueueType = System.Collections.Generic.Dictionary<string, Data.CraftData>;
using CraftArmorItemType = CraftArmorItem;

using Assets.Scripts.NGUIScripts.Dynamic.Controls.Common.Hint.Craft;

public class CraftItemsBlock : BaseBlock
{
	public readonly ProtectionType ProtectionType;
	public readonly ArmorCategory ArmorCategory;

	private readonly List<CraftArmorItemType> _items = new List<CraftArmorItemType>();

	protected Scroll _scroll;
	private Data.CraftData _craftData;
	private CraftArmorProgressBlock _armorProgress;
	private DynamicControl _progressContainer;

	private CraftHintControl _hint;

	public CraftItemsBlock(ProtectionType type, ArmorCategory category)
		: base("EmptyControl")
	{
		ProtectionType = type;
		ArmorCategory = category;
	}

	public override Point PreferableSize
	{
		get
		{
			return new Point(768, 0, 0);
		}
	}

	/// <summary>
	/// The position is saved before base.Clean while the scroll still exists; the key matches the
	/// one RestorePosition reads in CreateControls.
	/// </summary>
	public override void Clean()
	{
		if (_scroll != null)
		{
			_scroll.SavePosition(ProtectionType.ToString());
		}
		_scroll = null;
		base.Clean();

		CoreBase.Game.CraftManager.CraftChanged -= CraftManagerOnCraftChanged;
		CoreBase.Game.CraftManager.MaterialChanged -= CraftManagerOnMaterialChanged;

		if (_hint != null)
		{
			_hint.Clean();
		}
	}

	protected virtual void AddTopSpacing()
	{
		AddChild(new VBorderSpacingControl(11));
	}

	protected virtual void AddBottomSpacing()
	{
		AddChild(new VBorderSpacingControl(11));
	}

	protected virtual void AddTopScrollSpacing(Scroll scroll)
	{

	}

	/// <summary>
	/// Creates an empty zero-size container; if a subclass leaves it null, CreateControls skips
	/// adding it to the scroll.
	/// </summary>
	protected virtual void InitProgressContainer()
	{
		_progressContainer = new DynamicControl(null);
		_progressContainer.SetRect(0, 0);
		_progressContainer.Update();
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		_scroll = new Scroll();

		InitProgressContainer();

		AddTopSpacing();
		AddChild(_scroll);

		_scroll.DisableInvisibleItems = true;
		AddTopScrollSpacing(_scroll);
		if (_progressContainer != null)
		{
			_scroll.AddChild(_progressContainer);
		}

		AddBottomSpacing();

		CoreBase.Game.CraftManager.CraftChanged += CraftManagerOnCraftChanged;
		CoreBase.Game.CraftManager.MaterialChanged += CraftManagerOnMaterialChanged;

		_scroll.Update();
		_hint = new CraftHintControl(Instance, 50);
		// Runs only after the scroll and the hint exist, because building items needs both.
		CheckCraft();

		_scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
		_scroll.RestorePosition(ProtectionType.ToString());

		Update();
	}

	/// <summary>
	/// Adds enabled items from highest to lowest level, since the list arrives sorted ascending;
	/// for levels 3, 5 and 8 the scroll receives 8, then 5, then 3.
	/// </summary>
	protected virtual void AddEnabledCraftItems(List<CraftArmorItemType> enabledCraftItems, int disbledCraftItemsCount)
	{
		for (int i = enabledCraftItems.Count - 1; i >= 0; i--)
		{
			_scroll.AddChild(enabledCraftItems[i]);
		}
	}

	protected virtual void AddDisabledCraftItems(List<CraftArmorItemType> disbledCraftItems)
	{
		for (int i = 0; i < disbledCraftItems.Count; i++)
		{
			_scroll.AddChild(disbledCraftItems[i]);
		}
	}

	protected override void VisibleChanged()
	{
		base.VisibleChanged();
		CraftManagerOnMaterialChanged();
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		CraftManagerOnMaterialChanged();
	}
	/// <summary>
	/// Refreshes each item's material state only while the block is visible; VisibleChanged and
	/// UpdateControls call this so a hidden block catches up when it is shown.
	/// </summary>
	private void CraftManagerOnMaterialChanged()
	{
		if (!Visible)
		{
			return;
		}
		for (int i = 0; i < _items.Count; i++)
		{
			_items[i].UpdateItem();
		}

		if (_scroll == null)
		{
			return;
		}
		_scroll.Update();
		_scroll.UpdatePosition();
	}

	/// <summary>
	/// Replays each queued craft as an Add; if the queue is empty, no refill has happened yet, so
	/// the items are filled here.
	/// </summary>
	private void CheckCraft()
	{
		CraftQueueType queue = CoreBase.Game.User.CraftQueue;
		var iterator = queue.GetEnumerator();
		while (iterator.MoveNext())
		{
			CraftManagerOnCraftChanged(UpdateTypes.Add, iterator.Current.Key);
		}
		
		if (_items.Count == 0)
		{
			FillItems();
		}
	}

	private void CraftManagerOnCraftChanged(UpdateTypes type, string data)
	{
		switch (type)
		{
			// Rebuilds the whole list so the progress block can go in at index 0 above all items;
			// data must be a key present in the user's craft queue.
			case UpdateTypes.Add:
			{
				ClearScroll();
				FillItems();
				_craftData = CoreBase.Game.User.CraftQueue[data];
				_armorProgress = new CraftArmorProgressBlock(_craftData);
				_scroll.AddChild(_armorProgress, 0);
				_scroll.UpdatePosition();
				_scroll.Update();
			}
				break;
			case UpdateTypes.Remove:
			{
				if (_armorProgress != null)
				{
					_scroll.RemoveChild(_armorProgress);
					_armorProgress.Clean();
					_scroll.Update();
					_scroll.UpdatePosition();
				}
			}
				break;
		}
	}

	private void ClearScroll()
	{
		_scroll.CleanChilds();
		_items.Clear();
	}

	private void FillItems()
	{
		List<CraftArmorItemType> enabledCraftItems = new List<CraftArmorItemType>();
		List<CraftArmorItemType> disbledCraftItems = new List<CraftArmorItemType>();
		int currentHeroLevel = CoreBase.Game.User.CurrentCity.Hero.Level;
		var enumerator = CoreBase.Game.Dictionary.Armors.GetEnumerator();
		while (enumerator.MoveNext())
		{
			DictionaryInfo.Armor Data = enumerator.Current.Value;
			if (Data.ProtectionType != ProtectionType || Data.Category != ArmorCategory)
			{
				continue;
			}
			CraftArmorItemType item = IoCSetup.Resolve<CraftArmorItemType>(Data, _hint);
			// An item is enabled only when all its materials are available and its level does not
			// exceed the hero's; for example, a level 12 item with every material stays disabled
			// for a level 10 hero.
			if (item.AllMaterialsEnabled && item.Level <= currentHeroLevel)
			{
				enabledCraftItems.Add(item);
			}
			else
			{
				disbledCraftItems.Add(item);
			}
			_items.Add(item);
		}

		enabledCraftItems.Sort((it1, it2) => it1.Level - it2.Level);
		disbledCraftItems.Sort((it1, it2) => it1.Level - it2.Level);
		AddEnabledCraftItems(enabledCraftItems, disbledCraftItems.Count);
		AddDisabledCraftItems(disbledCraftItems);
		_scroll.Update();
	}

	/// <summary>
	/// Children that are not craft items are ignored; visible items are activated before Create,
	/// and hidden ones are removed before they are deactivated.
	/// </summary>
	private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
	{
		CraftArmorItemType item = control as CraftArmorItemType;
		if (item == null)
		{
			return;
		}
		if (isVisible)
		{
			item.Instance.SetActive(true);
			item.Create();
		}
		else
		{
			item.Remove();
			item.Instance.SetActive(false);
		}
	}

}
