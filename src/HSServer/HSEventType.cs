namespace HSServer
{
    /// <summary>
    /// What an HSEvent reports: the connect attempt, the connection opened or closed, a received
    /// message, or an error.
    /// </summary>
    public enum HSEventType
    {
        Connecting,
        Connected,
        Disconnected,
        Message,
        Error
    }
}
