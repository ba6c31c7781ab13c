namespace Braredex.Vikings.Server.API
{
    public enum UnitGroup
    {
        Infantry,
        Rangers,
        Cavalry,
        Killers,
        Siege,
        Scouts
    }
}
