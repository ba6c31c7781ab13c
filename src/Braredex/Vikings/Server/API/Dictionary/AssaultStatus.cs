/*
 * States of an assault; AssaultDetailsListTopItem treats Active and AssaultStarted as started.
 */
namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum AssaultStatus
    {
        Active,
        Waiting,
        Completed,
        AssaultStarted,
        Rejected,
        Stopped,
        Executed
    }
}
