/*
 * Turns one ReportBonus into a report row: the constructor copies the bonus name and a signed,
 * separator-formatted value into EZData properties that the row's prefab binds to. IsLast starts
 * false; ReportArmyDetailsInformation sets it on the last row it adds.
 */
using Assets.Core.Scripts.Helpers.ReportBonuses;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class ArmyBonusItem : DynamicControl
{
    public ArmyBonusItem(ReportBonus reportBonus) : base("Mail/Report/Block/ArmyBonusItem")
    {
        this.BonusLabel = reportBonus.Name;
        // Only the Self side is read; when it yields null, default(ReportBonusValue) stands in.
        float value = (reportBonus.GetValue(ReportBonus.Side.Self) ?? default(ReportBonusValue)).Value;
        // The sign is written by hand and only the absolute value is formatted, so -12.5 becomes
        // "-" followed by formatted 12.5, and 0 gets no sign at all.
        this.BonusValue = string.Format("{0}{1}", (value > 0f) ? "+" : ((value < 0f) ? "-" : string.Empty), Helper.FormatNumberWithSeparator((double)UnityEngine.Mathf.Abs(value), ",", true));
    }

    public EZData.Property<string> BonusLabelProperty
    {
        get
        {
            return this._privateBonusLabelProperty;
        }
    }

    public string BonusLabel
    {
        get
        {
            return this.BonusLabelProperty.GetValue();
        }
        set
        {
            this.BonusLabelProperty.SetValue(value);
        }
    }

    public EZData.Property<string> BonusValueProperty
    {
        get
        {
            return this._privateBonusValueProperty;
        }
    }

    public string BonusValue
    {
        get
        {
            return this.BonusValueProperty.GetValue();
        }
        set
        {
            this.BonusValueProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> IsLastProperty
    {
        get
        {
            return this._privateIsLastProperty;
        }
    }

    public bool IsLast
    {
        get
        {
            return this.IsLastProperty.GetValue();
        }
        set
        {
            this.IsLastProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Each public property reads and writes through one of these readonly holders.
    /// </summary>
    private readonly EZData.Property<string> _privateBonusLabelProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateBonusValueProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateIsLastProperty = new EZData.Property<bool>();
}
