/*
 * Builds one selectable tile for each entry of the active level group and turns a tile click into
 * a level choice on the shared filter block. The constructor reads the current levels model and
 * the filter block from panel data under "ActiveLevels" and "Filter". Subclasses add their own
 * controls around the tiles through BeforeSpacing and AfterSpacing.
 */
using UnityEngine;

public abstract class SelectBuildingLevelBlock : DynamicControl
{
    protected SearchFilterElementControl _selectedTile;
    protected readonly SentinelSearchFilterBlock _filter;
    protected readonly LocationLevelsModel _activeLocations;

    protected abstract void BeforeSpacing();

    protected abstract void AfterSpacing();

    protected SelectBuildingLevelBlock(PanelData data, string prefab) : base(prefab)
    {
        _activeLocations = data.Get<LocationLevelsModel>("ActiveLevels");
        _filter = data.Get<SentinelSearchFilterBlock>("Filter");
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        BeforeSpacing();

        CreateFilterElements();
        
        AfterSpacing();
    }

    protected virtual void CreateFilterElements()
    {
        for (int j = 0; j < _activeLocations.LevelsGroup.Levels.Count; ++j)
        {
            SearchFilterElementControl filterElementControl;

            // The tile for the entry equal to the current levels model starts active and is
            // remembered, so a later click can deactivate it.
            if (_activeLocations == _activeLocations.LevelsGroup.Levels[j])
            {
                filterElementControl = new SearchFilterElementControl(_activeLocations, true);
                _selectedTile = filterElementControl;
            }
            else
            {
                filterElementControl = new SearchFilterElementControl(_activeLocations.LevelsGroup.Levels[j], false);
            }
            filterElementControl.OnSearchFilterChange += OnSearchFilterChangeHandler;
            AddChild(filterElementControl);
        }
    }

    /// <summary>
    /// A click deactivates the remembered tile and passes the chosen model to the filter block. The
    /// as cast yields null for a model that is not a LocationLevelsModel. It then closes this panel
    /// with PanelManager.Back.
    /// </summary>
    protected void OnSearchFilterChangeHandler(SearchModel model)
    {
        if (_selectedTile != null)
        {
            _selectedTile.Deactivate();
        }

        _filter.SelectLevel(model as LocationLevelsModel);

        PanelManager.Back();
    }
}
