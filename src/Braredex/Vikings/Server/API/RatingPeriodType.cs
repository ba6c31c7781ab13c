namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Index of the rating period texts (4 entries); _1 is value 1.
    /// </summary>
    public enum RatingPeriodType
    {
        Day,
        _1
    }
}
