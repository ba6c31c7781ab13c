/*
 * Message for a stone already at the highest class. The text is built once in the constructor: a
 * localized template with entry 6 of Language.Materials.Name in the "[efba00]" tag, then the main
 * color again.
 */
using EZData;

public class MaxJewelClassErrorBlock : DynamicControl
{
    private readonly Property<string> _privateInfoTextProperty = new Property<string>();

    public MaxJewelClassErrorBlock() : base("BuildingsPanel/Jewelry/Combination/InfoControl/States/ClassError")
    {
        InfoText = string.Format(MainTextColor() + Language.Jewellery_Dialog.CannotUpgradeStoneMaxLevel, "[efba00]" + Language.Materials.Name[6] + MainTextColor());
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

    /// <summary>
    /// Called from the constructor, so an override runs before the subclass constructor body and
    /// cannot use fields that body sets.
    /// </summary>
    protected virtual string MainTextColor()
    {
        return "[DCA563]";
    }
}
