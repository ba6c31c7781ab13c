/*
 * Kinds of price, numbered 0 (Item) to 6 (ItemPrice) in declaration order.
 */
namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum PriceType
    {
        Item,
        Money,
        Resource,
        Material,
        Progress,
        AllianceResource,
        ItemPrice
    }
}
