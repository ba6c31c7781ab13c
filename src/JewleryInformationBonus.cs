/// <summary>
/// Row for one jewel boost. The name comes from the forge bonus-name table, indexed by the
/// character type's integer value. The value's sign and unit depend on the type. Knowledge shows a
/// minus and a percent. Supply_packages shows a plus and the localized units word. Every other type
/// shows a plus and a percent. Percent values go through Helper.FormatPercent on the float's string
/// form. Units values are joined directly, so a value of 5 becomes "+5" followed by a space and the
/// units word.
/// </summary>
public class JewleryInformationBonus : DynamicControl
{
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
	public EZData.Property<string> BonusNameProperty
	{
		get
		{
			return this._privateBonusNameProperty;
		}
	}
	public string BonusName
	{
		get
		{
			return this.BonusNameProperty.GetValue();
		}
		set
		{
			this.BonusNameProperty.SetValue(value);
		}
	}
	public JewleryInformationBonus(Braredex.Vikings.Server.API.Dictionary.CharacterType bonus, float value) : base("BuildingsPanel/Jewelry/JewelInfo/JewelryStoneBonusItem")
	{
		this.BonusName = (string)Language.Forge_Dialog.BonusesOfMaterialsForCraft[(int)bonus];
		string str = string.Empty;
		string str2 = string.Empty;
		switch (bonus)
		{
		case Braredex.Vikings.Server.API.Dictionary.CharacterType.Knowledge:
			str = "-";
			str2 = "%";
			break;
		case Braredex.Vikings.Server.API.Dictionary.CharacterType.Supply_packages:
			str = "+";
			str2 = " " + Language.Common.Units;
			break;
		default:
			str = "+";
			str2 = "%";
			break;
		}
		if (str2 == "%")
		{
			this.BonusValue = str + Helper.FormatPercent(value.ToString());
		}
		else
		{
			this.BonusValue = str + value + str2;
		}
	}
	private readonly EZData.Property<string> _privateBonusValueProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateBonusNameProperty = new EZData.Property<string>();
}
