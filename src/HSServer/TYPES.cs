namespace HSServer
{
    /// <summary>
    /// Plugin id of a frame (its sender and receiver byte). The client's messages are JSON text.
    /// </summary>
    public enum TYPES : byte
    {
        JSON = 1
    }
}
