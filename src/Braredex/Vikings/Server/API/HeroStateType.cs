/*
 * Hero states, numbered in the order they are declared: None is 0, OnMarch 1, March 2 and Home 3.
 */
namespace Braredex.Vikings.Server.API
{
    public enum HeroStateType
    {
        None,
        OnMarch,
        March,
        Home
    }
}
