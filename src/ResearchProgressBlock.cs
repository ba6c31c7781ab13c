/*
 * Shows a research's progress bar while it sits in the queue. ResearchUpdated looks up the queue
 * entry, caches it in QueueData and shows the block, or hides the block and may close the panel.
 * UpdateProgressTime derives the remaining time, the fraction done, and whether free speedup or
 * help is offered. The buttons act on the cached entry's queue key.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using Server;

public class ResearchProgressBlock : ProgressBlock
{
    public ResearchProgressBlock()
        : base("Blocks/Progress")
    { }

    protected override void ResearchUpdated()
    {
        base.ResearchUpdated();

        if (Data == null) return;

        var researchData = FindResearchQueueByType();

        if (researchData == null)
        {
            Visible = false;

            // The closePanelAfterComplete flag in the panel data closes the panel once the
            // research leaves the queue.
            if (Data.Get<bool>("closePanelAfterComplete"))
            {
                PanelManager.Close(ParentPanel);
            }

            return;
        }
        // Cached entry for the progress and button handlers; a later miss hides the block but
        // keeps this value.
        QueueData = researchData;
        Visible = true;
        Description = Language.Researches_Dialog.ResearchInProgress;
    }

    protected Data.ResearchData QueueData;

    protected override void UpdateProgressTime()
    {
        if (QueueData == null) return;
        // Free speedup is offered only for non-alliance research whose remaining time is below the
        // free threshold.
        FreeBoostEnabled = !QueueData.IsAllianceResearch && QueueData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
        TimeSeconds = QueueData.RemainingTime;

        // Fraction done; for example, total 600 s with 150 s remaining gives 0.75.
        ScrollValue = (QueueData.TotalTime - QueueData.RemainingTime) / QueueData.TotalTime;

        // Help is offered only when free speedup is not, no request is already open, and the user
        // is in an alliance with Id above 0.
        HelpEnabled = !QueueData.IsAllianceResearch &&
            !FreeBoostEnabled && IsHelpAvailable &&
            CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id > 0;
    }

    public override void CancelClick()
    {
        base.CancelClick();
        ShowCancelResearch();
    }

    public override void BoostClick()
    {
        base.BoostClick();
        ShowResearchSpeedup();
    }

    public override void FreeBoostClick()
    {
        base.FreeBoostClick();
        // Also stops when the entry reports free acceleration disabled.
        if (QueueData == null || QueueData.FreeAccelerateDisabled()) return;

        CoreBase.Server.Research.Complete(QueueData.QueueKey);
    }

    public override bool IsHelpAvailable
    {
        get { return !QueueData.IsAllianceResearch && !CoreBase.Game.User.ContainsUserHelpRequest(HelpType.Research, QueueData.QueueKey); }
    }

    public override void HelpClick()
    {
        SoundManager.Instance.PlaySoundByName("help_button");
        CoreBase.Server.Alliance.RequestResearchHelp(QueueData.QueueKey);
    }

    protected virtual ResearchData FindResearchQueueByType()
    {
        return ResearchManager.FindResearchQueueByType(Data.ResearchType);
    }

    protected virtual void ShowCancelResearch()
    {
        PanelManager.ShowCancelResearch(QueueData.QueueKey, false);
    }

    protected virtual void ShowResearchSpeedup()
    {
        PanelManager.ShowResearchSpeedup(QueueData.QueueKey);
    }
}
