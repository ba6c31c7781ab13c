/*
 * Lists the armour bonuses from the panel's Data as lines of "name: +value%" under the equipment
 * bonus caption. With no Data or no armour, only the caption is set.
 */
using System.Text;
using EZData;

/// <summary>The bonuses an armour piece gives (PanelData.ArmorData), one line each.</summary>
public class ArmorBonusBlock : BonusBlock
{
	private readonly Property<string> _privateBonusesProperty = new Property<string>();

	public ArmorBonusBlock()
		: base(null)
	{
	}

	public Property<string> BonusesProperty { get { return _privateBonusesProperty; } }
	public string Bonuses { get { return BonusesProperty.GetValue(); } set { BonusesProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Jewellery_Dialog.EquipmentBonus;
		var armor = Data != null ? Data.ArmorData : null;
		if (armor == null)
		{
			return;
		}
		var lines = new StringBuilder();
		foreach (var bonus in DataHelper.GetArmorBonuses(armor))
		{
			// Example: a value of 12.345 is rounded to one decimal and shows as +12.3%.
			lines.AppendLine(string.Format("{0}: +{1}%", bonus.Key, System.Math.Round(bonus.Value, 1)));
		}
		// TrimEnd drops the newline left after the last line.
		Bonuses = lines.ToString().TrimEnd();
	}
}
