/*
 * Builds a vertical list with one sub-category entry for Player and one for Monster, both for the
 * protection type given at construction. Each entry's selection event is passed on through this
 * list's own CategorySelectedEvent. AddProgress sends a craft in progress to the entry whose
 * category matches the crafted armor, and remembers that entry so RemoveProgress can detach it
 * later. Overridable hooks supply the spacing above and between entries.
 */
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using ArmorCategory = Braredex.Vikings.Server.API.Dictionary.ArmorCategory;

public class CraftInlaySubCategoryList : DynamicControl
{
	public event Parameter2Handler<ProtectionType, ArmorCategory> CategorySelectedEvent;

	private readonly ProtectionType _categoryType;

	private CraftInlaySubCategory _activeCategory;
	private List<CraftInlaySubCategory> _categories;

	public CraftInlaySubCategoryList(ProtectionType categoryType)
		:base("BuildingsPanel/Blacksmith/Craft/CraftInlaySubCategoryList")
	{
		_layoutType = LayoutType.Vertical;

		_categoryType = categoryType;
	}

	private readonly Property<string> _privateCountMonsterProperty = new Property<string>();
	public Property<string> CountMonsterProperty
	{
		get { return _privateCountMonsterProperty; }
	}
	public string CountMonster
	{
		get { return CountMonsterProperty.GetValue(); }
		set { CountMonsterProperty.SetValue(value); }
	}

	private readonly Property<string> _privateCountSimpleProperty = new Property<string>();
	public Property<string> CountSimpleProperty
	{
		get { return _privateCountSimpleProperty; }
	}
	public string CountSimple
	{
		get { return CountSimpleProperty.GetValue(); }
		set { CountSimpleProperty.SetValue(value); }
	}

	public override UnityEngine.Transform ContentTransform
	{
		get { return Instance.transform.Find("childs"); }
	}

	/// <summary>
	/// Zero until CreateControls has built the list.
	/// </summary>
	public int CategoriesCount
	{
		get { return _categories != null ? _categories.Count  : 0; }
	}
	/// <summary>
	/// Looks up the armor by the craft's id; if no entry's category matches, nothing is attached
	/// and the active entry stays as it was. For example, a Monster armor attaches progress to the
	/// second entry.
	/// </summary>
	public void AddProgress(Data.CraftData craftData)
	{
		DictionaryInfo.Armor data = CoreBase.Game.Dictionary.Armors[craftData.Id];
		if (data == null)
		{
			return;
		}
		// Stops at the first match, so only one entry receives progress.
		for (int i = 0; i < _categories.Count; i++)
		{
			if (_categories[i].ArmorCategory != data.Category)
			{
				continue;
			}
			_activeCategory = _categories[i];
			_activeCategory.AddProgress(craftData);
			Update();
			break;
		}
	}

	public void RemoveProgress()
	{
		if (_activeCategory != null)
		{
			_activeCategory.RemoveProgress();
			_activeCategory = null;
			Update();
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		AddUpSpacing();

		_categories = new List<CraftInlaySubCategory>();
		var armorCategoryList = new List<ArmorCategory>{ArmorCategory.Player, ArmorCategory.Monster};
		for (int i = 0; i < armorCategoryList.Count; i++)
		{
			var category = AddChild(new CraftInlaySubCategory(_categoryType, armorCategoryList[i]));
			category.CategorySelectedEvent += CategorySelectedEventHandler;
			_categories.Add(category);

			// The default hook adds spacing after every entry, including the last one.
			AddBetweenItemsSpacing(i, armorCategoryList);
		}
		Update();
	}

	protected virtual void AddBetweenItemsSpacing(int i, List<ArmorCategory> list)
	{
		AddChild(new VBorderSpacingControl(6));
	}

	protected virtual void AddUpSpacing()
	{
		AddChild(new VBorderSpacingControl(6));
	}

	/// <summary>
	/// Passes the entry's values on unchanged.
	/// </summary>
	private void CategorySelectedEventHandler(ProtectionType protectionType, ArmorCategory armorCategory)
	{
		if (CategorySelectedEvent != null)
		{
			CategorySelectedEvent(protectionType, armorCategory);
		}
	}
}
