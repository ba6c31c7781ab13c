namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// A resource or currency as the server numbers it. Wood 1, Metal 2, Stone 3, Food 4 and Silver 5 follow
    /// the price order of the barracks and the hospital; the other names are other screens' spellings of
    /// the same resource (the forge shows an armour's price in Silver and checks it as Money; the jewelry's
    /// combine, paid in silver, checks it as Jewel).
    /// </summary>
    public enum ResourceType
    {
        None = 0,
        Undefined = None,
        Unknown = None,
        Wood = 1,
        wood = Wood,
        Metal = 2,
        Ore = Metal,
        Iron = Metal,
        stone = Metal,
        Stone = 3,
        Marble = Stone,
        rock = Stone,
        Crystal = Stone,
        Food = 4,
        bread = Food,
        Meat = Food,
        Silver = 5,
        Shard = Silver,
        Gold = Silver,
        silver = Silver,
        Mithril = Silver,
        Money = Silver,
        Coins = Money,
        Jewel = Silver
    }
}
