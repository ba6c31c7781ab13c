/*
 * Shows a speedup panel for one jewel-combining entry, found by Data.QueueKey in the user's jewel
 * craft queue, and asks the server to finish it for free. FreeBoostClick depends on CraftUpdated
 * having stored that entry in _queueData.
 */
using Data;

public class JewelryCraftSpeedupBlock : SpeedupBlock {

    public JewelryCraftSpeedupBlock() :
        base() { }

    protected override void CraftUpdated() {
        base.CraftUpdated();
        _checkFreeSpeedup = true;
        // A missing key leaves the earlier Description and _queueData unchanged.
        if (!CoreBase.Game.User.JewelCraftQueue.ContainsKey(Data.QueueKey)) {
            return;
        }
        JewelCraftData craftData = CoreBase.Game.User.JewelCraftQueue[Data.QueueKey];
        Description = string.Format(Language.Jewellery_Dialog.ProcessCombineGems, CoreBase.Game.Dictionary.Jewels[craftData.Id].Name);
        _queueData = craftData;
    }

    public override void FreeBoostClick() {
        base.FreeBoostClick();
        if (_queueData == null || _queueData.FreeAccelerateDisabled()) {
            return;
        }
        CoreBase.Server.Craft.CompleteJewelCraft(CoreBase.Game.User.CurrentCityId, Data.QueueKey);
    }
}
