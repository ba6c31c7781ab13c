/*
 * Layouts of a bank view: List is 0 and Tile is 1.
 */
namespace Braredex.Vikings.Server.API.Model
{
    public enum BankViewMode
    {
        List,
        Tile
    }
}
