/// <summary>
/// One row of the losses table, built from the "UserUnitsDetailsItem" template, holding name, count
/// and losses as bound strings set once in the constructor. The name becomes "?" unless units were
/// lost or the owner is known. The count becomes "?" for any negative total, which callers pass to
/// hide it. Losses are always formatted, with "," passed as the separator. For example, total -1,
/// lost 0 and isKnown false show "?" for both name and count.
/// </summary>
public class ReportMailUserUnitsDetailsItem : ReportMailBattleBlock
{
    /// <summary>
    /// Backing properties for the three cells, each read through a Property getter and a string
    /// accessor.
    /// </summary>
    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateLostProperty = new EZData.Property<string>();


    public ReportMailUserUnitsDetailsItem(int total, string unitname, int lost, bool isKnown)
        : base("UserUnitsDetailsItem")
    {
        Name = lost > 0 || isKnown ? unitname : "?";
        Count = total < 0 ? "?" : Helper.FormatNumberWithSeparator(total, ",", false);
        Lost = Helper.FormatNumberWithSeparator(lost, ",", false);
    }

	#region Properties

    public EZData.Property<string> NameProperty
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
    
    public EZData.Property<string> CountProperty
    {
        get
        {
            return _privateCountProperty;
        }
    }
    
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
    
    public EZData.Property<string> LostProperty
    {
        get
        {
            return _privateLostProperty;
        }
    }
    
    public string Lost
    {
        get
        {
            return LostProperty.GetValue();
        }
        set
        {
            LostProperty.SetValue(value);
        }
    }

	#endregion
}
