/*
 * Declares the HeroSkinBonusType enum type in the server dictionary namespace.
 */
namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum HeroSkinBonusType
    {
    }
}
