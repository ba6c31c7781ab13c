/*
 * Builds storehouse and building-info UI pieces on top of the DynamicControl framework, reading
 * shared game state through CoreBase.Game and sending commands through CoreBase.Server. A
 * materials block rebuilds a scrolled list of material rows whenever server material data or
 * crafting changes, and shows a warning block when the user has no materials. An armor button
 * block tracks whether one armor piece is on the current hero and sends equip or take-off
 * commands. A bonus block lists a building's current and next-level bonuses. Each block subscribes
 * to events in CreateControls and unsubscribes in Clean, so the two must stay paired.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using DictionaryInfo;
using Material = DictionaryInfo.Material;

/// <summary>
/// One storehouse row for a single material at a single class; texts are filled in CreateControls,
/// while images are loaded only when SetContentVisible(true) runs.
/// </summary>
public class StorehouseMaterialItem : DynamicControl
{
    #region init
    /// <summary>
    /// Drives three things: the class label index, the background flag style name and the number
    /// appended to the class background resource path.
    /// </summary>
    protected readonly MaterialClassType _classType;
    private readonly Material _material;
    private readonly int _count;
    /// <summary>
    /// Cached child named "Content" under Instance, looked up lazily on the first SetContentVisible
    /// call that has an instance.
    /// </summary>
    private Transform _content;
    //string Tag
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    private readonly Property<string> _privateItemQualityNameProperty = new Property<string>();
    private readonly Property<string> _privateItemCountTitleProperty = new Property<string>();
    private readonly Property<string> _privateItemCountProperty = new Property<string>();
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateBackgroundClassProperty = new Property<string>();
    private readonly Property<Texture2D> _privateClassProperty = new Property<Texture2D>();
    private readonly Property<string> _privateArmorClassProperty = new Property<string>();

    /// <summary>
    /// Only the material, count and class are kept; the prefab path given to the base selects the
    /// row's visual template.
    /// </summary>
    public StorehouseMaterialItem(Material material, MaterialData materialData, int count, MaterialClassType classType)
        : base("BuildingsPanel/Blacksmith/Storage/StorageMaterialItem")
    {
        _material = material;
        _count = count;
        _classType = classType;
    }

    /// <summary>
    /// Each plain accessor below reads and writes through the Property object returned by its
    /// matching ...Property getter, so anything holding that Property sees the same value.
    /// </summary>
    public Property<string> TitleProperty
    {
        get
        {
            return _privateTitleProperty;
        }
    }

    public string Title
    {
        get
        {
            return TitleProperty.GetValue();
        }
        set
        {
            TitleProperty.SetValue(value);
        }
    }//YAZ_Attribute
    public Property<string> DescriptionProperty
    {
        get
        {
            return _privateDescriptionProperty;
        }
    }

    public string Description
    {
        get
        {
            return DescriptionProperty.GetValue();
        }
        set
        {
            DescriptionProperty.SetValue(value);
        }
    }//YAZ_Attribute
    public Property<string> ItemQualityNameProperty
    {
        get
        {
            return _privateItemQualityNameProperty;
        }
    }

    public string ItemQualityName
    {
        get
        {
            return ItemQualityNameProperty.GetValue();
        }
        set
        {
            ItemQualityNameProperty.SetValue(value);
        }
    }//YAZ_Attribute
    public Property<string> ItemCountTitleProperty
    {
        get
        {
            return _privateItemCountTitleProperty;
        }
    }

    public string ItemCountTitle
    {
        get
        {
            return ItemCountTitleProperty.GetValue();
        }
        set
        {
            ItemCountTitleProperty.SetValue(value);
        }
    }//YAZ_Attribute
    public Property<string> ItemCountProperty
    {
        get
        {
            return _privateItemCountProperty;
        }
    }

    public string ItemCount
    {
        get
        {
            return ItemCountProperty.GetValue();
        }
        set
        {
            ItemCountProperty.SetValue(value);
        }
    }//YAZ_Attribute

    //Icon
    public Property<Texture2D> ImageProperty
    {
        get
        {
            return _privateImageProperty;
        }
    }

    public Texture2D Image
    {
        get
        {
            return ImageProperty.GetValue();
        }
        set
        {
            ImageProperty.SetValue(value);
        }
    }//YAZ_Attribute

    public Property<string> BackgroundClassProperty
    {
        get
        {
            return _privateBackgroundClassProperty;
        }
    }

    public string BackgroundClass
    {
        get
        {
            return BackgroundClassProperty.GetValue();
        }
        set
        {
            BackgroundClassProperty.SetValue(value);
        }
    }//YAZ_Attribute

    public Property<Texture2D> ClassProperty
    {
        get
        {
            return _privateClassProperty;
        }
    }

    public Texture2D Class
    {
        get
        {
            return ClassProperty.GetValue();
        }
        set
        {
            ClassProperty.SetValue(value);
        }
    }//YAZ_Attribute
    //string Tag
    public Property<string> ArmorClassProperty
    {
        get
        {
            return _privateArmorClassProperty;
        }
    }

    public string ArmorClass
    {
        get
        {
            return ArmorClassProperty.GetValue();
        }
        set
        {
            ArmorClassProperty.SetValue(value);
        }
    }//YAZ_Attribute
    #endregion

    /// <summary>
    /// Texts come from language tables keyed by the material's MaterialId, so a missing id in those
    /// tables fails here rather than at construction.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        Title = Language.Materials.Name[_material.MaterialId];
        ItemCount = Helper.FormatNumberWithSeparator(_count, ",", false);
        ItemCountTitle = Language.Forge_Dialog.PlayerHas;
        Description = Language.Materials.Description[_material.MaterialId];
        Title = Language.Materials.Name[_material.MaterialId];
        Description = Language.Materials.Description[_material.MaterialId];
        // Material_Types is indexed by the enum's integer value, so the table order must match
        // MaterialClassType's order.
        ArmorClass = Language.Forge_Dialog.Material_Types[(int) _classType];

        // Making content visible here loads both images immediately; the scroll may later hide the
        // row again through ItemVisibleChangedHandler.
        SetContentVisible(true);
        SetBackgroundClass();
    }

    /// <summary>
    /// Maps each of the six class values to a flag style name; any other value leaves
    /// BackgroundClass at whatever it held before. Virtual so a subclass can use other styles.
    /// </summary>
    protected virtual void SetBackgroundClass()
    {
        switch (_classType)
        {
            case MaterialClassType.Simple:
                BackgroundClass = "flag_gray";
                break;
            case MaterialClassType.Usual:
                BackgroundClass = "flag_white";
                break;
            case MaterialClassType.Unusual:
                BackgroundClass = "flag_green";
                break;
            case MaterialClassType.Magic:
                BackgroundClass = "flag_blue";
                break;
            case MaterialClassType.Epic:
                BackgroundClass = "flag_violet";
                break;
            case MaterialClassType.Legendary:
                BackgroundClass = "flag_orange";
                break;
        }
    }

    /// <summary>
    /// Returns quietly when there is no instance or no "Content" child. Showing also (re)assigns
    /// both images, so rows scrolled back into view reload their textures.
    /// </summary>
    public void SetContentVisible(bool visible)
    {
        if (!Instance)
            return;

        if (!_content)
            _content = Instance.transform.Find("Content");
        if (!_content)
            return;

        _content.gameObject.SetActive(visible);

        if (visible)
        {
            // The resource path ends with the enum's integer value; for example a class whose
            // value is 3 loads "materialClassBackground/material_background3".
            SetImageFromResource(ClassProperty, "materialClassBackground/material_background" + ((int) _classType), false, false);
            SetImage(ImageProperty, _material.Icon);
        }
    }
}

/// <summary>
/// Vertical list of every material the user owns, one row per material class, inside a Scroll whose
/// position is saved and restored under the key "materials" across rebuilds.
/// </summary>
public class StorehouseMaterialsBlock : VerticalDynamicContent
{
    #region init

    protected Scroll _scroll;
    private DynamicControl _warning;

    /// <summary>
    /// The base gets the prefab name and a fixed width of 768; the type argument is not stored.
    /// </summary>
    public StorehouseMaterialsBlock(ProtectionType type, string prefab = "EmptyControl")
        : base(prefab, 768)
    {
        _layoutType = LayoutType.Vertical;
    }

    /// <summary>
    /// Saves the scroll offset before dropping the reference so a later FillItems can restore it,
    /// then unsubscribes so no event rebuilds a cleaned block.
    /// </summary>
    public override void Clean()
    {
        if (_scroll != null)
            _scroll.SavePosition("materials");
        _scroll = null;
        base.Clean();

        CoreBase.Game.CraftManager.CraftChanged -= CraftChangedHandler;
        CoreBase.Server.Craft.MaterialChanged -= MaterialChangeHandler;
    }

    /// <summary>
    /// Subscriptions made here are removed only in Clean; calling CreateControls twice without
    /// Clean would attach each handler twice and rebuild twice per event.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        CoreBase.Server.Craft.MaterialChanged += MaterialChangeHandler;
        CoreBase.Game.CraftManager.CraftChanged += CraftChangedHandler;
        ResetItems();
    }
    #endregion

    private void MaterialChangeHandler(UpdateTypes type, MaterialEventData v)
    {
        ResetItems();
    }

    protected void CraftUpdated()
    {
        ResetItems();
    }

    /// <summary>
    /// Every change rebuilds the whole list from scratch; ClearItems must run first so the old
    /// scroll saves its position and its children are removed.
    /// </summary>
    private void ResetItems()
    {
        ClearItems();
        FillItems();
    }

    /// <summary>
    /// FillItems is only reached through ResetItems, and ClearItems has just set _warning to null,
    /// so the null check always creates a fresh warning block here.
    /// </summary>
    private void FillItems()
    {
        if (CoreBase.Game.User.Materials.Count == 0)
        {
            if (_warning == null)
                _warning = new NoItemBlock("BuildingsPanel/Blacksmith/NoMaterialsWarning");
            AddChild(_warning);
            return;
        }

        // Items are added in order: a 7-unit top spacer, the scroll with its rows, then an 11-unit
        // bottom spacer outside the scroll.
        _scroll = new Scroll();
        // With invisible items disabled, the scroll raises ItemVisibleChanged as rows enter or
        // leave view, and the handler toggles each row's content and images.
        _scroll.DisableInvisibleItems = true;
        _scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7));
        AddChild<Scroll>(_scroll);
        AddStorehouseMaterials();
        AddBottomSpacing();
        // The position is restored only after all rows are in the scroll, then both the scroll and
        // this block are updated to lay out the new children.
        _scroll.RestorePosition("materials");
        _scroll.Update();
        Update();
    }

    /// <summary>
    /// Materials missing from the dictionary are skipped. Each class entry yields one row with that
    /// class's count; for example Simple:5 and Epic:2 give two rows showing 5 and 2, each followed
    /// by a spacer, so the last row also has one.
    /// </summary>
    protected virtual void AddStorehouseMaterials()
    {
        foreach (KeyValuePair<int, MaterialData> key in CoreBase.Game.User.Materials)
        {
            Material mat;
            if (!CoreBase.Game.Dictionary.Materials.TryGetValue(key.Value.MaterialId, out mat))
                continue;
            foreach (KeyValuePair<MaterialClassType, int> valuePair in key.Value.Classes)
            {
                // Rows are created through IoCSetup.Resolve with arguments in the constructor's
                // order: material, material data, count, class.
                _scroll.AddChild(IoCSetup.Resolve<StorehouseMaterialItem>(mat, key.Value, valuePair.Value, valuePair.Key));
                AddBetweenItemsSpacing();
            }
        }
    }

    /// <summary>
    /// Virtual spacing hooks let a subclass change the gap between rows (7) and below the list
    /// (11).
    /// </summary>
    protected virtual void AddBetweenItemsSpacing()
    {
        _scroll.AddChild(new VBorderSpacingControl(7));
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild(new VBorderSpacingControl(11));
    }

    /// <summary>
    /// Cleans the warning and the scroll, saving the scroll offset first, then CleanChilds removes
    /// the remaining spacers from this block.
    /// </summary>
    private void ClearItems()
    {
        if (_warning != null)
            _warning.Clean();
        _warning = null;
        if (_scroll != null)
        {
            _scroll.SavePosition("materials");
            _scroll.Clean();
            _scroll = null;
        }

        CleanChilds();
    }

    /// <summary>
    /// Spacer controls in the scroll also raise this event; the type check ignores them.
    /// </summary>
    private void ItemVisibleChangedHandler(DynamicControl control, bool visible)
    {
        StorehouseMaterialItem item = control as StorehouseMaterialItem;
        if (item == null)
            return;
        item.SetContentVisible(visible);
    }

    /// <summary>
    /// Routed through the protected CraftUpdated so a subclass can react to the same rebuild path.
    /// </summary>
    private void CraftChangedHandler(UpdateTypes type, string v)
    {
        CraftUpdated();
    }
}

/// <summary>
/// Plain vertical block built from the given prefab at the same 768 width, used as the
/// empty-materials warning, with a bindable Position value.
/// </summary>
public class NoItemBlock : VerticalDynamicContent
{
    #region init
    //Vector Position
    private readonly Property<Vector3> _privatePositionProperty = new Property<Vector3>();

    public NoItemBlock(string prefab)
        : base(prefab, 768)
    {
    }

    public Property<Vector3> PositionProperty
    {
        get
        {
            return _privatePositionProperty;
        }
    }

    public Vector3 Position
    {
        get
        {
            return PositionProperty.GetValue();
        }
        set
        {
            PositionProperty.SetValue(value);
        }
    }//YAZ_Attribute
    #endregion
}

/// <summary>
/// Equip, take-off and destroy buttons for one armor piece taken from Data.ArmorData. Equipped
/// state is decided by matching UniqueId against the current hero's armor list and refreshed from
/// hero, craft and march events.
/// </summary>
public class StorehouseArmorButtonsBlock : DynamicControl
{
    #region init
    //Transform Button
    private UIButton _destroyButton;
    //Transform Button
    private UIButton _equipButton;
    /// <summary>
    /// Cached equipped state; it picks the button text, which buttons are enabled and whether
    /// EquipClick equips or takes off.
    /// </summary>
    protected bool _isEquiped;

    //string Tag
    private readonly Property<string> _privateEquipTextProperty = new Property<string>();
    protected ArmorData _armorData;
    /// <summary>
    /// True from sending an equip or take-off command until the next BasePlugin.Waiting event; it
    /// blocks repeat commands and destroy clicks meanwhile.
    /// </summary>
    private bool _waiting;

    public StorehouseArmorButtonsBlock()
        : base("BuildingsPanel/Jewelry/Inlay/JewelButtons")
    {
    }

    public Property<string> EquipTextProperty
    {
        get
        {
            return _privateEquipTextProperty;
        }
    }

    public string EquipText
    {
        get
        {
            return EquipTextProperty.GetValue();
        }
        set
        {
            EquipTextProperty.SetValue(value);
        }
    }
    #endregion

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.MarchManager.ForeignMarchChanged -= MarchManagerOnForeignMarchChanged;
        CoreBase.Game.HeroManager.HeroArmorChanged -= HeroManagerOnHeroArmorChanged;
        CoreBase.Game.HeroManager.HeroChanged -= HeroManagerOnHeroChanged;
        CoreBase.Game.CraftManager.ArmorChanged -= CraftManagerOnArmorChanged;
    }

    /// <summary>
    /// _armorData must be set before IsEquiped, which reads its UniqueId; the view is drawn once
    /// before the event handlers are attached.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        _armorData = Data.ArmorData;
        _isEquiped = IsEquiped();
        UpdateView();
        CoreBase.Game.MarchManager.ForeignMarchChanged += MarchManagerOnForeignMarchChanged;
        CoreBase.Game.HeroManager.HeroArmorChanged += HeroManagerOnHeroArmorChanged;
        CoreBase.Game.HeroManager.HeroChanged += HeroManagerOnHeroChanged;
        CoreBase.Game.CraftManager.ArmorChanged += CraftManagerOnArmorChanged;
    }

    /// <summary>
    /// Only finds the piece when it is on the hero: it swaps in the hero's copy and marks it
    /// equipped. If the piece is absent, nothing changes; taking off is picked up by
    /// CraftManagerOnArmorChanged instead.
    /// </summary>
    private void UpdateArmor()
    {
        foreach (ArmorData data in CoreBase.Game.User.CurrentCity.Hero.Armors.List)
        {
            if (data.UniqueId != _armorData.UniqueId)
                continue;
            _armorData = data;
            _isEquiped = true;
            UpdateView();
        }
    }

    /// <summary>
    /// A craft-side change for the same UniqueId means the piece now lives in the storehouse data,
    /// so it is marked not equipped and the data replaced.
    /// </summary>
    private void CraftManagerOnArmorChanged(UpdateTypes v1, ArmorData data)
    {
        if (data.UniqueId != _armorData.UniqueId)
            return;
        _armorData = data;
        _isEquiped = false;
        UpdateView();
    }

    private void HeroManagerOnHeroChanged(int v)
    {
        UpdateArmor();
    }

    private void HeroManagerOnHeroArmorChanged(int i, List<ArmorData> armors)
    {
        UpdateArmor();
    }

    /// <summary>
    /// A march change can change HeroBusy, so the buttons are re-evaluated without touching the
    /// armor data.
    /// </summary>
    private void MarchManagerOnForeignMarchChanged(UpdateTypes v1, List<string> v2)
    {
        UpdateView();
    }

    /// <summary>
    /// Does nothing until the prefab instance exists, since the buttons are looked up on it.
    /// </summary>
    private void UpdateView()
    {
        if (Instance == null)
            return;
        UpdateButtons();
        EquipText = _isEquiped ? Language.Common.TakeOffFromHero : Language.Common.EquipHero;
    }

    /// <summary>
    /// The buttons are looked up by child names "Destroy" and "Equip" on every call. Equipped: both
    /// are enabled unless the hero is busy. Not equipped: destroy is always enabled and equip only
    /// if the hero meets the armor's minimum level; for example a level 9 hero with a minimum of 10
    /// gets equip disabled.
    /// </summary>
    protected virtual void UpdateButtons()
    {
        HeroData hero = CoreBase.Game.User.CurrentCity.Hero;
        _destroyButton = Instance.transform.Find("Destroy").GetComponent<UIButton>();
        _equipButton = Instance.transform.Find("Equip").GetComponent<UIButton>();
        if (_isEquiped)
        {
            if (hero.HeroBusy())
            {
                _equipButton.isEnabled = false;
                _destroyButton.isEnabled = false;
            }
            else
            {
                _equipButton.isEnabled = true;
                _destroyButton.isEnabled = true;
            }
        }
        else
        {
            _destroyButton.isEnabled = true;
            if (hero.Level >= CoreBase.Game.Dictionary.Armors[_armorData.Id].MinHeroLevel)
            {
                _equipButton.isEnabled = true;
            }
            else
            {
                _equipButton.isEnabled = false;
            }
        }

    }

    //EquipButtonClick
    public void EquipClick()
    {
        // The sound plays before TakeOff or Equip, so it still plays when those return early
        // because a command is pending or a check fails.
        if (_isEquiped)
        {
            SoundManager.Instance.PlaySoundByName("remove_thing", false);
            TakeOff();
        }
        else
        {
            SoundManager.Instance.PlaySoundByName("dress_thing", false);
            Equip();
        }
    }

    /// <summary>
    /// Scans from the end for a matching UniqueId; the direction does not affect the result.
    /// </summary>
    private bool IsEquiped()
    {

        HeroData hero = CoreBase.Game.User.CurrentCity.Hero;
        var armors = hero.Armors.List;
        for (int i = armors.Count - 1; i >= 0; i--)
        {
            ArmorData item = armors[i];
            if (item.UniqueId == _armorData.UniqueId)
                return true;
        }
        return false;
    }

    private void TakeOff()
    {
        if (_waiting)
            return;
        _waiting = true;
        // OnWaiting ignores its arguments, so the first Waiting event after this, for any command,
        // clears _waiting and detaches the handler.
        Server.BasePlugin.Waiting += OnWaiting;
        CoreBase.Server.Hero.RemoveArmor(CoreBase.Game.User.CurrentCityId, GetSlotId());
    }

    /// <summary>
    /// Checks run in order: a pending command, the hero's level against the armor's MinHeroLevel
    /// (silently refused), then a hero on march (alert shown). Only then is the command sent.
    /// </summary>
    private void Equip()
    {
        if (_waiting)
            return;

        HeroData hero = CoreBase.Game.User.CurrentCity.Hero;
        Armor armor = CoreBase.Game.Dictionary.Armors[_armorData.Id];
        if (armor.MinHeroLevel > hero.Level)
            return;

        if (hero.State == HeroStateType.March)
        {
            PanelManager.OpenAlertDialog(string.Empty, Language.Message.ImpossiblePutThingOnWhileHeroOnMarch, PanelManager.Back, Language.Common.Close);
            return;
        }

        int slotId = GetSlotId();

        _waiting = true;
        Server.BasePlugin.Waiting += OnWaiting;
        CoreBase.Server.Hero.AddArmor(CoreBase.Game.User.CurrentCityId, _armorData.Key, slotId);
        // When the data flag is set, two panels are popped right after sending, without waiting
        // for the server's reply.
        if (Data.Get<bool>("retunToHeroScreen"))
        {
            PanelManager.Back();
            PanelManager.Back();
        }
    }

    private void OnWaiting(string v1, CommandWaitingType v2, int v3)
    {
        _waiting = false;
        Server.BasePlugin.Waiting -= OnWaiting;
    }

    /// <summary>
    /// Slot priority: the armor's own SlotId, then a "slotId" value from Data, then a slot chosen
    /// by protection type; zero counts as unset at both earlier steps.
    /// </summary>
    private int GetSlotId()
    {
        if (_armorData.SlotId != 0)
        {
            return _armorData.SlotId;
        }

        int slotId = Data.Get<int>("slotId");
        if (slotId != 0)
        {
            return slotId;
        }

        Armor armor = CoreBase.Game.Dictionary.Armors[_armorData.Id];
        slotId = 1;
        // Helm, breastplate, shield and shoes map to slots 1 to 4; any other non-ring type falls
        // back to 1.
        switch (armor.ProtectionType)
        {
            case ProtectionType.Helm:
                slotId = 1;
                break;
            case ProtectionType.Breastplate:
                slotId = 2;
                break;
            case ProtectionType.Shield:
                slotId = 3;
                break;
            case ProtectionType.Shoes:
                slotId = 4;
                break;
            // Rings go to slot 5 or 6: if 5 is free it is used; if only 6 is free, 6; if both are
            // taken, 5. For example a hero with a ring only in slot 5 gets slot 6.
            case ProtectionType.Ring:
                ArrayData<ArmorData> userArmors = CoreBase.Game.User.CurrentCity.Hero.Armors;
                bool ringSlot5 = true;
                bool ringSlot6 = true;
                for (int i = 0; i < userArmors.Count; i++)
                {
                    ArmorData userArmor = userArmors[i];
                    if (userArmor.SlotId == 5)
                        ringSlot5 = false;
                    if (userArmor.SlotId == 6)
                        ringSlot6 = false;
                }
                if (!ringSlot5 && !ringSlot6)
                    slotId = 5;
                else if (ringSlot5)
                    slotId = 5;
                else if (ringSlot6)
                    slotId = 6;
                break;
            default:
                slotId = 1;
                break;
        }

        return slotId;
    }

    //JewelShopButtonClick
    public void JewelShopClick()
    {
        // Plays the click sound and opens the jewel info dialog; it does not check _waiting.
        SoundManager.Instance.PlaySoundByName("click_base", false);
        PanelManager.Instance.OpenPanel(typeof(JewelryGetStonesInfoDialog));
    }

    //DestroyButtonClick
    public void DestroyClick()
    {
        // Ignored while a command is pending. The warning text depends on whether gems are inlaid,
        // and the equipped flag is passed so the dialog can account for a worn piece.
        if (_waiting)
            return;
        SoundManager.Instance.PlaySoundByName("click_base", false);
        string alert = _armorData.Jewels.Count == 0 ? Language.ArmorsMoreDetailed_Dialog.AfterDestructionItemYouWillBeRefundedPartiallyOfMaterials : Language.Message.DismantleEquipmentInlaidGems;
        PanelManager.ShowDisassembleDialog(_armorData, alert, _isEquiped);
    }
}

/// <summary>
/// Lists a building's bonuses for the level shown in the panel, plus next-level rewards and
/// presents, and hides itself when there is nothing to show.
/// </summary>
public class BuildingBonusBlock : BonusBlock
{
    #region init
    //bool Visibility
    private readonly Property<bool> _privateBorderVisibilityProperty = new Property<bool>();

    public BuildingBonusBlock()
        : base(null)
    {
    }

    public Property<bool> BorderVisibilityProperty
    {
        get
        {
            return _privateBorderVisibilityProperty;
        }
    }

    public bool BorderVisibility
    {
        get
        {
            return BorderVisibilityProperty.GetValue();
        }
        set
        {
            BorderVisibilityProperty.SetValue(value);
        }
    }//BorderVisibility
    #endregion

    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();

        // Bails out during panel teardown so no children are built into a panel that is being
        // cleaned.
        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning)
            return;

        // Level stays 1 when only a bare "building" entry is given, with no BuildingData carrying
        // a level.
        int level = 1;
        BuildingData buildingData = Data.Get<BuildingData>("buildingData");
        Building building;
        if (buildingData != null)
        {
            // A building that has a pending destruction entry for this key and city hides the
            // block entirely.
            BuildingData destructBuilding = DataHelper.GetDestroyBuilding(buildingData.Key, Data.CityId);
            if (destructBuilding != null)
            {
                Visible = false;
                return;
            }
            else
            {
                building = buildingData.Building;
                level = buildingData.Level;
            }

        }
        else
        {
            building = Data.Get<Building>("building");
        }

        if (building == null)
        {
            Visible = false;
            return;
        }

        // Visibility follows FillBonuses' result, and the parent is updated so its layout accounts
        // for the changed size.
        Visible = FillBonuses(building, level);
        Parent.Update();
    }

    /// <summary>
    /// Clamps the level to MaxLevel (for example 7 with a max of 5 becomes 5) and returns false,
    /// hiding the block, when that level has no entry. After that it always returns true.
    /// </summary>
    private bool FillBonuses(Building building, int level)
    {
        if (level >= building.MaxLevel)
            level = building.MaxLevel;

        if (!building.Levels.ContainsKey(level))
            return false;

        CleanChilds();
        // The candidate bonus list from DataHelper is filtered: a bonus is shown if this level or
        // the next one grants it, with one item per bonus.
        List<BuildingBonusType> buildingBonuses = DataHelper.GetBuildingBonuses(building.Type, level, true);
        BonusBlockItem item = null;
        if (buildingBonuses != null)
        {
            for (int i = 0; i < buildingBonuses.Count; i++)
            {
                BuildingBonusType bonus = buildingBonuses[i];
                if (building.Levels[level].Bonuses.ContainsKey(bonus))
                {
                    item = AddChild<BuildingBonusItem>(IoCSetup.Resolve<BuildingBonusItem>(bonus));
                    continue;
                }
                // The MaxLevel check short-circuits before Levels[level + 1] is read, so at max
                // level only current-level bonuses count.
                if (level + 1 <= building.MaxLevel && building.Levels[level + 1].Bonuses.ContainsKey(bonus))
                {
                    item = AddChild<BuildingBonusItem>(IoCSetup.Resolve<BuildingBonusItem>(bonus));
                }
            }
        }
        BorderVisibility = true;

        // Three captions: below max, an improvement reward with Xp and Power items; at max for a
        // non-alliance building, a max-level note, with the border hidden for a castle; at max for
        // an alliance building, a plain bonuses title.
        if (level != building.MaxLevel)
        {
            Caption = Language.BuildingInfo.RewardImprove;
            // The Xp item is not kept in item, while Power is, so Power is the last item unless
            // next-level presents follow.
            AddChild<BuildingBonusItem>(IoCSetup.Resolve<BuildingBonusItem>(BuildingBonusType.Xp));
            item = AddChild<BuildingBonusItem>(IoCSetup.Resolve<BuildingBonusItem>(BuildingBonusType.Power));
        }
        else if (!building.IsAllianceBuilding)
        {
            Caption = Language.BuildingInfo.ReachedMaxLevelOfBuilding;
            if (building.Type == BuildingType.Castle)
            {
                BorderVisibility = false;
            }
        }
        else
        {
            Caption = Language.Common.Bonuses;
        }
        BuildingLevel nextLevel;
        // Presents come from the next level's entry when it exists, so at max level normally none
        // are added.
        if (building.Levels.TryGetValue(level + 1, out nextLevel) && nextLevel.BuildingPresents != null)
        {
            for (int i = 0; i < nextLevel.BuildingPresents.Count; i++)
            {
                item = AddChild<BuildingBonusPresentItem>(new BuildingBonusPresentItem(nextLevel.BuildingPresents[i]));
            }
        }
        // item always holds the last added child; its bottom separator is hidden so the list ends
        // cleanly. It stays null when nothing was added.
        if (item != null)
            item.BottomLineVisible = false;
        return true;
    }
}
