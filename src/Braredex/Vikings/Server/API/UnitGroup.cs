namespace Braredex.Vikings.Server.API
{
    public enum UnitGroup
    {
        Infantry = 1,
        Rangers = 2,
        Cavalry = 3,
        Killers = 4,
        Siege = 5,
        Scouts = 6
    }
}
