namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum CityType
    {
        MainCity,
        Stronghold,
        Neutral,
        Player,
        CityType_Stronghold,
        Base,
        City
    }
}
