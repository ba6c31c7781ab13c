/// <summary>
/// The bonus of a daily quest event (Data "competition"): its title, time left and prize, laid
/// out as the monster events' bonus.
/// </summary>
public class DailyQuestBonusControl : MonsterDailyQuestBonusControl
{
}
