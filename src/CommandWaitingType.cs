/// <summary>
/// The state of a request that waits for its answer, raised by Server.BasePlugin.Waiting: Start when
/// it is sent, Finish when its answer came, Error when the server refused it. The handlers read the
/// same three events under other names: those that skip the start notice (of a request that waited
/// in the queue) name it Started, Send, OpenScreen, None, NONE, NoWaiting or Unknown, and those that
/// act on the answer name it End.
/// </summary>
public enum CommandWaitingType
{
    Start,
    Finish,
    Error,
    Started = Start,
    Send = Start,
    OpenScreen = Start,
    None = Start,
    NONE = Start,
    NoWaiting = Start,
    Unknown = Start,
    End = Finish
}
