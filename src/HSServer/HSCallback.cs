namespace HSServer
{
    /// <summary>
    /// Receives each event of an HSConnection, on the connection's own process thread.
    /// </summary>
    public delegate void HSCallback(HSEvent e);
}
