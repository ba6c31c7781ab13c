using Data;

/// <summary>
/// Writes the server's quest pushes into User.Quests (completed, no longer completed, closed) and
/// raises Changed with the quest ids and what happened to them.
/// </summary>
public class QuestManager : BaseManager
{
    public event Parameter2Handler<QuestEventData, QuestChangedType> Changed;

    public QuestManager()
    {
        CoreBase.Server.Quest.CompletedQuestsAdded += CompletedQuestsAddedHandler;
        CoreBase.Server.Quest.CompletedQuestsDeleted += CompletedQuestsDeletedHandler;
        CoreBase.Server.Quest.ClosedQuestsAdded += ClosedQuestsAddedHandler;
    }

    private void CompletedQuestsAddedHandler(QuestEventData data)
    {
        User.Quests.CompleteQuests(data.QuestIds);
        RaiseChanged(data, QuestChangedType.Completed);
    }

    /// <summary>
    /// A quest taken off the completed list is active again.
    /// </summary>
    private void CompletedQuestsDeletedHandler(QuestEventData data)
    {
        foreach (int questId in data.QuestIds)
        {
            User.Quests.QuestStatuses.Remove(questId);
        }
        User.Quests.Update();
        RaiseChanged(data, QuestChangedType.Deleted);
    }

    private void ClosedQuestsAddedHandler(QuestEventData data)
    {
        User.Quests.CloseQuests(data.QuestIds);
        RaiseChanged(data, QuestChangedType.Closed);
    }

    private void RaiseChanged(QuestEventData data, QuestChangedType type)
    {
        if (Changed != null)
        {
            Changed(data, type);
        }
    }
}
