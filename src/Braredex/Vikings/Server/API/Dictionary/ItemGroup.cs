namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum ItemGroup
    {
        None = 0,
        INVALID = None,
        Weapon = 1,
        Gift = 2,
        Boost = 3,
        Resource = 4,
        Jewel = 5,
        Usage = 6,
        Panels = 7,
        Property = 8,
        // The Boost tab shows the speed-up icon: the speed-ups are its group.
        Speedups = Boost,
        Vip = 10,
        Materials = 11
    }
}
