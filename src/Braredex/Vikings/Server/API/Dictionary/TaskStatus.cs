namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum TaskStatus
    {
        Completed,
        Current,
        Doing,
        Done,
        Waiting,
        Active,
        Complete,
        InProgress
    }
}
