/*
 * Research types; NoAllianceResearch is another name for None, both 0.
 */
namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum AllianceResearchType
    {
        None = 0,
        NoAllianceResearch = None
    }
}
