/*
 * Displays one reward row of a competition: a coloured title, a signed amount and one of three
 * icon kinds. Rows built from a PresentData go through the full switch in CreateControls. Rows
 * built from a bare value and type set _noData and take the narrower ApplyAlternativePresents path
 * instead. Both paths end by writing CountValue, and the TitleText and CountValue setters wrap the
 * text in NGUI colour tags, chosen by _alternateTextColour, before storing it in the bound Title
 * and Count properties. VisibleIcon tells the prefab which icon slot to show.
 */
using EZData;
using UnityEngine;

public class CompetitionAwardsListItemControl : DynamicControl
{
    /// <summary>
    /// Source of title, icon and amount on the PresentData path. It stays null when the value-based
    /// constructor is used, which is why that constructor sets _noData.
    /// </summary>
    private readonly Data.PresentData _present;
    /// <summary>
    /// Selects which pair of colour tags TitleText and CountValue wrap around their text.
    /// </summary>
    private bool _alternateTextColour;

    private int _presentValue = default(int);
    private Braredex.Vikings.Server.API.Dictionary.PresentType _presentType = default(Braredex.Vikings.Server.API.Dictionary.PresentType);
    private Braredex.Vikings.Server.API.Dictionary.ResourceType _resourceType = default(Braredex.Vikings.Server.API.Dictionary.ResourceType);
    /// <summary>
    /// Chooses the sign on the value path: true gives "+" and false gives "-", so 250 with false is
    /// shown as "-" followed by 250 formatted by Helper.FormatNumberWithSeparator.
    /// </summary>
    private bool _increment;

    /// <summary>
    /// True only for rows made by the value-based constructor; it routes CreateControls to
    /// ApplyAlternativePresents so the null _present is never read.
    /// </summary>
    private bool _noData;

    /// <summary>
    /// Builds a row from a raw amount and type instead of a PresentData; resourceType only matters
    /// when presentType is Resource.
    /// </summary>
    public CompetitionAwardsListItemControl(int presentValue, Braredex.Vikings.Server.API.Dictionary.PresentType presentType, Braredex.Vikings.Server.API.Dictionary.ResourceType resourceType = default(Braredex.Vikings.Server.API.Dictionary.ResourceType), bool increment = true, bool alternateTextColour = false)
        : base("Competitions/CompetitionAwardsListItemControl")
    {
        _noData = true;

        _presentValue = presentValue;
        _presentType = presentType;
        _resourceType = resourceType;
        _increment = increment;
        _alternateTextColour = alternateTextColour;
    }

    /// <summary>
    /// Builds a row from present data; _noData keeps its default false, so CreateControls uses the
    /// full switch.
    /// </summary>
    public CompetitionAwardsListItemControl(Data.PresentData present, bool alternateTextColour = false)
        : base("Competitions/CompetitionAwardsListItemControl")
    {
        _present = present;
        _alternateTextColour = alternateTextColour;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Value-based rows stop here because _present is null for them.
        if (_noData)
        {
            ApplyAlternativePresents();
            return;
        }

        // Countable things (items, units, materials) switch this to "x", so 5 units show as x5
        // while 300 gold shows as +300.
        var sign = "+";

        switch (_present.Type)
        {
            case Braredex.Vikings.Server.API.Dictionary.PresentType.Experience:
                TitleText = Language.Common.Experience;
                VisibleIcon = (int)VisibleIconType.NotURL;
                NotURLImagePath = "icon_01_xp";
                break;
            case Braredex.Vikings.Server.API.Dictionary.PresentType.Gold:
                TitleText = Language.Common.Gold;
                VisibleIcon = (int)VisibleIconType.NotURL;
                NotURLImagePath = "resource_gold";
                break;
            case Braredex.Vikings.Server.API.Dictionary.PresentType.Item:
                sign = "x";
                TitleText = Language.Items.Name[_present.ItemId];
                // Items, units and materials load a texture through SetImage, whereas the NotURL
                // cases only name an image, so VisibleIcon tells the prefab which of the two to
                // display.
                SetImage(PresentIconProperty, CoreBase.Game.Dictionary.Items[_present.ItemId].IconURL);
                VisibleIcon = (int)VisibleIconType.Other;
                break;
            case Braredex.Vikings.Server.API.Dictionary.PresentType.Resource:
                // The icon kind is set before the inner switch, so a resource type not listed
                // below keeps the NotURL icon kind but gets no title or image name.
                VisibleIcon = (int)VisibleIconType.NotURL;
                switch (_present.Resource)
                {
                    case Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood:
                        TitleText = Language.Common.Wood;
                        NotURLImagePath = "icon_18_wood_production";
                        break;
                    case Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone:
                        TitleText = Language.Common.Stone;
                        NotURLImagePath = "icon_19_stone_production";
                        break;
                    case Braredex.Vikings.Server.API.Dictionary.ResourceType.Metal:
                        TitleText = Language.Common.Metal;
                        NotURLImagePath = "icon_20_metal_production";
                        break;
                    case Braredex.Vikings.Server.API.Dictionary.ResourceType.Food:
                        TitleText = Language.Common.Food;
                        NotURLImagePath = "icon_17_food_production";
                        break;
                    case Braredex.Vikings.Server.API.Dictionary.ResourceType.Silver:
                        TitleText = Language.Common.Silver;
                        NotURLImagePath = "icon_21_silver_production";
                        break;
                }
                break;
            case Braredex.Vikings.Server.API.Dictionary.PresentType.Unit:
                sign = "x";
                TitleText = DataHelper.GetUnitName(_present.UnitId, 0);
                // Units use their own texture property and the Unit icon kind rather than
                // PresentIconProperty.
                SetImage(PresentUnitIconProperty, DataHelper.GetUnitIcon(CoreBase.Game.Dictionary.Units[_present.UnitId]));
                VisibleIcon = (int)VisibleIconType.Unit;
                break;
            case Braredex.Vikings.Server.API.Dictionary.PresentType.Material:
                sign = "x";
                TitleText = Language.Materials.Name[_present.MaterialId].ToString();
                SetImage(PresentIconProperty, CoreBase.Game.Dictionary.Materials[_present.MaterialId].Icon);
                VisibleIcon = (int)VisibleIconType.Other;
                break;
            case Braredex.Vikings.Server.API.Dictionary.PresentType.VipPoints:
                TitleText = Language.Bank_Dialog.VipPoints;
                VisibleIcon = (int)VisibleIconType.NotURL;
                NotURLImagePath = "icon_75_vip_points";
                break;
            case Braredex.Vikings.Server.API.Dictionary.PresentType.PointsOfLoyalty:
                TitleText = Language.Common.PointsOfLoyalty;
                VisibleIcon = (int)VisibleIconType.NotURL;
                NotURLImagePath = "loyalnost";
                break;
            case Braredex.Vikings.Server.API.Dictionary.PresentType.PointsOfValour:
                TitleText = Language.Common.PointsOfValour;
                VisibleIcon = (int)VisibleIconType.NotURL;
                NotURLImagePath = "doblest";
                break;
            // Unhandled present types fall back to the enum name as title, set no icon, and still
            // get a "+" amount.
            default:
                TitleText = _present.Type.ToString();
                break;
        }
        CountValue = sign + Helper.FormatNumberWithSeparator(_present.Value);
    }

    /// <summary>
    /// Handles value-based rows; only PointsOfValour and Resource get a title and icon, and any
    /// other type shows just the signed amount.
    /// </summary>
    private void ApplyAlternativePresents()
    {
        switch (_presentType)
        {
            case Braredex.Vikings.Server.API.Dictionary.PresentType.PointsOfValour:
                TitleText = Language.Common.PointsOfValour;
                VisibleIcon = (int)VisibleIconType.NotURL;
                NotURLImagePath = "doblest";
                break;
            case Braredex.Vikings.Server.API.Dictionary.PresentType.Resource:
                VisibleIcon = (int)VisibleIconType.NotURL;
                switch (_resourceType)
                {
                    case Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood:
                        TitleText = Language.Common.Wood;
                        NotURLImagePath = GetAlternativePresentIcon(_resourceType);
                        break;
                    case Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone:
                        TitleText = Language.Common.Stone;
                        NotURLImagePath = GetAlternativePresentIcon(_resourceType);
                        break;
                    case Braredex.Vikings.Server.API.Dictionary.ResourceType.Metal:
                        TitleText = Language.Common.Metal;
                        NotURLImagePath = GetAlternativePresentIcon(_resourceType);
                        break;
                    case Braredex.Vikings.Server.API.Dictionary.ResourceType.Food:
                        TitleText = Language.Common.Food;
                        NotURLImagePath = GetAlternativePresentIcon(_resourceType);
                        break;
                    case Braredex.Vikings.Server.API.Dictionary.ResourceType.Silver:
                        TitleText = Language.Common.Silver;
                        NotURLImagePath = GetAlternativePresentIcon(_resourceType);
                        break;
                }
                break;
        }

        // Unlike the PresentData path, the sign here comes from _increment, so value rows can show
        // deductions.
        CountValue = (_increment ? "+" : "-") + Helper.FormatNumberWithSeparator(_presentValue);
    }

    /// <summary>
    /// Maps a resource to the image name used on value rows. Silver gets a different name than on
    /// the PresentData path, and unlisted resources give an empty string. Being virtual, a subclass
    /// can override it.
    /// </summary>
    protected virtual string GetAlternativePresentIcon(Braredex.Vikings.Server.API.Dictionary.ResourceType type)
    {
        switch (type)
        {
            case Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood: return "icon_18_wood_production";
            case Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone: return "icon_19_stone_production";
            case Braredex.Vikings.Server.API.Dictionary.ResourceType.Metal: return "icon_20_metal_production";
            case Braredex.Vikings.Server.API.Dictionary.ResourceType.Food: return "icon_17_food_production";
            case Braredex.Vikings.Server.API.Dictionary.ResourceType.Silver: return "icon_21_silver_production_color";
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Write-only: wraps the text as colour tag, text, then "[-]" so the colour covers just this
    /// text, and stores the result in Title.
    /// </summary>
    protected virtual string TitleText
    {
        set
        {
            Title = (_alternateTextColour ? "[838181]" : "[553615]") + value + "[-]";
        }
    }

    /// <summary>
    /// Write-only counterpart for the amount, with its own pair of colour tags, storing the result
    /// in Count.
    /// </summary>
    protected virtual string CountValue
    {
        set
        {
            Count = (_alternateTextColour ? "[c6c2c2]" : "[8E0802]") + value + "[-]";
        }
    }

    /// <summary>
    /// Cast to int for VisibleIcon, so the prefab receives 0, 1 or 2 in declaration order.
    /// </summary>
    private enum VisibleIconType
    {
        NotURL,
        Unit,
        Other
    }

    /// <summary>
    /// The EZData Property objects are what data binding attaches to; the plain accessors just get
    /// and set their values.
    /// </summary>
    public EZData.Property<string> TitleProperty { get; } = new EZData.Property<string>();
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
    }

    public EZData.Property<string> CountProperty { get; } = new EZData.Property<string>();
    public string Count
    {
        get
        {
            return CountProperty.GetValue();
        }
        set
        {
            CountProperty.SetValue(value);
        }
    }

    public EZData.Property<string> NotURLImagePathProperty { get; } = new EZData.Property<string>();
    public string NotURLImagePath
    {
        get
        {
            return NotURLImagePathProperty.GetValue();
        }
        set
        {
            NotURLImagePathProperty.SetValue(value);
        }
    }

    public EZData.Property<Texture2D> PresentIconProperty { get; } = new EZData.Property<Texture2D>();
    public Texture2D PresentIcon
    {
        get
        {
            return PresentIconProperty.GetValue();
        }
        set
        {
            PresentIconProperty.SetValue(value);
        }
    }

    public EZData.Property<Texture2D> PresentUnitIconProperty { get; } = new EZData.Property<Texture2D>();
    public Texture2D PresentUnitIcon
    {
        get
        {
            return PresentUnitIconProperty.GetValue();
        }
        set
        {
            PresentUnitIconProperty.SetValue(value);
        }
    }

    public EZData.Property<int> VisibleIconProperty { get; } = new EZData.Property<int>();
    public int VisibleIcon
    {
        get
        {
            return VisibleIconProperty.GetValue();
        }
        set
        {
            VisibleIconProperty.SetValue(value);
        }
    }
}
