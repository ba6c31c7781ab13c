namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Index of the rating period texts (4 entries); the daily period, which the power rating is
    /// held to and which the players' tab starts on as _1, is value 1.
    /// </summary>
    public enum RatingPeriodType
    {
        Day = 1,
        _1 = Day
    }
}
