namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum WonderLocationState
    {
        Destroyed,
        InProcess,
        Closed,
        Construct,
        Protect,
        Open,
        Siege,
        Captured,
        Protected,
        Free,
        Destructed,
        Team,
        MyUserCaptured,
        MyUserDefended,
        Created,
        Founded
    }
}
