namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// How a price is paid, sent as its int value. Virtual 1 and Real 2 are DictionaryInfo.Obtains.VIRTUAL
    /// and REAL; the other names are the spellings of the calls that pay the same way.
    /// </summary>
    public enum ObtainType
    {
        Virtual = 1,
        Crafting = Virtual,
        Free = Virtual,
        CombineForResources = Virtual,
        Cost = Virtual,
        Real = 2,
        Money = Real,
        Donate = Real,
        Buying = Real,
        DonateForMoney = Real,
        Tutorial = 3,
        CashPurchase = Tutorial,
        Player = 4
    }
}
