namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum CompetitionLeagueType
    {
        None = 0,
        League1 = 1,
        First = League1,
        League2 = 2,
        League3 = 3,
        League4 = 4,
        League5 = 5,
        League6 = 6,
        Overall = 7
    }
}
