using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The player's armour of one slot (Data "type") and kind (Data "category") that jewels can be set
/// into, hero's pieces included.
/// </summary>
public class JewelryItemsPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Jewellery_Dialog.TabName_Inlay;
		var type = Data.Get<ProtectionType>("type");
		var category = Data.Get<ArmorCategory>("category");
		var bg = AddChild(new BackgroundControl());
		var scroll = bg.AddChild<Scroll>();

		var armors = new List<global::Data.ArmorData>(CoreBase.Game.User.Armor.Values);
		armors.AddRange(CoreBase.Game.User.CurrentCity.Hero.Armors.List);
		foreach (var armorData in armors)
		{
			DictionaryInfo.Armor armor;
			if (!CoreBase.Game.Dictionary.Armors.TryGetValue(armorData.Id, out armor))
			{
				continue;
			}
			if (armor.ProtectionType != type || armor.Category != category)
			{
				continue;
			}
			scroll.AddChild(IoCSetup.Resolve<JewelryArmorItem>(armorData, armor));
			scroll.AddChild(new VBorderSpacingControl(7));
		}
	}
}
