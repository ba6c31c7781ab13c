/*
 * Builds one reward cell for a battle or mail report from a single PresentData. CreateControls
 * resolves the colors helper and then branches on the present type, and for resources, materials
 * and jewelry also on a sub-kind. Each branch fills the bound properties: a colored localized
 * name, a border flag, and either a loaded texture or a sprite path flagged with NotURLImage.
 * Materials and jewelry also get a class background. Every branch then ends by writing the amount
 * with a "+" or "x" prefix into Value. The public Property accessors exist so a bound view can
 * read these values after CreateControls has run.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ReportMailGainItem : ReportMailBattleBlock
{
    /// <summary>
    /// Each private EZData property here backs a public Property accessor for binding and a typed
    /// wrapper that reads through GetValue and writes through SetValue; CreateControls fills them
    /// once for the present.
    /// </summary>
    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

    private readonly EZData.Property<bool> _privateNotURLImageProperty = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privateNotURLImagePathProperty = new EZData.Property<string>();

    private readonly EZData.Property<Texture2D> _privateImageBackgroundProperty = new EZData.Property<Texture2D>();

    private readonly EZData.Property<bool> _privateShowBorderProperty = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateValueProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateImageBackgroundVisibleProperty = new EZData.Property<bool>();

    /// <summary>
    /// The present this cell shows, fixed at construction, so a cell describes only the PresentData
    /// it was resolved with; subclasses read it too.
    /// </summary>
    protected readonly PresentData _present;

    /// <summary>
    /// Resolved at the start of CreateControls; GetSimpleColor and the material and jewelry
    /// branches read it, so none of them may run before CreateControls.
    /// </summary>
    protected IColorsHelper colorsHelper;

    public ReportMailGainItem(PresentData present)
        : base("ReportMailGainItem")
    {
        _present = present;
    }

    public Property<Texture2D> ImageProperty => _privateImageProperty;

    public Texture2D Image
    {
        get
        {
            return ImageProperty.GetValue();
        }

        set
        {
            ImageProperty.SetValue((Texture2D)value);
        }
    }

    public Property<bool> NotURLImageProperty => _privateNotURLImageProperty;

    public bool NotURLImage
    {
        get
        {
            return NotURLImageProperty.GetValue();
        }

        set
        {
            NotURLImageProperty.SetValue((bool)value);
        }
    }

    public Property<string> NotURLImagePathProperty => _privateNotURLImagePathProperty;

    public string NotURLImagePath
    {
        get
        {
            return NotURLImagePathProperty.GetValue();
        }

        set
        {
            NotURLImagePathProperty.SetValue((string)value);
        }
    }

    public Property<Texture2D> ImageBackgroundProperty => _privateImageBackgroundProperty;

    public Texture2D ImageBackground
    {
        get
        {
            return ImageBackgroundProperty.GetValue();
        }

        set
        {
            ImageBackgroundProperty.SetValue((Texture2D)value);
        }
    }

    public Property<bool> ShowBorderProperty => _privateShowBorderProperty;

    public bool ShowBorder
    {
        get
        {
            return ShowBorderProperty.GetValue();
        }

        set
        {
            ShowBorderProperty.SetValue((bool)value);
        }
    }

    public Property<string> NameProperty => _privateNameProperty;

    public string Name
    {
        get
        {
            return NameProperty.GetValue();
        }

        set
        {
            NameProperty.SetValue((string)value);
        }
    }

    public Property<string> ValueProperty => _privateValueProperty;

    public string Value
    {
        get
        {
            return ValueProperty.GetValue();
        }

        set
        {
            ValueProperty.SetValue((string)value);
        }
    }

    public Property<bool> ImageBackgroundVisibleProperty => _privateImageBackgroundVisibleProperty;

    public bool ImageBackgroundVisible
    {
        get
        {
            return ImageBackgroundVisibleProperty.GetValue();
        }

        set
        {
            ImageBackgroundVisibleProperty.SetValue((bool)value);
        }
    }

    /// <summary>
    /// Prefix put before most localized names in CreateControls (jewelry names are the exception);
    /// subclasses can override it to change that heading text.
    /// </summary>
    protected virtual string GetMainColor()
    {
        return "[DCA563]";
    }

    protected virtual string GetSimpleColor()
    {
        return colorsHelper.GetSimpleColor();
    }

    protected virtual string GetMaterialBackgroundPath()
    {
        return "materialClassBackground/little_material_background";
    }

    /// <summary>
    /// Appends the class's integer value to the base path, so a present whose MaterialClassType
    /// casts to 3 loads little_material_background3; only material presents and jewelry presents
    /// with a defined class call it.
    /// </summary>
    protected virtual void SetBackgroundImage()
    {
        SetImageFromResource(ImageBackgroundProperty, GetMaterialBackgroundPath() + (int)_present.MaterialClassType);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Must happen before the switch because the material and jewelry branches call into
        // colorsHelper, directly or through GetSimpleColor.
        colorsHelper = IoCSetup.Resolve<IColorsHelper>();
        IsFlexibleWidth = true;
        // Default amount prefix; items, units, materials and jewelry change it to "x", so three
        // items read as x3 while gold reads as + and the number.
        string text = "+";
        switch (_present.Type)
        {
            case PresentType.Experience:
                Name = GetMainColor() + Language.Common.Experience + "[-]";
                ShowBorder = true;
                // Experience and the five resource kinds load a texture from local resources into
                // ImageProperty, while gold, VIP, loyalty and valor points leave ImageProperty
                // alone and set NotURLImage plus a sprite path name instead.
                SetImageFromResource(ImageProperty, "bonuses/xp");
                break;
            case PresentType.Gold:
                Name = GetMainColor() + Language.Common.Gold + "[-]";
                ShowBorder = true;
                NotURLImage = true;
                NotURLImagePath = "resource_gold";
                break;
            case PresentType.Item:
                text = "x";
                ShowBorder = true;
                Name = GetMainColor() + Language.Items.Name[_present.ItemId] + "[-]";
                NotURLImage = false;
                // The item's icon is fetched through SetImage from the dictionary entry's IconURL,
                // keyed by the same ItemId that picks the localized name.
                SetImage(ImageProperty, CoreBase.Game.Dictionary.Items[_present.ItemId].IconURL);
                break;
            case PresentType.Resource:
                // Only these five resource kinds set a name and image; any other ResourceType
                // leaves Name, ShowBorder and the image at their defaults, while Value is still
                // written after the switch.
                switch (_present.Resource)
                {
                    case ResourceType.Wood:
                        Name = GetMainColor() + Language.Common.Wood + "[-]";
                        ShowBorder = true;
                        SetImageFromResource(ImageProperty, "market/market_wood");
                        break;
                    case ResourceType.Stone:
                        ShowBorder = true;
                        Name = GetMainColor() + Language.Common.Stone + "[-]";
                        SetImageFromResource(ImageProperty, "market/market_stone");
                        break;
                    case ResourceType.Metal:
                        ShowBorder = true;
                        Name = GetMainColor() + Language.Common.Metal + "[-]";
                        SetImageFromResource(ImageProperty, "market/market_metal");
                        break;
                    case ResourceType.Food:
                        ShowBorder = true;
                        Name = GetMainColor() + Language.Common.Food + "[-]";
                        SetImageFromResource(ImageProperty, "market/market_food");
                        break;
                    case ResourceType.Silver:
                        ShowBorder = true;
                        Name = GetMainColor() + Language.Common.Silver + "[-]";
                        SetImageFromResource(ImageProperty, "market/market_silver");
                        break;
                }

                break;
            case PresentType.Unit:
                {
                    text = "x";
                    // Prefers the name found by UnitId and falls back to the dictionary unit
                    // name when that lookup returns null or empty.
                    string unitName = DataHelper.GetUnitName(_present.UnitId);
                    if (string.IsNullOrEmpty(unitName))
                    {
                        unitName = CoreBase.Game.Dictionary.Units[_present.UnitId].Name;
                    }

                    Name = GetMainColor() + unitName;
                    NotURLImage = false;
                    // The icon is looked up through the dictionary unit for this UnitId no matter
                    // which source supplied the name.
                    SetImage(ImageProperty, DataHelper.GetUnitIcon(CoreBase.Game.Dictionary.Units[_present.UnitId]));
                    break;
                }

            case PresentType.Material:
                ShowBorder = true;
                text = "x";
                // The first line is the material's name; the second line shows the localized class
                // label from Material_Types, indexed by the class's integer value and wrapped in
                // that class's color from colorsHelper.
                switch (_present.MaterialClassType)
                {
                    case MaterialClassType.Legendary:
                        Name = GetMainColor() + Language.Materials.Name[_present.MaterialId] + "[-]\n" + colorsHelper.GetLegendaryColor() + "(" + Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetLegendaryColor();
                        break;
                    case MaterialClassType.Epic:
                        Name = GetMainColor() + Language.Materials.Name[_present.MaterialId] + "[-]\n" + colorsHelper.GetEpicColor() + "(" + Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetEpicColor();
                        break;
                    case MaterialClassType.Magic:
                        Name = GetMainColor() + Language.Materials.Name[_present.MaterialId] + "[-]\n" + colorsHelper.GetMagicColor() + "(" + Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetMagicColor();
                        break;
                    case MaterialClassType.Unusual:
                        Name = GetMainColor() + Language.Materials.Name[_present.MaterialId] + "[-]\n" + colorsHelper.GetUnusualColor() + "(" + Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetUnusualColor();
                        break;
                    case MaterialClassType.Usual:
                        Name = GetMainColor() + Language.Materials.Name[_present.MaterialId] + "[-]\n" + colorsHelper.GetUsualColor() + "(" + Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetUsualColor();
                        break;
                    case MaterialClassType.Simple:
                        Name = GetMainColor() + Language.Materials.Name[_present.MaterialId] + "[-]\n" + GetSimpleColor() + "(" + Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetSimpleColor();
                        break;
                }

                // Materials show a class background behind the icon, so the background is made
                // visible and then filled right after the icon is set.
                NotURLImage = false;
                ImageBackgroundVisible = true;
                SetImage(ImageProperty, CoreBase.Game.Dictionary.Materials[_present.MaterialId].Icon);
                SetBackgroundImage();
                break;
            case PresentType.VipPoints:
                Name = GetMainColor() + Language.Bank_Dialog.VipPoints + "[-]";
                NotURLImage = true;
                NotURLImagePath = "icon_75_vip_points";
                break;
            case PresentType.LoyaltyPoints:
                ShowBorder = true;
                Name = GetMainColor() + Language.Common.PointsOfLoyalty + "[-]";
                NotURLImage = true;
                NotURLImagePath = "loyalnost";
                break;
            case PresentType.ValorPoints:
                ShowBorder = true;
                Name = GetMainColor() + Language.Common.PointsOfValour + "[-]";
                NotURLImage = true;
                NotURLImagePath = "doblest";
                break;
            case PresentType.Jewelry:
                ShowBorder = true;
                text = "x";
                // Jewelry names use the same two-line layout as materials but without the
                // GetMainColor prefix; an Undefined class gets an error text in place of the class
                // label.
                switch (_present.MaterialClassType)
                {
                    case MaterialClassType.Legendary:
                        Name = Language.Jewellery_Dialog.StoneName[_present.JewelryId] + "[-]\n" + colorsHelper.GetLegendaryColor() + "(" + Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")";
                        break;
                    case MaterialClassType.Epic:
                        Name = Language.Jewellery_Dialog.StoneName[_present.JewelryId] + "[-]\n" + colorsHelper.GetEpicColor() + "(" + Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")";
                        break;
                    case MaterialClassType.Magic:
                        Name = Language.Jewellery_Dialog.StoneName[_present.JewelryId] + "[-]\n" + colorsHelper.GetMagicColor() + "(" + Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")";
                        break;
                    case MaterialClassType.Unusual:
                        Name = Language.Jewellery_Dialog.StoneName[_present.JewelryId] + "[-]\n" + colorsHelper.GetUnusualColor() + "(" + Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")";
                        break;
                    case MaterialClassType.Usual:
                        Name = Language.Jewellery_Dialog.StoneName[_present.JewelryId] + "[-]\n" + colorsHelper.GetUsualColor() + "(" + Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")";
                        break;
                    case MaterialClassType.Simple:
                        Name = Language.Jewellery_Dialog.StoneName[_present.JewelryId] + "[-]\n" + GetSimpleColor() + "(" + Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")";
                        break;
                    case MaterialClassType.Undefined:
                        Name = Language.Jewellery_Dialog.StoneName[_present.JewelryId] + "[-]\n" + GetSimpleColor() + "(ERR: MaterialClassType is undifined!)";
                        break;
                }

                NotURLImage = false;
                // An Undefined class gives no icon level to ask for, so the image and background
                // are skipped and the background stays hidden.
                if (_present.MaterialClassType != MaterialClassType.Undefined)
                {
                    ImageBackgroundVisible = true;
                    // The class's integer value is used as the icon level, so one stone shows a
                    // different icon for each class.
                    SetImage(ImageProperty, CoreBase.Game.Dictionary.Jewels[_present.JewelryId].GetIconByLevel((int)_present.MaterialClassType));
                    SetBackgroundImage();
                }

                break;
            default:
                // Present types without a branch fall back to the enum member's name as the label
                // and set NotURLImage without setting a path.
                Name = _present.Type.ToString();
                NotURLImage = true;
                break;
        }

        // Runs after every branch, including the default one, so each cell shows its amount; for
        // example an item with Value 1200 shows x followed by 1200 as FormatNumberWithSeparator
        // formats it.
        Value = text + Helper.FormatNumberWithSeparator(_present.Value);
    }
}
