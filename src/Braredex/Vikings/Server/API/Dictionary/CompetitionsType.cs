namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// A kind of competition; 9, which the kingdom winners read by number, is left free. 0 is none.
    /// </summary>
    public enum CompetitionsType
    {
        None = 0,
        Undefined = None,
        Alliance = 1,
        KingdomAlliance = 2,
        KingdomsBattle = 3,
        Personal = 4,
        PlayerWar = 5,
        ClansWar = 6,
        KingdomsInWorldWar = 7,
        KingdomWars = 8,
        Solo = 10,
        Clan = 11,
        SupremeBattle = 12,
        AllianceWinners = 13,
        KingdomWinners = 14,
        Users = 15,
        Alliances = 16,
        AllianceRating = 17,
        WorldWarAlliances = 18,
        JCSArena = 19,
        BrawlDrom = 20,
        WorldWar = 21,
        HeroesWrath = 22,
        Events = 23,
        RandomKingdomBattle = 24,
        KingdomDiplomacyAndWar = 25,
        Monster = 26,
        KingOfTheHill = 27,
        CityWar = 28,
        MonsterActiveDungeon = 29,
        KingdomMonstersWinners = 30,
        KingdomJarlsWinners = 31
    }
}
