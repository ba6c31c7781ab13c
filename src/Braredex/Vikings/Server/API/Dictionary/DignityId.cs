namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum DignityId
    {
        None = 0,
        Neutral = None,
        AllianceWonder = 1
    }
}
