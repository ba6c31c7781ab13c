/*
 * Holds the search filter options: ten location-type entries, each paired with a group of level
 * ranges. It keeps the active type, the active level and the filter block's texts in step with the
 * user's choice. The constructor builds the table, reselects the choice remembered in the static
 * fields and subscribes to the block's click and change events. Every selection passes through
 * SelectFilterByModels, which updates the active models and the block, stores the choice in the
 * statics so the next instance starts with it, and raises OnFilterChanged. Clicks open the type or
 * level dialog, passing the current choice and the block in PanelData.
 */
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class SentinelSearchFilterController
{
    /// <summary>
    /// These fields are static, so all instances share them and they persist across panel openings.
    /// Both start at 0, so the first instance selects the filter whose Id is 0 at level position 0.
    /// </summary>
    private static int _searchType;
    private static int _searchLevel;
    public event EmptyHandler OnFilterChanged;
    private readonly SentinelSearchFilterBlock _filterView;

    public SentinelSearchFilterController(SentinelSearchFilterBlock filter)
    {
        _filterView = filter;
        Filters = new Dictionary<LocationTypesModel, LocationsLevelsGroupsModel>();
        Initialize();
    }
            
    public Dictionary<LocationTypesModel, LocationsLevelsGroupsModel> Filters { get; private set; }
    public LocationTypesModel ActiveLocations { get; private set; }
    public LocationLevelsModel ActiveLevels { get; private set; }

    private void SelectFilter(int locationType, int locationLevel)
    {
        foreach (var entry in Filters)
        {
            if (entry.Key.Id == locationType)
            {
                var locationsType = entry.Key;
                // locationLevel is a position in the group's Levels list, and an index past the
                // end throws ArgumentOutOfRangeException.
                var levelsType = entry.Value.Levels[locationLevel];

                SelectFilterByModels(locationsType, levelsType);
                break;
            }
        }
    }

    public void SelectFilterByLocationType(LocationType locationType, int locationLevel = 0)
    {
        foreach (var entry in Filters)
        {
            // Picks the entry whose type list contains the given type; each type appears in
            // exactly one entry of the table below. If no entry matches, nothing changes and no
            // event is raised. The default level 0 is the all-levels entry in every group.
            if (entry.Key.Locations.Contains(locationType))
            {
                var locationsType = entry.Key;
                var levelsType = entry.Value.Levels[locationLevel];

                SelectFilterByModels(locationsType, levelsType);
                break;
            }
        }
    }

    public void Clean()
    {
        _filterView.LevelClickEvent -= FilterViewLevelClickEvent;
        _filterView.LocationClickEvent -= FilterViewLocationClickEvent;
        _filterView.ChangeLevelsEvent -= FilterViewOnChangeLevelsEvent;
        _filterView.ChangeLocationsEvent -= FilterViewOnChangeLocationsEvent;
    }

    private void Initialize()
    {
        InitializeModels();
        // This runs inside the constructor, before anyone can subscribe to OnFilterChanged, so the
        // restored selection raises no event. Owners must request data themselves after
        // construction.
        SelectFilter(_searchType, _searchLevel);

        _filterView.LevelClickEvent += FilterViewLevelClickEvent;
        _filterView.LocationClickEvent += FilterViewLocationClickEvent;
        _filterView.ChangeLevelsEvent += FilterViewOnChangeLevelsEvent;
        _filterView.ChangeLocationsEvent += FilterViewOnChangeLocationsEvent;
    }

    private void FilterViewOnChangeLocationsEvent(LocationTypesModel model)
    {
        // A new type always starts at its group's first entry, which covers all levels. The model
        // must be a key of Filters, or the indexer throws KeyNotFoundException; the type dialog
        // receives exactly these keys.
        SelectFilterByModels(model, Filters[model].Levels[0]);
    }

    private void FilterViewOnChangeLevelsEvent(LocationLevelsModel model)
    {
        // Keeps the active type and replaces only the level range.
        SelectFilterByModels(ActiveLocations, model);
    }

    private void SelectFilterByModels(LocationTypesModel type, LocationLevelsModel level)
    {
        ActiveLocations = type;
        ActiveLevels = level;

        _filterView.LevelText = level.Title;
        _filterView.TypeText = type.Title;

        _searchType = ActiveLocations.Id;
        // SelectFilter later uses this stored level Id as a list index.
        _searchLevel = ActiveLevels.Id;

        if (OnFilterChanged != null)
        {
            OnFilterChanged();
        }
    }

    private void InitializeModels()
    {
        CreateLocationsTypeModels();
    }

    private void CreateLocationsTypeModels()
    {
        // There are three level groups. levels1 holds all levels, then 1 to 6; levels3 holds all
        // levels, then 1 to 7; levels2 holds all levels, then city ranges of three, from 1-3 up to
        // 19-21. Every group's first entry spans 1 to 21, so index 0 means no level restriction.
        var levels1 = new List<LocationLevelsModel>();
        var levels2 = new List<LocationLevelsModel>();
        var levels3 = new List<LocationLevelsModel>();

        var levelsGroupModel1 = new LocationsLevelsGroupsModel(levels1, Language.WatchTower_Dialog.SelectLocationLevel, 0);
        var levelsGroupModel2 = new LocationsLevelsGroupsModel(levels2, Language.WatchTower_Dialog.SelectCityLevel, 1);
        var levelsGroupModel3 = new LocationsLevelsGroupsModel(levels3, Language.WatchTower_Dialog.SelectLocationLevel, 2);

        // Each model receives its list's count before adding as the last argument, so the values
        // run 0, 1, 2 and so on in order of adding. The levels3 all-levels entry is added here,
        // before the single levels, so it takes 0.
        levels3.Add(new LocationLevelsModel(1, 21, Language.WatchTower_Dialog.AllLevel, levelsGroupModel3, levels3.Count));
        levels1.Add(new LocationLevelsModel(1, 21, Language.WatchTower_Dialog.AllLevel, levelsGroupModel1, levels1.Count));
        levels1.Add(new LocationLevelsModel(1, 1, string.Format(Language.WatchTower_Dialog.Level, 1), levelsGroupModel1, levels1.Count));
        levels1.Add(new LocationLevelsModel(2, 2, string.Format(Language.WatchTower_Dialog.Level, 2), levelsGroupModel1, levels1.Count));
        levels1.Add(new LocationLevelsModel(3, 3, string.Format(Language.WatchTower_Dialog.Level, 3), levelsGroupModel1, levels1.Count));
        levels1.Add(new LocationLevelsModel(4, 4, string.Format(Language.WatchTower_Dialog.Level, 4), levelsGroupModel1, levels1.Count));
        levels1.Add(new LocationLevelsModel(5, 5, string.Format(Language.WatchTower_Dialog.Level, 5), levelsGroupModel1, levels1.Count));
        levels1.Add(new LocationLevelsModel(6, 6, string.Format(Language.WatchTower_Dialog.Level, 6), levelsGroupModel1, levels1.Count));
        
        levels3.Add(new LocationLevelsModel(1, 1, string.Format(Language.WatchTower_Dialog.Level, 1), levelsGroupModel3, levels3.Count));
        levels3.Add(new LocationLevelsModel(2, 2, string.Format(Language.WatchTower_Dialog.Level, 2), levelsGroupModel3, levels3.Count));
        levels3.Add(new LocationLevelsModel(3, 3, string.Format(Language.WatchTower_Dialog.Level, 3), levelsGroupModel3, levels3.Count));
        levels3.Add(new LocationLevelsModel(4, 4, string.Format(Language.WatchTower_Dialog.Level, 4), levelsGroupModel3, levels3.Count));
        levels3.Add(new LocationLevelsModel(5, 5, string.Format(Language.WatchTower_Dialog.Level, 5), levelsGroupModel3, levels3.Count));
        levels3.Add(new LocationLevelsModel(6, 6, string.Format(Language.WatchTower_Dialog.Level, 6), levelsGroupModel3, levels3.Count));
        levels3.Add(new LocationLevelsModel(7, 7, string.Format(Language.WatchTower_Dialog.Level, 7), levelsGroupModel3, levels3.Count));
        
        levels2.Add(new LocationLevelsModel(1, 21, Language.WatchTower_Dialog.AllLevel, levelsGroupModel2, levels2.Count));
        // The format string receives each range's lower and upper bound, for example 4 and 6.
        levels2.Add(new LocationLevelsModel(1, 3, string.Format(Language.WatchTower_Dialog.From4To6Levels, 1, 3), levelsGroupModel2, levels2.Count));
        levels2.Add(new LocationLevelsModel(4, 6, string.Format(Language.WatchTower_Dialog.From4To6Levels, 4, 6), levelsGroupModel2, levels2.Count));
        levels2.Add(new LocationLevelsModel(7, 9, string.Format(Language.WatchTower_Dialog.From4To6Levels, 7, 9), levelsGroupModel2, levels2.Count));
        levels2.Add(new LocationLevelsModel(10, 12, string.Format(Language.WatchTower_Dialog.From4To6Levels, 10, 12), levelsGroupModel2, levels2.Count));
        levels2.Add(new LocationLevelsModel(13, 15, string.Format(Language.WatchTower_Dialog.From4To6Levels, 13, 15), levelsGroupModel2, levels2.Count));
        levels2.Add(new LocationLevelsModel(16, 18, string.Format(Language.WatchTower_Dialog.From4To6Levels, 16, 18), levelsGroupModel2, levels2.Count));
        levels2.Add(new LocationLevelsModel(19, 21, string.Format(Language.WatchTower_Dialog.From4To6Levels, 19, 21), levelsGroupModel2, levels2.Count));
        
        // City uses the city ranges in levels2. OrkVillage, MonsterVillage, Camp, Castle and
        // Village use levels3. Tower, OrkTower, ResConfrontation and the six resource types, which
        // share one entry and one title, use levels1.
        AddFilter(new LocationTypesModel(Language.Stronghold_Dialog.City, new List<LocationType> { LocationType.City }, 0), levelsGroupModel2);
        AddFilter(new LocationTypesModel(Language.Locations.Name[7].Value, new List<LocationType> { LocationType.OrkVillage }, 1), levelsGroupModel3);
        AddFilter(new LocationTypesModel(Language.Locations.Name[9].Value, new List<LocationType> { LocationType.Tower }, 2), levelsGroupModel1);
        AddFilter(new LocationTypesModel(Language.Locations.Name[19].Value, new List<LocationType> { LocationType.OrkTower }, 3), levelsGroupModel1);
        AddFilter(new LocationTypesModel(Language.Locations.Name[6].Value, new List<LocationType> { LocationType.MonsterVillage }, 4), levelsGroupModel3);
        AddFilter(new LocationTypesModel(Language.Locations.Name[8].Value, new List<LocationType> { LocationType.Camp }, 5), levelsGroupModel3);
        AddFilter(new LocationTypesModel(Language.Locations.Name[5].Value, new List<LocationType> { LocationType.Castle }, 6), levelsGroupModel3);
        AddFilter(new LocationTypesModel(Language.Locations.Name[4].Value, new List<LocationType> { LocationType.Village }, 7), levelsGroupModel3);
        AddFilter(new LocationTypesModel(Language.Locations.Name[11].Value, new List<LocationType> { LocationType.ResConfrontation }, 8), levelsGroupModel1);
        AddFilter(new LocationTypesModel(Language.Locations.Name[14].Value, new List<LocationType> { LocationType.FoodRes, LocationType.HorseRes, LocationType.OreRes, LocationType.WoodRes, LocationType.CoinRes, LocationType.ManaRes }, 9), levelsGroupModel1);
    }

    private void AddFilter(LocationTypesModel locations, LocationsLevelsGroupsModel levels)
    {
        // Dictionary.Add throws ArgumentException on a repeated key, so each type model can be
        // added only once.
        Filters.Add(locations, levels);
    }

    private void FilterViewLocationClickEvent()
    {
        var data = new PanelData();
        // The dialog receives a list of every type model, in the dictionary's enumeration order.
        var allLocations = Filters.Keys.ToList();

        data.Set("ActiveLocation", ActiveLocations);
        data.Set("AllLocations", allLocations);
        data.Set("Filter", _filterView);

        SoundManager.Instance.PlaySoundByName("click_base", false);

        // IoCSetup.ResolveType supplies the concrete dialog type to open.
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<SelectBuildingTypeDialog>(), data);
    }

    private void FilterViewLevelClickEvent()
    {
        var data = new PanelData();

        // SelectBuildingLevelBlock reads exactly these two keys, "ActiveLevels" and "Filter", in
        // its constructor.
        data.Set("ActiveLevels", ActiveLevels);
        data.Set("Filter", _filterView);

        SoundManager.Instance.PlaySoundByName("click_base", false);

        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<SelectBuildingLevelDialog>(), data);
    }
}
