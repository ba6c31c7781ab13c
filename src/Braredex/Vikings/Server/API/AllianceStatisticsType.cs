/*
 * Kinds of alliance statistics: points, wins and losses, numbered 0 to 2.
 */
namespace Braredex.Vikings.Server.API
{
    public enum AllianceStatisticsType
    {
        RatePoints,
        RateWin,
        RateLoose
    }
}
