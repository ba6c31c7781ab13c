using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The armour the player keeps that fits the hero's slot the panel was opened for (Data
/// "slotType"): a tap on one opens it, where it can be put on. Subclasses set the borders and
/// spacing.
/// </summary>
public class HeroInventoryPanelContent : DynamicControl
{
	private Scroll _scroll;

	public HeroInventoryPanelContent(string prefabName = "EmptyControlWithBackground")
		: base(prefabName)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		AddTopControl();
		_scroll = AddChild<Scroll>();
		var slotType = Data.Get<ProtectionType>("slotType");
		var armors = new List<global::Data.ArmorData>(CoreBase.Game.User.Armor.Values);
		foreach (var armorData in armors)
		{
			DictionaryInfo.Armor armor;
			if (!CoreBase.Game.Dictionary.Armors.TryGetValue(armorData.Id, out armor) || armor.ProtectionType != slotType)
			{
				continue;
			}
			_scroll.AddChild(new StorehouseArmorItem(armor, armorData));
			AddBetweenItemsSpacing();
		}
		AddBottomSpacing();
	}

	public override void Clean()
	{
		_scroll = null;
		base.Clean();
	}

	protected virtual void AddTopControl()
	{
	}

	protected virtual void AddBottomSpacing()
	{
	}

	protected virtual void AddBetweenItemsSpacing()
	{
		_scroll.AddChild(new VBorderSpacingControl(7));
	}
}
