/// <summary>
/// The server's common error codes ("act.err" "eid") that Game.ErrorHandler knows.
/// </summary>
public enum CommonError
{
    ServerIsStarting = 23
}
