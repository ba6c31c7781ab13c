namespace Braredex.Vikings.Server.API
{
    public enum RatingType
    {
        Cities = 1,
        _1 = Cities,
        Conquest = 2,
        DefenceCities = 3,
        Looting = 4,
        Alliances = 5
    }
}
