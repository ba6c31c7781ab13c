/// <summary>
/// Block built from the "Blocks/Bonus" prefab unless another prefab path is given, with a bindable
/// caption and child content placed under its "Table" object.
/// </summary>
public class BonusBlock : BaseBlock
{
    private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();

    public BonusBlock(string prefab = null)
        : base(prefab ?? "Blocks/Bonus")
    {
    }

    public EZData.Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    public override UnityEngine.Transform ContentTransform
    {
        get
        {
            // Transform.Find returns null when the prefab has no direct child named "Table".
            return Instance.transform.Find("Table");
        }
    }
}
