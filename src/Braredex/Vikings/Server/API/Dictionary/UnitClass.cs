namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum UnitClass
    {
        Offensive = 0,
        ATTACK = Offensive,
        Scout = 1,
        SPY = Scout,
        SpyPlane = 2,
        // An attack, a raid and an assault take the fighting troops, spearmen, archers and riders
        // alike; the send block counts them for its choose-all under these names: one value.
        Cavalry = Offensive,
        Archer = Offensive,
        Pikeman = Offensive
    }
}
