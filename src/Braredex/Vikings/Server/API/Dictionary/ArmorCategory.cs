namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// An armour's kind: the monsters' or the players' own. The forge's sub-tabs call the players'
    /// armour Player, the jewelry's Standart: one value.
    /// </summary>
    public enum ArmorCategory
    {
        Monster,
        Player,
        Standart = Player
    }
}
