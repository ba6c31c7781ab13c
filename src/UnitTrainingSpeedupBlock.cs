/*
 * Shows a speedup panel for one unit training entry, found by city and queue key, with the free
 * speedup check always off. If the entry is gone the panel goes back; otherwise Description shows
 * the unit name and the count formatted with a comma separator.
 */
using System;
using Data;
using UnityEngine;

public class UnitTrainingSpeedupBlock : SpeedupBlock {

    public UnitTrainingSpeedupBlock() :
        base() {
    }

    protected override void UnitsUpdated() {
        base.UnitsUpdated();
        // This is set before the null checks, so it holds even while the panel is cleaning.
        _checkFreeSpeedup = false;
        if (Data == null || IsPanelCleaning) {
            return;
        }
        UnitData unitQueueData = DataHelper.GetUnitQueueData(Data.CityId, Data.QueueKey);
        if (unitQueueData == null) {
            PanelManager.Back();
            return;
        }
        Description = String.Format(Language.SpeedUpProcess_Dialog.TrainingWarriorInProgress,
                                    unitQueueData.Unit.Name, Helper.FormatNumberWithSeparator(unitQueueData.Count, ",", false));

        _queueData = unitQueueData;
    }

    /// <summary>
    /// This does not call the base method and only logs, so no free completion request is sent.
    /// </summary>
    public override void FreeBoostClick() {
        Debug.Log(" -- UnitTrainingSpeedupBlock.FreeBoostClick");
    }
}
