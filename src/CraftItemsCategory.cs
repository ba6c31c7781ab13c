/*
 * Represents a collapsible craft-menu entry for one protection type, showing its icon and name. A
 * click only raises ChangeCategoryEvent with this entry, and the subscriber decides whether to
 * call OpenSubCategories or RemoveSubCategories. Opening builds a sub-category list, passes on its
 * selection events and reattaches any stored craft progress. One frame later it asks the enclosing
 * ListBox to scroll to this entry. Craft data given to AddProgress is kept while the entry is
 * closed and applied on the next open.
 */
using CraftItemsCategoryType = CraftItemsCategory;
using CraftInlaySubCategoryListType = CraftInlaySubCategoryList;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using ArmorCategory = Braredex.Vikings.Server.API.Dictionary.ArmorCategory;

public class CraftItemsCategory : DynamicControl
{
	public event ParameterHandler<CraftItemsCategoryType> ChangeCategoryEvent;
	public event Parameter2Handler<ProtectionType, ArmorCategory> CategorySelectedEvent;

	public ProtectionType CategoryType { get; private set; }

	private const string OpenSubCategoriesCoroutineName = "CraftItemsCategory:OpenSubCategories";

	/// <summary>
	/// Null while the entry is closed; CategoriesCount and AddProgress use this to tell an open
	/// entry from a closed one.
	/// </summary>
	private CraftInlaySubCategoryList _subCategoies;
	private Data.CraftData _craftData;

	protected int CategoriesCount
	{
		get { return _subCategoies != null ? _subCategoies.CategoriesCount  : 0; }
	}

	public CraftItemsCategory(ProtectionType categoryType, string categoryName)
		:base("BuildingsPanel/Blacksmith/Craft/CraftItemsCategory")
	{
		CategoryType = categoryType;
		Name = categoryName;
	}

	private readonly Property<string> _privateNameProperty = new Property<string>();
	public Property<string> NameProperty
	{
		get { return _privateNameProperty; }
	}
	public string Name
	{
		get { return NameProperty.GetValue(); }
		set { NameProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
	public Property<bool> ClickEffectEnableProperty
	{
		get { return _privateClickEffectEnableProperty; }
	}
	public bool ClickEffectEnable
	{
		get { return ClickEffectEnableProperty.GetValue(); }
		set { ClickEffectEnableProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateProgressEnabledProperty = new Property<bool>();
	public Property<bool> ProgressEnabledProperty
	{
		get { return _privateProgressEnabledProperty; }
	}
	public bool ProgressEnabled
	{
		get { return ProgressEnabledProperty.GetValue(); }
		set { ProgressEnabledProperty.SetValue(value); }
	}

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	public Property<Texture2D> ImageProperty
	{
		get { return _privateImageProperty; }
	}
	public Texture2D Image
	{
		get { return ImageProperty.GetValue(); }
		set { ImageProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateCategoryEnabledProperty = new Property<bool>();
	public Property<bool> CategoryEnabledProperty
	{
		get { return _privateCategoryEnabledProperty; }
	}
	public bool CategoryEnabled
	{
		get { return CategoryEnabledProperty.GetValue(); }
		set { CategoryEnabledProperty.SetValue(value); }
	}

	/// <summary>
	/// Progress is applied only after the list has been added as a child, because AddProgress hands
	/// the data to that list.
	/// </summary>
	public virtual void OpenSubCategories()
	{
		_subCategoies = IoCSetup.Resolve<CraftInlaySubCategoryListType>(CategoryType);
		_subCategoies.CategorySelectedEvent += CategorySelectedEventHandler;
		AddChild(_subCategoies);
		if (_craftData != null)
		{
			AddProgress(_craftData);
			ProgressEnabled = true;
		}
		Update();
		CategoryEnabled = true;

		// Scrolling to this entry runs one frame later under a fixed coroutine name; if there is
		// no ListBox ancestor, nothing happens.
		Helper.Wait1Frame(() =>
		{
			var parent = FindParent<ListBox>();
			if (parent == null)
			{
				return;
			}
			parent.ShowItem(IndexInParent);

		}, OpenSubCategoriesCoroutineName);
	}

	/// <summary>
	/// Unsubscribes before cleaning the list, and UpdateRect restores the collapsed size before the
	/// layout update.
	/// </summary>
	public void RemoveSubCategories()
	{
		if (_subCategoies == null)
		{
			return;
		}
		_subCategoies.CategorySelectedEvent -= CategorySelectedEventHandler;
		RemoveChild(_subCategoies);
		_subCategoies.Clean();
		_subCategoies = null;

		UpdateRect();
		Update();
		ProgressEnabled = false;
		CategoryEnabled = false;
	}

	/// <summary>
	/// Stores the data even while closed, so the next OpenSubCategories can show it.
	/// </summary>
	public void AddProgress(Data.CraftData craftData)
	{
		_craftData = craftData;
		if (_subCategoies == null)
		{
			return;
		}
		_subCategoies.AddProgress(_craftData);
		Update();
		if (_subCategoies != null)
		{
			ProgressEnabled = true;
		}
	}

	public void RemoveProgress()
	{
		// The data is cleared whether the entry is open or closed.
		_craftData = null;
		if (_subCategoies == null)
		{
			return;
		}
		_subCategoies.RemoveProgress();
		UpdateRect();
		Update();
		ProgressEnabled = false;
	}

	public void Click()
	{
		if (ChangeCategoryEvent != null)
		{
			ChangeCategoryEvent(this);
		}
	}

	public void OnPressStart()
	{
		ClickEffectEnable = true;
	}

	public void OnPressEnd()
	{
		ClickEffectEnable = false;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Looks up the icon by protection type in the game dictionary.
		string icon = CoreBase.Game.Dictionary.ProtectionsIcons[CategoryType];
		SetImage(ImageProperty, icon, false);
		AddItemSpacing();
	}

	protected virtual void AddItemSpacing()
	{
		AddChild(new VBorderSpacingControl(145));
	}

	/// <summary>
	/// Passes the list's selection upward unchanged, so outer code only needs to subscribe to this
	/// entry.
	/// </summary>
	private void CategorySelectedEventHandler(ProtectionType protectionType, ArmorCategory armorCategory)
	{
		if (CategorySelectedEvent != null)
		{
			CategorySelectedEvent(protectionType, armorCategory);
		}
	}

	/// <summary>
	/// 768 by 150 is the size restored after the sub-category list or its progress is removed.
	/// </summary>
	protected virtual void UpdateRect()
	{
		SetRect(768, 150);
	}
}
