namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// The league of a competition, League1 to League6 as 1 to 6; 0 is none.
    /// </summary>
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
