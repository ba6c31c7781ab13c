namespace Braredex.Vikings.Server.API
{
    public enum RatingPeriodType
    {
        Day,
        _1
    }
}
