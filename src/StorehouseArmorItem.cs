/*
 * Shows one armor entry in the storehouse list, with name, description, protection type and a
 * class label coloured by material class. CreateControls fills the text once from the dictionary
 * armor and the armor data. Images are loaded only in SetContentVisible, when the Content child is
 * shown. Press start and press end toggle a click highlight. Click opens the storehouse armor
 * panel with both objects.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class StorehouseArmorItem : DynamicControl
{
    /// <summary>
    /// _armorData supplies the material class; _armor supplies the id, icon and protection type.
    /// </summary>
    private readonly Data.ArmorData _armorData;
    private readonly DictionaryInfo.Armor _armor;
    /// <summary>
    /// Cached Content child of the instance, found on the first SetContentVisible call that has a
    /// live instance.
    /// </summary>
    private Transform _content;

    public StorehouseArmorItem(DictionaryInfo.Armor armor, Data.ArmorData armorData) : base("BuildingsPanel/Blacksmith/Storage/StorageArmorItem")
    {
        _armor = armor;
        _armorData = armorData;
    }

    public EZData.Property<string> TitleProperty => _privateTitleProperty;

    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }
    public EZData.Property<string> DescriptionProperty => _privateDescriptionProperty;

    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }
    public EZData.Property<string> ItemQualityNameProperty => _privateItemQualityNameProperty;

    private readonly EZData.Property<string> _privateItemQualityNameProperty = new EZData.Property<string>();

    public string ItemQualityName
    {
        get { return ItemQualityNameProperty.GetValue(); }
        set { ItemQualityNameProperty.SetValue(value); }
    }
    public EZData.Property<bool> ArrowVisibleProperty => _privateArrowVisibleProperty;

    private readonly EZData.Property<bool> _privateArrowVisibleProperty = new EZData.Property<bool>();

    public bool ArrowVisible
    {
        get { return ArrowVisibleProperty.GetValue(); }
        set { ArrowVisibleProperty.SetValue(value); }
    }
    public EZData.Property<UnityEngine.Texture2D> ImageProperty => _privateImageProperty;

    private readonly EZData.Property<UnityEngine.Texture2D> _privateImageProperty = new EZData.Property<UnityEngine.Texture2D>();

    public UnityEngine.Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }
    public EZData.Property<UnityEngine.Texture2D> ItemClassProperty => _privateItemClassProperty;

    private readonly EZData.Property<UnityEngine.Texture2D> _privateItemClassProperty = new EZData.Property<UnityEngine.Texture2D>();

    public UnityEngine.Texture2D ItemClass
    {
        get { return ItemClassProperty.GetValue(); }
        set { ItemClassProperty.SetValue(value); }
    }
    public EZData.Property<string> ArmorTypeTextProperty => _privateArmorTypeTextProperty;

    private readonly EZData.Property<string> _privateArmorTypeTextProperty = new EZData.Property<string>();

    public string ArmorTypeText
    {
        get { return ArmorTypeTextProperty.GetValue(); }
        set { ArmorTypeTextProperty.SetValue(value); }
    }
    public EZData.Property<bool> ClickEffectEnableProperty => _privateClickEffectEnableProperty;

    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }
    protected override void CreateControls()
    {
        base.CreateControls();
        Title = Language.Armors.Armors_Name[_armor.Id];
        // Wraps the localized class name between an opening tag built from the class colour and a
        // closing [-] tag; both lookups are indexed by the armor data's class.
        ItemQualityName = string.Format("[{0}]{1}[-]", DataHelper.GetMaterialClassTypeColor(_armorData.ClassType), Language.Forge_Dialog.Material_Types[(int)_armorData.ClassType].Value);
        ArrowVisible = true;
        Description = Language.Armors.Armors_Description[_armor.Id];
        ArmorTypeText = ProtectionTypeName(_armor.ProtectionType);
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    private string ProtectionTypeName(ProtectionType pType)
    {
        switch (pType)
        {
            case ProtectionType.Armor:
                return Language.ArmorsMoreDetailed_Dialog.Armor;

            case ProtectionType.Boots:
                return Language.ArmorsMoreDetailed_Dialog.Boots;

            case ProtectionType.Helmet:
                return Language.ArmorsMoreDetailed_Dialog.Helmet;

            case ProtectionType.Weapon:
                return Language.ArmorsMoreDetailed_Dialog.Weapon;

            case ProtectionType.Amulet:
                return Language.ArmorsMoreDetailed_Dialog.Amulet;

            // Any other protection type yields an empty label.
            default:
                return string.Empty;
        }
    }

    public void Click()
    {
        PanelManager.OpenStorehouseArmorPanel(_armorData, _armor);
    }

    public void SetContentVisible(bool visible)
    {
        // Does nothing until the control has a live instance, and the Content lookup is retried on
        // each call until it succeeds.
        if (!Instance)
            return;

        if (!_content)
            _content = Instance.transform.Find("Content");
        if (!_content)
            return;
    
        // Hiding only toggles visibility; textures are requested only on the way to visible, and
        // again on every visible call.
        _content.gameObject.SetActive(visible);

        if (!visible)
            return;

        // The background resource path ends with the class's integer value; for example, class
        // value 3 gives material_background3.
        SetImageFromResource(ItemClassProperty, "materialClassBackground/material_background" + (int)_armorData.ClassType);
        SetImage(ImageProperty, _armor.IconURL);
    }
}
