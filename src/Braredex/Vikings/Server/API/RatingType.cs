namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Index of the rating type texts (6 entries); the rating dialogs skip the first value, _1 is value 1.
    /// </summary>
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
