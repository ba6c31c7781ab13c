/// <summary>
/// What happened to a quest, handed with it by the quest manager's Changed event: its award became
/// ready, it was taken, or the quest was removed.
/// </summary>
public enum QuestChangedType
{
    Completed,
    Closed,
    Deleted
}
