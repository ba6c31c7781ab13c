/*
 * Base tutorial step bound to one quest. CheckAndRun chooses steps from the quest's status and
 * reports whether the stage took control, and Finish passes control to TutorialManager.NextStage.
 */
using NetworkManager;
public class TutorialStage
{
    public virtual int QuestId { get { return -1; } }
    public virtual bool IsTaskInProgress { get { return false; } }

    public virtual void StartTaskSteps()
    {
        InitStep();
    }

    public virtual void StartTaskInProgressSteps()
    {
        InitStep();
    }

    public virtual void StartRewardSteps()
    {
        InitStep();
    }

    public virtual void Finish()
    {
        TutorialManager.Instance.NextStage();
    }

    void InitStep()
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
    }

    /// <summary>
    /// Active and Completed both take control and return true; Closed, or any other status, returns
    /// false so the manager moves on.
    /// </summary>
    public virtual bool CheckAndRun()
    {
        switch (CoreBase.Game.User.Quests.GetQuestStatus(QuestId))
        {
            case QuestStatus.Active:
                if (IsTaskInProgress)
                    StartTaskInProgressSteps();
                else
                    StartTaskSteps();
                return true;
            case QuestStatus.Completed:
                StartRewardSteps();
                return true;
            case QuestStatus.Closed:
                return false;
        }
        return false;
    }

    /// <summary>
    /// Feeds TutorialManager.Check, where one stage returning true keeps ForceTutorialFinished
    /// false.
    /// </summary>
    public virtual bool Check()
    {
        if (CoreBase.Game.User.Quests.GetQuestStatus(QuestId) != QuestStatus.Closed)
            return true;
        return false;
    }
}
