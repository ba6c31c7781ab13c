/*
 * Whether an alliance is Opened (0) or Closed (1).
 */
namespace Braredex.Vikings.Server.API
{
    public enum AllianceStatusType
    {
        Opened,
        Closed
    }
}
