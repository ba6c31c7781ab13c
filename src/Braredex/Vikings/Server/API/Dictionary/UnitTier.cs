namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// The tier of a unit, T1 to T4 as 1 to 4; 0 is none.
    /// </summary>
    public enum UnitTier
    {
        None = 0,
        Unknown = None,
        T1 = 1,
        Unit1 = T1,
        T2 = 2,
        Unit2 = T2,
        T3 = 3,
        Unit3 = T3,
        T4 = 4,
        Unit4 = T4
    }
}
