/*
 * ToRelocation is another name for Show, so a 0 read from data matches both names.
 */
namespace Braredex.Vikings.Server.API
{
    public enum ReinforceDirection
    {
        Show = 0,
        ToRelocation = Show,
        Outgoing = 1,
        ToDefender = 2
    }
}
