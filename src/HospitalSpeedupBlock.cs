/*
 * Shows a speedup panel for the current city's recovery queue. It tells an optional "function"
 * callback from Data whether that queue exists: with no queue the panel goes back and the callback
 * gets false. Otherwise the callback gets true and Description shows the number of units.
 */
using System;
using Data;

public class HospitalSpeedupBlock : SpeedupBlock {
    public HospitalSpeedupBlock() :
        base() { }

    protected override void UnitsUpdated() {
        base.UnitsUpdated();
        var func = Data.Get<ParameterHandler<bool>>("function");
        RecoveryData data = DataHelper.GetRecoveryQueueData(CoreBase.Game.User.CurrentCityId);
        if (data == null) {
            PanelManager.Back();
            // The callback is optional, and it is told false before the method returns.
            if (func != null) func(false);
            return;
        }
        if (func != null) func(true);
        Description = String.Format(Language.SpeedUpProcess_Dialog.RecoveringWarriorInProgress, 
                                    Helper.FormatNumberWithSeparator(DataHelper.GetRecoveryQueueUnitsNumber(Data.CityId), ",", false));

        _queueData = data;
    }
}
