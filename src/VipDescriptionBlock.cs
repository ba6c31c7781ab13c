/*
 * Header block that loads its prefab and, in the constructor, sets its bound description text to a
 * localized explanation of VIP status. No other code in the class changes that text afterwards.
 */
using EZData;

public class VipDescriptionBlock : DynamicControl
{
    public VipDescriptionBlock()
        :base("BuyVipAccount/TopDescriptionBlock")
    {
        DescriptionText = Language.Vip_Dialog.
            UseAdvantagesOfVipStatusByActivatingItWithVipPointsEachNextLevelOfVipStatusGivesNewBonuses;
    }

    #region Bindable Properties

    /// <summary>
    /// The prefab binds to this property object, and DescriptionText reads and writes through it.
    /// </summary>
    public Property<string> DescriptionTextProperty
    {
        get { return _privateDescriptionTextProperty; }
    }

    private readonly Property<string> _privateDescriptionTextProperty = new Property<string>();

    public string DescriptionText
    {
        get { return DescriptionTextProperty.GetValue(); }
        set { DescriptionTextProperty.SetValue(value); }
    }

    #endregion

}
