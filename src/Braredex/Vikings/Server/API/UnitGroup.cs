namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Index of Units_Dialog.UnitTypes (7 texts, 0 to 6).
    /// </summary>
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
