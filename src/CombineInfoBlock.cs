/// <summary>
/// Data-bound info panel for the jewelry combination screen. On construction it loads its prefab
/// path and puts the localized combine-stone hint into InfoText, which the view reads through
/// InfoTextProperty.
/// </summary>
public class CombineInfoBlock : DynamicControl
{
    public CombineInfoBlock()
        : base("BuildingsPanel/Jewelry/Combination/InfoControl/States/CombineInfo")
    {
        InfoText = Language.Jewellery_Dialog.CombineStoneForUpgradeClass;
    }

    private readonly EZData.Property<string> _privateInfoTextProperty = new EZData.Property<string>();
    public EZData.Property<string> InfoTextProperty
    {
      get { return _privateInfoTextProperty; }
    }
    public string InfoText
    {
      get { return InfoTextProperty.GetValue(); }
      set { InfoTextProperty.SetValue(value); }
    }
}
