namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum HelpType
    {
        Building,
        Research,
        // The building and research progress blocks look their own help request up as
        // Construct/ConstructBuilding and ResearchUpgrade, the help lists as Building and Research:
        // one value each.
        Construct = Building,
        ConstructBuilding = Building,
        ResearchUpgrade = Research,
        Recovery = 5
    }
}
