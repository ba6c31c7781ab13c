/*
 * Shows a speedup panel for one item craft, found by Data.QueueKey in the user's craft queue, and
 * asks the server to finish it for free. CraftUpdated must store the entry in _queueData before
 * FreeBoostClick sends anything.
 */
using System;
using Data;

public class CraftSpeedupBlock : SpeedupBlock {

    public CraftSpeedupBlock() :
        base() { }

    protected override void CraftUpdated() {
        base.CraftUpdated();
        _checkFreeSpeedup = true;
        // If the key is not in the queue, Description and _queueData keep whatever values they had
        // before.
        if (!CoreBase.Game.User.CraftQueue.ContainsKey(Data.QueueKey)) {
            return;
        }
        CraftData craftData = CoreBase.Game.User.CraftQueue[Data.QueueKey];
        Description = String.Format(Language.SpeedUpProcess_Dialog.CreatingItemInProgress, CoreBase.Game.Dictionary.Armors[craftData.Id].Name);
        _queueData = craftData;
    }

    public override void FreeBoostClick() {
        base.FreeBoostClick();
        if (_queueData == null || _queueData.FreeAccelerateDisabled()) {
            return;
        }
        // The request uses the current city id, not Data.CityId.
        CoreBase.Server.Craft.CompleteCraft(CoreBase.Game.User.CurrentCityId, Data.QueueKey);
    }
}
