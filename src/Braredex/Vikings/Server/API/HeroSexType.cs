/*
 * Declares no named values, so a variable of this type holds only what a cast gives it, or 0 by
 * default.
 */
namespace Braredex.Vikings.Server.API
{
    public enum HeroSexType
    {
    }
}
