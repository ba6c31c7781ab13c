/*
 * Builds a picker with one filter tile per location type taken from the panel data, placed between
 * spacing that subclasses add. The tile whose model is the active location starts selected and is
 * remembered. Choosing any tile deactivates the remembered one, passes the model to the shared
 * filter block, and goes back one panel.
 */
using System.Collections.Generic;

/// <summary>
/// Select building type
/// BuildingType
/// </summary>
public abstract class SelectBuildingTypeBlock : DynamicControl
{
    protected SearchFilterElementControl _selectedTile;
    protected readonly SentinelSearchFilterBlock _filter;
    protected readonly LocationTypesModel _activeLocations;
    protected readonly List<LocationTypesModel> _allLocations;

    #region Constructor

    protected SelectBuildingTypeBlock(PanelData data, string prefab)
        : base(prefab)
    {
        // These keys must be present in the PanelData handed in by the caller.
        _activeLocations = data.Get<LocationTypesModel>("ActiveLocation");
        _allLocations = data.Get<List<LocationTypesModel>>("AllLocations");
        _filter = data.Get<SentinelSearchFilterBlock>("Filter");
    }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();
        BeforeSpacing();
        CreateFilterElements();
        AfterSpacing();
    }

    protected abstract void BeforeSpacing();
    protected abstract void AfterSpacing();

    protected virtual void CreateFilterElements()
    {
        int count = _allLocations.Count;
        for (int setup = 0; setup < count; setup++)
        {
            SearchFilterElementControl searchFilterElementControl;
            // This is a reference comparison, so an equal but separate model object does not count
            // as active. If nothing matches, _selectedTile stays null and no tile starts selected.
            if ((object)_activeLocations == (object)_allLocations[setup])
            {
                searchFilterElementControl = new SearchFilterElementControl(_activeLocations, true);
                _selectedTile = searchFilterElementControl;
            }
            else
            {
                searchFilterElementControl = new SearchFilterElementControl(_allLocations[setup], false);
            }
            searchFilterElementControl.OnSearchFilterChange += OnSearchFilterChangeHandler;
            AddChild(searchFilterElementControl);
        }
    }

    protected void OnSearchFilterChangeHandler(SearchModel model)
    {
        if (_selectedTile != null)
        {
            _selectedTile.Deactivate();
        }
        // The "as" cast passes null to the filter if the model is not a LocationTypesModel.
        _filter.SelectLocation(model as LocationTypesModel);
        PanelManager.Back();
    }
}
