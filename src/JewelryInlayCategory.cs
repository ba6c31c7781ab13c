/*
 * One entry in the inlay category list, for a single protection type. It shows the type's icon,
 * its name and how many armor pieces of that type the player owns, counting both stored armor and
 * armor on the current city's hero. It recounts whenever the craft manager or the hero manager
 * reports an armor change. Clicking raises ChangeCategoryEvent with this entry. OpenSubCategories
 * and RemoveSubCategories add or remove the sub-category child. Handlers attached in
 * CreateControls are detached in Clean.
 */
using EZData;
using System.Linq;

/// <summary>
/// Класс описывает логику элементов ListItem к экрану JewelryInlaySelectionBlock.
/// </summary>
public class JewelryInlayCategory : DynamicControl
{
    /// <summary>
    /// Fixed name under which the deferred scroll in OpenSubCategories is registered with
    /// Helper.Wait1Frame.
    /// </summary>
    private const string OpenSubCategoriesCoroutineName = "JewelryInlayCategory:OpenSubCategories";

    public JewelryInlayCategory(Braredex.Vikings.Server.API.Dictionary.ProtectionType categoryType, string categoryName) : base("BuildingsPanel/Jewelry/Inlay/JewelryItemsCategory")
    {
        CategoryType = categoryType;
        Name = categoryName;
    }

    /// <summary>
    /// Событие изменения категории.
    /// </summary>
    public event ParameterHandler<JewelryInlayCategory> ChangeCategoryEvent;

    private readonly Property<string> _privateInStockCountProperty = new Property<string>();

    private readonly Property<string> _privateNameProperty = new Property<string>();

    /// <summary>
    /// Set only while expanded and null when collapsed; RemoveSubCategories and UpdateItemsCount
    /// check it.
    /// </summary>
    private JewelryInlaySubCategory _subCategoies;

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    private readonly Property<bool> _privateCategoryEnabledProperty = new Property<bool>();

    private readonly Property<UnityEngine.Texture2D> _privateImageProperty = new Property<UnityEngine.Texture2D>();

    public Property<string> InStockCountProperty
    {
        get
        {
            return _privateInStockCountProperty;
        }
    }

    public string InStockCount
    {
        get
        {
            return InStockCountProperty.GetValue();
        }
        set
        {
            InStockCountProperty.SetValue(value);
        }
    }

    public Property<string> NameProperty
    {
        get
        {
            return _privateNameProperty;
        }
    }

    public string Name
    {
        get
        {
            return NameProperty.GetValue();
        }
        set
        {
            NameProperty.SetValue(value);
        }
    }

    public Property<bool> ClickEffectEnableProperty
    {
        get
        {
            return _privateClickEffectEnableProperty;
        }
    }

    public bool ClickEffectEnable
    {
        get
        {
            return ClickEffectEnableProperty.GetValue();
        }
        set
        {
            ClickEffectEnableProperty.SetValue(value);
        }
    }

    public Property<bool> CategoryEnabledProperty
    {
        get
        {
            return _privateCategoryEnabledProperty;
        }
    }

    public bool CategoryEnabled
    {
        get
        {
            return CategoryEnabledProperty.GetValue();
        }
        set
        {
            CategoryEnabledProperty.SetValue(value);
        }
    }

    public Property<UnityEngine.Texture2D> ImageProperty
    {
        get
        {
            return _privateImageProperty;
        }
    }

    public UnityEngine.Texture2D Image
    {
        get
        {
            return ImageProperty.GetValue();
        }
        set
        {
            ImageProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Set once in the constructor. It selects the icon, the armor that is counted and the
    /// sub-category contents.
    /// </summary>
    public Braredex.Vikings.Server.API.Dictionary.ProtectionType CategoryType { get; private set; }

    /// <summary>
    /// Removing a handler that was never added is harmless in C#, so this is fine even if
    /// CreateControls did not run.
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.CraftManager.ArmorChanged -= CraftManagerOnArmorChanged;
        CoreBase.Game.HeroManager.HeroArmorChanged -= HeroManagerOnHeroArmorChanged;
    }

    /// <summary>
    /// Открывает 
    /// </summary>
    public void OpenSubCategories()
    {
        // Creates the sub-category for this protection type and adds it as a child of this entry.
        _subCategoies = new JewelryInlaySubCategory(CategoryType);
        AddChild(_subCategoies);
        Update();
        CategoryEnabled = true;

        CategoryEnabled = true;

        // Deferred by one frame so the child is in place first. ShowItem gets this entry's index
        // in its parent, and nothing scrolls if no ListBox ancestor exists.
        Helper.Wait1Frame(() =>
        {
            var list = FindParent<ListBox>();

            if (list == null)
            {
                return;
            }
            list.ShowItem(IndexInParent);
        }, OpenSubCategoriesCoroutineName);
    }

    /// <summary>
    /// Удаляет саб категории.
    /// </summary>
    public void RemoveSubCategories()
    {
        // Does nothing when already collapsed.
        if (_subCategoies == null)
        {
            return;
        }

        // Detaches and cleans the child, drops the reference, then sets the entry back to 768 by
        // 154.
        RemoveChild(_subCategoies);
        _subCategoies.Clean();
        _subCategoies = null;
        SetRect(768, 154);
        Update();
        CategoryEnabled = false;
    }

    /// <summary>
    /// Plays the click sound; with no subscriber, that is all that happens.
    /// </summary>
    public void Click()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        if (ChangeCategoryEvent != null)
        {
            ChangeCategoryEvent(this);
        }
    }

    /// <summary>
    /// The press effect stays on while the entry is held down.
    /// </summary>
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

        //Set image:
        var filePath = CoreBase.Game.Dictionary.ProtectionsIcons[CategoryType];
        // The icon path comes from ProtectionsIcons for this entry's protection type.
        SetImage(ImageProperty, filePath, false);

        //Coust items count to show in catergory item:
        UpdateItemsCount();

        // Virtual hook; by default it adds a 140 spacer.
        AddInnerSpacing();

        // Both subscriptions are paired with removals in Clean.
        CoreBase.Game.CraftManager.ArmorChanged += CraftManagerOnArmorChanged;
        CoreBase.Game.HeroManager.HeroArmorChanged += HeroManagerOnHeroArmorChanged;
    }

    private void HeroManagerOnHeroArmorChanged(int i, System.Collections.Generic.List<Data.ArmorData> armors)
    {
        UpdateItemsCount();
    }

    private void CraftManagerOnArmorChanged(UpdateTypes v1, Data.ArmorData v2)
    {
        UpdateItemsCount();
    }

    /// <summary>
    /// Sum of stored armor whose definition matches the type, plus the hero's matching armor. For
    /// example, 2 stored helmets and 1 worn gives 3. Expanded sub-categories are refreshed too.
    /// </summary>
    private void UpdateItemsCount()
    {
        var itemsCount = 0;
        // User.Armor is enumerated as key/value pairs; each definition is looked up by
        // item.Value.Id.
        itemsCount += CoreBase.Game.User.Armor.Count(item => CoreBase.Game.Dictionary.Armors[item.Value.Id].ProtectionType == CategoryType);
        itemsCount += CoreBase.Game.User.CurrentCity.Hero.Armors.List.Select(item => CoreBase.Game.Dictionary.Armors[item.Id]).Count(armor => armor.ProtectionType == CategoryType);

        UpdateInStockCount(itemsCount);

        if (_subCategoies != null)
        {
            _subCategoies.UpdateCount();
        }
    }

    /// <summary>
    /// Text is the localized label, a space, then the count; subclasses may format it differently.
    /// </summary>
    protected virtual void UpdateInStockCount(int count)
    {
        InStockCount = Language.Jewellery_Dialog.PlayerHas + " " + count;
    }

    protected virtual void AddInnerSpacing()
    {
        AddChild(new VBorderSpacingControl(140));
    }
}
