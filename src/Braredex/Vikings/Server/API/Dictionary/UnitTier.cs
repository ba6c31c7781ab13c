namespace Braredex.Vikings.Server.API.Dictionary
{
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
