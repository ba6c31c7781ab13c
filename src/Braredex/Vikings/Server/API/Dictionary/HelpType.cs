namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum HelpType
    {
        Building,
        Research,
        Construct,
        ConstructBuilding,
        ResearchUpgrade,
        Recovery
    }
}
