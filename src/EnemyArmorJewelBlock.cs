/*
 * Builds a horizontal row of four jewel tiles for the armor in the control's data. Each tile's
 * slot id is _tiles.Count + 1, read before the tile is added, so the ids run 1, 2, 3, 4. All tiles
 * share the armor reference captured here.
 */
using System.Collections.Generic;

public class EnemyArmorJewelBlock : DynamicControl
{
    private Data.ArmorData _armorData;
    private readonly List<EnemyArmorJewelTile> _tiles = new List<EnemyArmorJewelTile>();

    public EnemyArmorJewelBlock()
        : base("BuildingsPanel/Jewelry/Inlay/EnemyJewelBlock")
    {
        _layoutType = LayoutType.Horizontal;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _armorData = Data.ArmorData;
        for (int i = 0; i < 4; i++)
        {
            var tile = new EnemyArmorJewelTile(_tiles.Count + 1, _armorData);
            _tiles.Add(tile);
            AddChild(tile);
        }
    }
}
