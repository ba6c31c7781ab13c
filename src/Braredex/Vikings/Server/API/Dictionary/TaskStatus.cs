namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// State of a task: not started, running, or finished with its award to take. The names that
    /// the task screens, the task manager and the sounds give one state are one value.
    /// </summary>
    public enum TaskStatus
    {
        Completed,
        Current,
        Doing = Current,
        Done = Completed,
        Waiting = 4,
        Active = Current,
        Complete = Completed,
        InProgress = Waiting
    }
}
