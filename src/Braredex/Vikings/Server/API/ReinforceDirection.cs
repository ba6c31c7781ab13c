namespace Braredex.Vikings.Server.API
{
    public enum ReinforceDirection
    {
        ToRelocation,
        Show,
        Outgoing,
        ToDefender
    }
}
