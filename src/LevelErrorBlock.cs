/*
 * Builds the message shown when the jewelry building is too low for a stone class. It finds the
 * jewelry building in the dictionary, takes the first of its levels, in enumeration order, whose
 * JewelryMaxQuality bonus reaches the class's integer value, and formats the text with the colored
 * class name and that level.
 */
using System.Linq;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class LevelErrorBlock : DynamicControl
{
    private PanelData _data;

    private readonly Property<string> _privateInfoTextProperty = new Property<string>();

    public LevelErrorBlock(PanelData data)
        : base("BuildingsPanel/Jewelry/Combination/InfoControl/States/LevelError")
    {
        _data = data;
    }
    public Property<string> InfoTextProperty
    {
        get
        {
            return _privateInfoTextProperty;
        }
    }

    public string InfoText
    {
        get
        {
            return InfoTextProperty.GetValue();
        }
        set
        {
            InfoTextProperty.SetValue(value);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var classType = _data.Get<MaterialClassType>("classType");

        var lvl = 0;
        DictionaryInfo.Building building = null;

        // If several buildings have the Jewelry type, the last one enumerated is kept.
        foreach (var b in CoreBase.Game.Dictionary.Buildings.Where(s => s.Value.Type == DictionaryInfo.BuildingType.Jewelry))
        {
            building = b.Value;
        }

        // For example, a class valued 4 and levels with bonuses 3, 4 and 5 selects the level whose
        // bonus is 4. If none reaches it, lvl stays 0.
        foreach (var l in building.Levels)
        {
            var count = l.Value.Bonuses[DictionaryInfo.BuildingBonusType.JewelryMaxQuality];
            if (count >= (int)classType)
            {
                lvl = l.Key;
                break;
            }
        }

        // Argument 0 is the class name in its class color followed by the main color again;
        // argument 1 is the level.
        InfoText = string.Format(MainTextColor() + Language.Jewellery_Dialog.ForGetStoneYouMustHaveLevelBuilding, GetColorByMaterialClass(classType) + Language.Forge_Dialog.Material_Types[(int)classType] + MainTextColor(), lvl);
    }

    protected virtual string GetColorByMaterialClass(MaterialClassType classType)
    {
        switch (classType)
        {
            case MaterialClassType.Legendary:
                return "[efba00]";
            case MaterialClassType.Epic:
                return "[84268f]";
            case MaterialClassType.Magic:
                return "[1860aa]";
            case MaterialClassType.Unusual:
                return "[46870d]";
            case MaterialClassType.Usual:
                return "[ffffff]";
            case MaterialClassType.Simple:
                return "[7d7d7d]";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Base text color, restored after the colored class name.
    /// </summary>
    protected virtual string MainTextColor()
    {
        return "[DCA563]";
    }
}
