namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum CompetitionStatus
    {
        Ended,
        Active,
        Closed,
        WaitingForStart,
        Started,
        Over,
        Preparing,
        StartPhantomLeague,
        Preparation,
        InProgress,
        Progress,
        Finished,
        Invited
    }
}
