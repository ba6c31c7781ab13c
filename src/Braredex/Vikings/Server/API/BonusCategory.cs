/*
 * Declares the BonusCategory enum type in the server API namespace.
 */
namespace Braredex.Vikings.Server.API
{
    public enum BonusCategory
    {
    }
}
