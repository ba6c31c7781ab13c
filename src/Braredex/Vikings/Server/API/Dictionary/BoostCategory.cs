/*
 * Boost categories in the server dictionary, numbered 0 to 4 in order.
 */
namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum BoostCategory
    {
        CityResourcesBonus,
        AllianceOrCitySkin,
        Permanent,
        SkinsForCity,
        Skins
    }
}
