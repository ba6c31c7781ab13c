namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum UnitClass
    {
        Offensive = 0,
        ATTACK = Offensive,
        Scout = 1,
        SPY = Scout,
        SpyPlane = 2,
        Cavalry = 3,
        Archer = 4,
        Pikeman = 5
    }
}
