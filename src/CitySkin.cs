using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// The city map's layout: its size, the map materials (the background pieces) and the grid point of
/// every building placement. The placements open at each castle level come from a config of their
/// own, loaded level by level (LoadLevel). Both configs are parsed off the main thread.
/// Keys of the main config: "w", "h" map size; "mts" array of materials, each "x", "y" its offset;
/// "grd" array of placements, each "id", "x", "y" and "l" (its drawing layer, 0: the view's own).
/// Keys of a level config: "pls" array of the placement ids open at that level.
/// </summary>
public class CitySkin
{
    public readonly Dictionary<int, Point> Grid = new Dictionary<int, Point>();
    public readonly Dictionary<int, int> Layers = new Dictionary<int, int>();
    public readonly List<CitySkinMaterial> Materials = new List<CitySkinMaterial>();
    public readonly Dictionary<int, List<int>> LevelPlacements = new Dictionary<int, List<int>>();

    public CitySkin(int cityId, string config)
    {
        CityId = cityId;

        var data = JSON.Parse(config);
        Width = data["w"].AsInt;
        Height = data["h"].AsInt;

        var materials = data["mts"].AsArray;
        for (int i = 0; materials != null && i < materials.Count; i++)
        {
            Materials.Add(new CitySkinMaterial(materials[i]["x"].AsInt, materials[i]["y"].AsInt));
        }

        var grid = data["grd"].AsArray;
        for (int i = 0; grid != null && i < grid.Count; i++)
        {
            int id = grid[i]["id"].AsInt;
            Grid[id] = new Point(grid[i]["x"].AsInt, grid[i]["y"].AsInt);
            Layers[id] = grid[i]["l"].AsInt;
        }
    }

    public int CityId { get; private set; }
    public int Width { get; private set; }
    public int Height { get; private set; }

    public bool IsLevelLoaded(int level)
    {
        return LevelPlacements.ContainsKey(level);
    }

    public void LoadLevel(int level, string config)
    {
        var placements = new List<int>();
        var ids = JSON.Parse(config)["pls"].AsArray;
        for (int i = 0; ids != null && i < ids.Count; i++)
        {
            placements.Add(ids[i].AsInt);
        }
        LevelPlacements[level] = placements;
    }
}
