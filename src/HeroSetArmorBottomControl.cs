/*
 * Offers a button that opens the armor crafting panel for the armor stored under the "armor" key
 * in the panel data, and does nothing when that entry is null.
 */
using Data;
using DictionaryInfo;

public class HeroSetArmorBottomControl : DynamicControl
{
	public HeroSetArmorBottomControl()
		: base("Hero/HeroSets/HeroSetArmorBottomControl")
	{
	}
	public void GoToCraftBtn()
	{
		Armor armor = Data.Get<Armor>("armor");
		if (armor != null)
		{
			PanelManager.OpenCraftArmorPanel(armor);
		}
	}
}
