/*
 * Alliance resource kinds; None is 0, then Food to Silver follow.
 */
namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum AllianceResourceType
    {
        None,
        Food,
        Wood,
        Metal,
        Stone,
        Silver
    }
}
