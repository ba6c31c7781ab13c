/*
 * Access types for items in the server dictionary; thirteen members, numbered from 0 (Hidden) to
 * 12 (VisibleInDb) by declaration order.
 */
namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum ItemAccessTypes
    {
        Hidden,
        Normal,
        NotForSale,
        Store,
        OnlyIfExists,
        AllianceUpgrade,
        PackOnly,
        NeedToBuy,
        ByComboChances,
        Preview,
        PurchaseOnly,
        FreePayment,
        VisibleInDb
    }
}
