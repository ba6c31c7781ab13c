namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// A title of a place of power; 0 is no title.
    /// </summary>
    public enum DignityId
    {
        None = 0,
        Neutral = None,
        AllianceWonder = 1
    }
}
