/*
 * Builds one category row for each distinct protection type among the dictionary's enabled
 * armours, in ascending enum value. Expanding is exclusive: a tap collapses every category before
 * possibly opening the tapped one. Choosing a sub-category hides the scroll and adds a
 * CraftItemsBlock, which Back removes again. Progress follows CraftManager's CraftChanged, checked
 * against the user's armour craft queue.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The forge's items tab: the kinds of armour, each opening onto its sub-categories; a chosen
/// sub-category shows the items to craft in the list's place (Back returns to the list). Its tab
/// shows progress while an item is being crafted.
/// </summary>
public class CraftContent : BuildingContentControl, ITabProgressContent
{
	private Scroll _scroll;
	/// <summary>
	/// Non-null exactly while an item list replaces the categories. Back and
	/// CategorySelectedHandler read it to know which view is showing.
	/// </summary>
	private CraftItemsBlock _items;
	/// <summary>
	/// Kept so Clean can unhook each category's events, and so taps and SelectTabAndExpand can
	/// reach every category.
	/// </summary>
	private readonly List<CraftItemsCategory> _categories = new List<CraftItemsCategory>();

	public CraftContent()
		: base("EmptyControl")
	{
	}

	public event EmptyHandler ProgressStarted;

	public event EmptyHandler ProgressFinished;

	public bool IsProgressActive
	{
		// Active while the user's armour craft queue holds any entry.
		get { return CoreBase.Game.User.CraftQueue.Count > 0; }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		AddChild(new TopBorderControl(true));
		_scroll = AddChild<Scroll>();

		// Disabled armours add no type, and each type is taken only once. For example, enabled
		// armours of types Helmet, Armor and Helmet give two categories.
		var types = new List<ProtectionType>();
		foreach (var armor in CoreBase.Game.Dictionary.Armors.Values)
		{
			if (armor.Enabled && !types.Contains(armor.ProtectionType))
			{
				types.Add(armor.ProtectionType);
			}
		}
		// Sorting enum values orders them by their underlying numbers, so the categories follow
		// the enum rather than the dictionary's order.
		types.Sort();
		foreach (var type in types)
		{
			var category = new CraftItemsCategory(type, ProtectionTypeName(type));
			category.ChangeCategoryEvent += ChangeCategoryHandler;
			category.CategorySelectedEvent += CategorySelectedHandler;
			_categories.Add(category);
			_scroll.AddChild(category);
		}
		// Subscribed once the categories exist; removed in Clean.
		CoreBase.Game.CraftManager.CraftChanged += CraftChangedHandler;
	}

	public override void Clean()
	{
		// The manager and category events are unhooked before the base cleans, so no callback
		// reaches a cleaned control.
		CoreBase.Game.CraftManager.CraftChanged -= CraftChangedHandler;
		foreach (var category in _categories)
		{
			category.ChangeCategoryEvent -= ChangeCategoryHandler;
			category.CategorySelectedEvent -= CategorySelectedHandler;
		}
		_categories.Clear();
		_scroll = null;
		_items = null;
		base.Clean();
	}

	/// <summary>Opens the kind of armour of a hero's slot, closing the others.</summary>
	public void SelectTabAndExpand(ProtectionType type)
	{
		// Goes through the tap handler, so the toggle rule described there applies. A type with no
		// category does nothing.
		foreach (var category in _categories)
		{
			if (category.CategoryType == type)
			{
				ChangeCategoryHandler(category);
				return;
			}
		}
	}

	public override bool Back()
	{
		// Returns false while the category list is showing, leaving the press to the caller.
		// Returns true when it has closed the item list.
		if (_items == null)
		{
			return false;
		}
		_items.Clean();
		_items = null;
		// Once the block is gone, the scroll is shown again and the layout is updated.
		_scroll.Visible = true;
		Update();
		return true;
	}

	private void ChangeCategoryHandler(CraftItemsCategory selected)
	{
		// The state is read before every category is collapsed, so the tap is judged by the tapped
		// category's state at that moment. If its CategoryEnabled is false, it opens alone; if
		// true, all categories end up closed.
		var open = !selected.CategoryEnabled;
		foreach (var category in _categories)
		{
			category.RemoveSubCategories();
		}
		if (open)
		{
			selected.OpenSubCategories();
		}
	}

	private void CategorySelectedHandler(ProtectionType type, ArmorCategory category)
	{
		// A block already on show is cleaned before a new one replaces it, so only one block
		// exists at a time.
		if (_items != null)
		{
			_items.Clean();
		}
		_scroll.Visible = false;
		_items = AddChild(new CraftItemsBlock(type, category));
		Update();
	}

	private static string ProtectionTypeName(ProtectionType type)
	{
		// A protection type without a case gets an empty caption.
		switch (type)
		{
			case ProtectionType.Armor: return Language.ArmorsMoreDetailed_Dialog.Armor;
			case ProtectionType.Boots: return Language.ArmorsMoreDetailed_Dialog.Boots;
			case ProtectionType.Helmet: return Language.ArmorsMoreDetailed_Dialog.Helmet;
			case ProtectionType.Weapon: return Language.ArmorsMoreDetailed_Dialog.Weapon;
			case ProtectionType.Amulet: return Language.ArmorsMoreDetailed_Dialog.Amulet;
			default: return string.Empty;
		}
	}

	private void CraftChangedHandler(UpdateTypes type, string key)
	{
		// ProgressStarted fires on every Add, but ProgressFinished fires only when the queue is
		// empty after a Remove. CraftManager updates the queue before raising CraftChanged, so the
		// count seen here is already the new one. For example, with two crafts queued, one
		// finishing leaves one in the queue and nothing is raised.
		if (type == UpdateTypes.Add && ProgressStarted != null)
		{
			ProgressStarted();
		}
		else if (type == UpdateTypes.Remove && !IsProgressActive && ProgressFinished != null)
		{
			ProgressFinished();
		}
	}
}
