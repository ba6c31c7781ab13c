namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// State of a wonder; the two spellings that the wonder system mails give one state are one value.
    /// </summary>
    public enum WonderLocationState
    {
        Destroyed = 0,
        InProcess = 1,
        Closed = 2,
        Blockaded = 3,
        Construct = Blockaded,
        Open = 4,
        Siege = 5,
        Captured = 6,
        Protected = 7,
        Protect = Protected,
        Free = 8,
        Destructed = 9,
        Team = 10,
        MyUserCaptured = 11,
        MyUserDefended = 12,
        Created = 13,
        Founded = 14
    }
}
