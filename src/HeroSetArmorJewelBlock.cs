/*
 * Lays out four jewel tiles side by side for the panel's armor, numbering them 1 to 4 from the
 * tile list's count at creation. The tiles are kept in a list as well as added as children.
 */
using System.Collections.Generic;
using Data;

public class HeroSetArmorJewelBlock : DynamicControl
{
	private ArmorData _armorData;

	private readonly List<EnemyArmorJewelTile> _tiles = new List < EnemyArmorJewelTile >() ;

	public HeroSetArmorJewelBlock()
		: base("BuildingsPanel/Jewelry/Inlay/EnemyJewelBlock")
	{
		_layoutType = LayoutType.Horizontal;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		_armorData = Data.ArmorData;

		for (int i = 0; i < 4; ++i)
		{
			var tile = new EnemyArmorJewelTile(_tiles.Count + 1, _armorData);
			_tiles.Add(tile);
			AddChild(tile);
		}
	}
}
