/*
 * Shows one row of material boosts: a name and one boost value for each material class, scaled by
 * a count and a progress percent. CreateControls reads the boost list into six per-class fields
 * and sets the name. ShowPercentegeValue formats those fields into the bound text properties.
 * CraftPercentageBlock creates these rows and calls ShowPercentegeValue on each while its fill
 * runs. Subclasses can change the prefab or override the display.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class CraftPercentageBonusItem : DynamicControl
{
    /// <summary>
    /// Boost entries for this row, stored by reference and read only in CreateControls.
    /// </summary>
    readonly List<MaterialBoost> _material;
    /// <summary>
    /// Per-class boost values; each stays zero for any class missing from the list, and all are
    /// zero until CreateControls has run.
    /// </summary>
    private double _usualPecent;
    private double _unusualPecent;
    protected double _simplePecent;
    private double _magicPecent;
    protected double _legendaryPecent;
    private double _epicPecent;
    /// <summary>
    /// Multiplier applied to every value; CraftPercentageBlock passes 1.
    /// </summary>
    protected int _count;

    public CraftPercentageBonusItem(List<MaterialBoost> materialBoost, int count, string prefab = "") : base(string.IsNullOrEmpty(prefab) ? "BuildingsPanel/Blacksmith/Craft/CraftPercentageBonusItem" : prefab)
    {
        _material = materialBoost;
        _count = count;
    }

    public EZData.Property<string> SimplePercentProperty => _privateSimplePercentProperty;

    private readonly EZData.Property<string> _privateSimplePercentProperty = new EZData.Property<string>();

    public string SimplePercent
    {
        get { return SimplePercentProperty.GetValue(); }
        set { SimplePercentProperty.SetValue(value); }
    }
    public EZData.Property<string> UsualPercenProperty => _privateUsualPercenProperty;

    private readonly EZData.Property<string> _privateUsualPercenProperty = new EZData.Property<string>();

    public string UsualPercen
    {
        get { return UsualPercenProperty.GetValue(); }
        set { UsualPercenProperty.SetValue(value); }
    }
    public EZData.Property<string> UnusualPercentProperty => _privateUnusualPercentProperty;

    private readonly EZData.Property<string> _privateUnusualPercentProperty = new EZData.Property<string>();

    public string UnusualPercent
    {
        get { return UnusualPercentProperty.GetValue(); }
        set { UnusualPercentProperty.SetValue(value); }
    }
    public EZData.Property<string> MagicPercentProperty => _privateMagicPercentProperty;

    private readonly EZData.Property<string> _privateMagicPercentProperty = new EZData.Property<string>();

    public string MagicPercent
    {
        get { return MagicPercentProperty.GetValue(); }
        set { MagicPercentProperty.SetValue(value); }
    }
    public EZData.Property<string> LegendaryPercentProperty => _privateLegendaryPercentProperty;

    private readonly EZData.Property<string> _privateLegendaryPercentProperty = new EZData.Property<string>();

    public string LegendaryPercent
    {
        get { return LegendaryPercentProperty.GetValue(); }
        set { LegendaryPercentProperty.SetValue(value); }
    }
    public EZData.Property<string> EpicPercentProperty => _privateEpicPercentProperty;

    private readonly EZData.Property<string> _privateEpicPercentProperty = new EZData.Property<string>();

    public string EpicPercent
    {
        get { return EpicPercentProperty.GetValue(); }
        set { EpicPercentProperty.SetValue(value); }
    }
    public EZData.Property<string> NameProperty => _privateNameProperty;

    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    /// <summary>
    /// Each value is multiplied by the count, scaled by percent/100 and rounded to two decimals. A
    /// value of 7 with count 1 at percent 33 gives 2.31.
    /// </summary>
    public virtual void ShowPercentegeValue(double percent)
    {
        SimplePercent = Helper.FormatPercent(System.Math.Round((_simplePecent * _count / 100 * percent),2).ToString());
        UnusualPercent = Helper.FormatPercent(System.Math.Round((_unusualPecent * _count / 100 * percent), 2).ToString());
        UsualPercen = Helper.FormatPercent(System.Math.Round((_usualPecent * _count / 100 * percent), 2).ToString());
        MagicPercent = Helper.FormatPercent(System.Math.Round((_magicPecent * _count / 100 * percent), 2).ToString());
        LegendaryPercent = Helper.FormatPercent(System.Math.Round((_legendaryPecent * _count / 100 * percent), 2).ToString());
        EpicPercent = Helper.FormatPercent(System.Math.Round((_epicPecent * _count / 100 * percent), 2).ToString());
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        foreach (var materialBoost in _material)
        {
            // Name is overwritten for every entry, so the last entry's type names the row.
            Name = Language.Forge_Dialog.BonusesOfMaterialsForCraft[(int)materialBoost.Type];
            // When several entries share a class, the last one wins; any other class value falls
            // through without effect.
            switch (materialBoost.ClassType)
            {
                case MaterialClassType.Simple:
                    _simplePecent = materialBoost.Value;
                    break;

                case MaterialClassType.Usual:
                    _usualPecent = materialBoost.Value;
                    break;

                case MaterialClassType.Unusual:
                    _unusualPecent = materialBoost.Value;
                    break;

                case MaterialClassType.Magic:
                    _magicPecent = materialBoost.Value;
                    break;

                case MaterialClassType.Legendary:
                    _legendaryPecent = materialBoost.Value;
                    break;

                case MaterialClassType.Epic:
                    _epicPecent = materialBoost.Value;
                    break;
            }
        }
    }
}
