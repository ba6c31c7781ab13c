/// <summary>
/// The kind of a socket event, held by Server.SocketEventData.Type; the code sets and reads no value
/// of it.
/// </summary>
public enum SocketEventType
{
}
