namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Stage of a competition; the names that the competition screens give one stage (waiting,
    /// running, done) are one value.
    /// </summary>
    public enum CompetitionStatus
    {
        Ended = 0,
        Active = 1,
        Closed = Ended,
        WaitingForStart = 3,
        Started = Active,
        Over = Ended,
        Preparing = WaitingForStart,
        StartPhantomLeague = 7,
        Preparation = WaitingForStart,
        InProgress = Active,
        Progress = Active,
        Finished = Ended,
        Invited = WaitingForStart
    }
}
