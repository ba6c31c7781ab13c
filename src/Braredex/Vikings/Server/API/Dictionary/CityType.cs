namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// The kind of city a building belongs to. The player's city (the stronghold) is one kind under
    /// the several names its callers give it; a neutral building stands in any city.
    /// </summary>
    public enum CityType
    {
        Neutral = 2,
        Player = 3,
        MainCity = Player,
        Stronghold = Player,
        CityType_Stronghold = Player,
        Base = Player,
        City = Player
    }
}
