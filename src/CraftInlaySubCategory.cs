/*
 * Represents a clickable craft-menu entry for one pair of protection type and armor category, both
 * fixed at construction. A click raises CategorySelectedEvent with that pair, and press start and
 * end switch a click-effect flag on and off. CreateControls marks monster entries and sets a
 * separator description for the player and monster categories. AddProgress and RemoveProgress
 * attach and detach at most one progress child at a time.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using ArmorCategory = Braredex.Vikings.Server.API.Dictionary.ArmorCategory;

public class CraftInlaySubCategory : DynamicControl
{
	public event Parameter2Handler<ProtectionType, ArmorCategory> CategorySelectedEvent;

	private readonly ProtectionType _protectionType;
	private readonly ArmorCategory _armorCategory;

	public CraftInlaySubCategory(ProtectionType protectionType, ArmorCategory armorCategory)
		:base("BuildingsPanel/Blacksmith/Craft/CraftItemsSubCategory")
	{
		_protectionType = protectionType;
		_armorCategory = armorCategory;
	}

	private CraftItemsCategoryProgress _progress;

	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	public Property<string> DescriptionProperty
	{
		get { return _privateDescriptionProperty; }
	}
	public string Description
	{
		get { return DescriptionProperty.GetValue(); }
		set { DescriptionProperty.SetValue(value); }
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

	private readonly Property<bool> _privateMonsterCategoryProperty = new Property<bool>();
	public Property<bool> MonsterCategoryProperty
	{
		get { return _privateMonsterCategoryProperty; }
	}
	public bool MonsterCategory
	{
		get { return MonsterCategoryProperty.GetValue(); }
		set { MonsterCategoryProperty.SetValue(value); }
	}

	/// <summary>
	/// Nothing is raised when no handler is subscribed.
	/// </summary>
	public void Click()
	{
		if (CategorySelectedEvent != null)
		{
			CategorySelectedEvent(_protectionType, _armorCategory);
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

	public override UnityEngine.Transform ContentTransform
	{
		// Returns the prefab's child named "childs"; Find returns null if the prefab has no such
		// child.
		get { return Instance.transform.Find("childs"); }
	}
	public ArmorCategory ArmorCategory
	{
		get { return _armorCategory; }
	}
	public ProtectionType ProtectionType
	{
		get { return _protectionType; }
	}

	/// <summary>
	/// A second call while a progress child exists is ignored, even with different craft data, so
	/// RemoveProgress must run first to replace it.
	/// </summary>
	public void AddProgress(Data.CraftData craftData)
	{
		if (_progress != null)
		{
			return;
		}
		_progress = new CraftItemsCategoryProgress(craftData);
		AddChild(_progress);
	}

	/// <summary>
	/// Detaches the child before cleaning it, then clears the field so a later AddProgress can
	/// attach a new one; does nothing when none is attached.
	/// </summary>
	public void RemoveProgress()
	{
		if (_progress == null)
		{
			return;
		}
		RemoveChild(_progress);
		_progress.Clean();
		_progress = null;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Categories other than Player and Monster keep whatever Description was already set.
		MonsterCategory = _armorCategory == ArmorCategory.Monster;
		if (_armorCategory == ArmorCategory.Player)
		{
			Description = Language.Forge_Dialog.SeparatorPlayerItem;
		}
		else if (_armorCategory == ArmorCategory.Monster)
		{
			Description = Language.Forge_Dialog.SeparatorInvadersItem;
		}
	}
}
