/*
 * Where a competition condition applies: the home kingdom, the enemy kingdom, or both.
 */
namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum CompetitionConditionRuleType
    {
        InHomeKingdom,
        InEnemyKingdom,
        InHomeAndEnemyKingdom
    }
}
