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
        // The screens of several versions name one kind three or four ways (the same texts, the
        // players' or the clans' rows): a players', a clans' and the kingdoms' competition.
        PlayerWar = Personal,
        ClansWar = Alliance,
        KingdomsInWorldWar = 7,
        KingdomWars = KingdomsBattle,
        Solo = Personal,
        Clan = Alliance,
        SupremeBattle = 12,
        AllianceWinners = 13,
        KingdomWinners = 14,
        Users = Personal,
        Alliances = Alliance,
        // The kingdoms battle's clans are rated as the alliance rating (its rating request's "ar").
        AllianceRating = KingdomsBattle,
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
