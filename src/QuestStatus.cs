/// <summary>
/// A quest's state for the player: Active until done, Completed when its award waits, Closed when
/// the award was taken. A quest with no stored state is Active.
/// </summary>
public enum QuestStatus
{
    Active,
    Completed,
    Closed
}
