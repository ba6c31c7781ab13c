namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// A unit of the dictionary; 0 is no unit (the barracks test for (UnitId)0).
    /// </summary>
    public enum UnitId
    {
        None = 0,
        none = None,
        NONE = None,
        Empty = None,
        Spearman = 1,
        Archer = 2,
        Axeman = 3,
        Varangian = 4,
        Highlander = 5,
        Catapult = 6,
        Ram = 7,
        Cannon = 8,
        Rider = 9,
        WarHorse = 10,
        Longbowman = 11,
        RamWar = 12,
        Corsair = 13,
        ViceLongboat = 14,
        Trebuchet = 15,
        Slinger = 16,
        Pikeman = 17,
        Horseman = 18,
        Warrior = 19,
        Champion = 20,
        CatapultWar = 21,
        Scout = 22,
        Knight = 23,
        Swordsman = 24
    }
}
