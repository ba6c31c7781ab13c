/*
 * Header of the sentinel search that holds the type, level, radius and result labels.
 * CreateControls fills the titles, sets the result to "0" and computes the radius from the
 * watchtower level. It also subscribes to building changes so the radius stays current, and Clean
 * removes that subscription. Clicks on the level or type field only raise events for a listener.
 * SelectLevel and SelectLocation update the shown text and then forward the chosen model through
 * their events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Поисковой блок (с фильтрами)
/// </summary>
public class SentinelSearchFilterBlock : DynamicControl
{
    #region Constructor
    public SentinelSearchFilterBlock()
        : base("BuildingsPanel/Sentinel/SearchTab/Filter/SentinelSearchFilter")
    {
    }
    #endregion

    /// <summary>
    /// Every raise below first checks for null, so nothing happens when no listener is attached.
    /// </summary>
    public event ParameterHandler<LocationTypesModel> ChangeLocationsEvent;
    public event ParameterHandler<LocationLevelsModel> ChangeLevelsEvent;
    public event EmptyHandler LevelClickEvent;
    public event EmptyHandler LocationClickEvent;

    #region Properties

    private readonly EZData.Property<string> _privateTypeTitleTextProperty = new EZData.Property<string>();
    public EZData.Property<string> TypeTitleTextProperty
    {
        get { return _privateTypeTitleTextProperty; }
    }
    public string TypeTitleText
    {
        get { return TypeTitleTextProperty.GetValue(); }
        set { TypeTitleTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateLevelTitleTextProperty = new EZData.Property<string>();
    public EZData.Property<string> LevelTitleTextProperty
    {
        get { return _privateLevelTitleTextProperty; }
    }
    public string LevelTitleText
    {
        get { return LevelTitleTextProperty.GetValue(); }
        set { LevelTitleTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTypeTextProperty = new EZData.Property<string>();
    public EZData.Property<string> TypeTextProperty
    {
        get { return _privateTypeTextProperty; }
    }
    public string TypeText
    {
        get { return TypeTextProperty.GetValue(); }
        set { TypeTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateLevelTextProperty = new EZData.Property<string>();
    public EZData.Property<string> LevelTextProperty
    {
        get { return _privateLevelTextProperty; }
    }
    public string LevelText
    {
        get { return LevelTextProperty.GetValue(); }
        set { LevelTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateRadiusTextProperty = new EZData.Property<string>();
    public EZData.Property<string> RadiusTextProperty
    {
        get { return _privateRadiusTextProperty; }
    }
    public string RadiusText
    {
        get { return RadiusTextProperty.GetValue(); }
        set { RadiusTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateRadiusTitleTextProperty = new EZData.Property<string>();
    public EZData.Property<string> RadiusTitleTextProperty
    {
        get { return _privateRadiusTitleTextProperty; }
    }
    public string RadiusTitleText
    {
        get { return RadiusTitleTextProperty.GetValue(); }
        set { RadiusTitleTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateResultTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ResultTextProperty
    {
        get { return _privateResultTextProperty; }
    }
    public string ResultText
    {
        get { return ResultTextProperty.GetValue(); }
        set { ResultTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateResultTitleTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ResultTitleTextProperty
    {
        get { return _privateResultTitleTextProperty; }
    }
    public string ResultTitleText
    {
        get { return ResultTitleTextProperty.GetValue(); }
        set { ResultTitleTextProperty.SetValue(value); }
    }
    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();
        TypeTitleText = Language.WatchTower_Dialog.BuildingType;
        LevelTitleText = Language.WatchTower_Dialog.BuildingLevel;
        RadiusTitleText = Language.WatchTower_Dialog.RadiusSearch;
        ResultTitleText = Language.WatchTower_Dialog.Found;

        // The found count starts at "0".
        ResultText = "0";
        UpdateRadiusText();

        // Must be balanced by the removal in Clean.
        CoreBase.Game.BuildingManager.Changed += BuildingChangedHandler;
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.BuildingManager.Changed -= BuildingChangedHandler;
    }

    /// <summary>
    /// Any building change refreshes the radius; the arguments are ignored.
    /// </summary>
    private void BuildingChangedHandler(UpdateTypes v1, int v2, List<string> v3)
    {
        UpdateRadiusText();
    }

    private void UpdateRadiusText()
    {
        // A watchtower at level 0 gives radius 0. Otherwise the radius comes from Levels indexed
        // by the level itself; for example, level 3 reads Levels[3].SearchRadius.
        var data = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, 0);
        var level = data.Level;
        var radius = level > 0 ? data.Building.Levels[level].SearchRadius : 0;

        // The radius is inserted into the localized League format string.
        RadiusText = String.Format(Language.WatchTower_Dialog.League, radius);
    }

    public void LevelClick()
    {
        if (LevelClickEvent != null) LevelClickEvent();
    }

    public void LocationClick()
    {
        if (LocationClickEvent != null) LocationClickEvent();
    }

    public void SelectLevel(LocationLevelsModel model)
    {
        // The label is updated before listeners see the model.
        LevelText = model.Title;
        if (ChangeLevelsEvent != null)
        {
            ChangeLevelsEvent(model);
        }
    }

    public void SelectLocation(LocationTypesModel model)
    {
        // Called from SelectBuildingTypeBlock when a tile is picked; the label is set before
        // ChangeLocationsEvent runs.
        TypeText = model.Title;
        if (ChangeLocationsEvent != null)
        {
            ChangeLocationsEvent(model);
        }
    }
}
