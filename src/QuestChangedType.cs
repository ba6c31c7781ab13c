/// <summary>
/// What happened to a quest, handed with it by the quest manager's Changed event.
/// </summary>
public enum QuestChangedType
{
    Completed,
    Deleted,
    Closed
}
