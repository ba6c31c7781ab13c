namespace HSServer
{
    /// <summary>
    /// The part of a frame HSMessage reads next, in wire order: header, options, sender, receiver,
    /// size, data. Reading steps to the next value, so the order must stay.
    /// </summary>
    internal enum HSMessageState
    {
        Header,
        Options,
        Sender,
        Receiver,
        Size,
        Data,
        Done
    }
}
