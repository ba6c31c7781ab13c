/*
 * Battle outcome values, numbered 0 to 8 in declaration order.
 */
namespace Braredex.Vikings.Server.API
{
    public enum BattleResultType
    {
        Win,
        ATTACKERS_WIN,
        Attacker,
        Success,
        Fail,
        Victory,
        VICTOR_ATTACKER,
        Lose,
        Defeat
    }
}
