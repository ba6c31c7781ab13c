/*
 * Shows a speedup panel for one personal or alliance research entry, and finishes it for free by
 * the entry's timer key. ResearchUpdated does nothing while the panel is cleaning and goes back
 * when the entry is gone. Otherwise it sets Description and stores the entry for FreeBoostClick.
 */
using System;
using Data;

public class ResearchSpeedupBlock : SpeedupBlock {
    public bool AllianceResearch;

    public ResearchSpeedupBlock() :
        base() { }

    public override void FreeBoostClick() {
        base.FreeBoostClick();
        if (_queueData == null || _queueData.FreeAccelerateDisabled()) {
            return;
        }
        CoreBase.Server.Research.Complete(_queueData.TimerKey);
    }

    protected override void ResearchUpdated() {
        base.ResearchUpdated();
        if (Data == null || IsPanelCleaning) {
            return;
        }
        // Alliance research turns the free speedup check off.
        _checkFreeSpeedup = !AllianceResearch;
        ResearchData researchData = DataHelper.GetResearchQueueData(Data.QueueKey, AllianceResearch);
        if (researchData == null) {
            PanelManager.Back();
            return;
        }
        // The research type, cast to int, is the index into the localized name table.
        String researchName = (String)Language.Researches.Name[(int)researchData.Research.Type];
        Description = String.Format(Language.SpeedUpProcess_Dialog.ResearchIsImprovedUpToLevel,
                                    researchName, researchData.Level);
        _queueData = researchData;
    }
}
