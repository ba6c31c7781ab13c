namespace Braredex.Vikings.Server.API.Dictionary
{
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
