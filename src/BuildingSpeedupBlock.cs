/*
 * Fills a speedup panel for one building queue entry and can ask the server to finish it for free.
 * BuildingsUpdated reads an "isDestroy" flag from Data and uses it to pick between the removal
 * queue and the build queue. It stores the entry it finds in _queueData and builds the Description
 * text. FreeBoostClick reads the same flag to choose the server request, and it sends nothing
 * until BuildingsUpdated has stored an entry.
 */
using System;
using Data;
using Braredex.Vikings.Server.API;
using Math = System.Math;

public class BuildingSpeedupBlock : SpeedupBlock {
    /// <summary>
    /// When true, the queue and building lookups target the alliance city, and the free speedup
    /// check is turned off.
    /// </summary>
    public bool AllianceCityBuilding;

    public BuildingSpeedupBlock() :
        base() { }

    public override void FreeBoostClick() {
        base.FreeBoostClick();
        // A request needs an entry stored by BuildingsUpdated, and the entry must not have free
        // acceleration disabled.
        if (_queueData == null || _queueData.FreeAccelerateDisabled()) {
            return;
        }
        // This is the flag BuildingsUpdated reads; it chooses between the removal-complete and
        // build-complete requests.
        bool isDestroy = Data.Get<bool>("isDestroy");
        if (isDestroy) {
            CoreBase.Server.Building.DestroyComplete(Data.CityId, Data.QueueKey);
        }
        else {
            CoreBase.Server.Building.Complete(Data.CityId, Data.QueueKey);
        }
    }

    protected override void BuildingsUpdated() {
        base.BuildingsUpdated();
        // This runs before the null checks, so the check flag follows the alliance setting even
        // when there is no data.
        _checkFreeSpeedup = !AllianceCityBuilding;
        if (Data == null) {
            return;
        }
        bool isDestroy = Data.Get<bool>("isDestroy");
        BuildingData buildingQueueData = isDestroy
                                             ? DataHelper.GetBuildingDestroyData(Data.QueueKey, Data.CityId)
                                             : DataHelper.GetBuildingQueueData(Data.QueueKey, Data.CityId, AllianceCityBuilding);
        if (buildingQueueData == null) {
            return;
        }
        // The entry is stored before the building lookup, so it stays set even if that lookup
        // fails and Description is not changed.
        _queueData = buildingQueueData;
        BuildingData buildingData = DataHelper.GetBuildingData(buildingQueueData.Key, Data.CityId, AllianceCityBuilding);
        if (buildingData == null) {
            return;
        }
        if (isDestroy) {
            Description = Language.BuildingInfo.BuildingsRemovalInProgress + " " +
                          DataHelper.GetBuildingName(buildingData);
        }
        else {
            // At level 0 the construction text is used; otherwise the upgrade text shows Level +
            // 1, so a level-3 building reads as level 4.
            Description = buildingData.Level == 0
                              ? String.Format(Language.SpeedUpProcess_Dialog.ConstructionOfBuildingInProgress,
                                              DataHelper.GetBuildingName(buildingData))
                              : String.Format(Language.SpeedUpProcess_Dialog.BuildingIsImprovedUpToLevel,
                                              DataHelper.GetBuildingName(buildingData), buildingData.Level + 1);
        }
    }
}
