/*
 * Description block for an occupied world location. It picks the description text by whether the
 * location holds resources and the level text by location type. It also turns on an enemy marker
 * for a user city whose phantom lies at a different Z than the viewer's own phantom or, if the
 * viewer has none, the viewer's city.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldCityLocationDescriptionBlock : WorldLocationDescriptionBlock
{
    private readonly Property<bool> _privateEnemyMarkerEnabledProperty = new Property<bool>();

    public WorldCityLocationDescriptionBlock() : base("World/LocationDescriptionBlock")
    {
    }

    public Property<bool> EnemyMarkerEnabledProperty { get { return _privateEnemyMarkerEnabledProperty; } }

    public bool EnemyMarkerEnabled
    {
        get { return EnemyMarkerEnabledProperty.GetValue(); }
        set { EnemyMarkerEnabledProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Data.WorldLocationData location = Data.WorldLocation;
        Description = DataHelper.IsResourceLocation(location)
            ? Language.Locations.Description[(Int32) location.Data.Type].Value
            : Language.Locations_Dialog.CitiesOfOtherJarlsUsuallyAreGoodProtectedButInCaseOfSuccessfulAttackLootWillCompensateAllLosses;

        if (location.Data.Type == LocationType.User)
            SetCityLevelString(location);
        else if (location.Data.Type == LocationType.Mine || location.Data.Type == LocationType.Quarry ||
                 location.Data.Type == LocationType.Sawmill || location.Data.Type == LocationType.Farm)
            Level = String.Format(Language.Locations_Dialog.Level, location.Data.Level);
        else
            Level = String.Format(Language.Locations_Dialog.Level, location.Data.Level);

        // The marker is only ever set to true here, never cleared. When the viewer has a phantom,
        // the comparison uses that phantom's Z instead of the city's point.
        if (location.Data.User.CityPhantom != null && location.Data.Type == LocationType.User)
        {
            if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
            {
                if (location.Data.User.CityPhantom.Point.Z !=
                    CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z)
                    EnemyMarkerEnabled = true;
            }
            else if (CoreBase.Game.User.CurrentCity.Point.Z != location.Data.User.CityPhantom.Point.Z)
            {
                EnemyMarkerEnabled = true;
            }
        }
    }

    protected virtual void SetCityLevelString(Data.WorldLocationData location)
    {
        // Passes the city level and the constant 21 as the two format arguments.
        Level = string.Format(Language.BuildingInfo.LevelOfBuilding, location.Data.User.CityLevel,
                  21);
    }
}
