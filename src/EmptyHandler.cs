/// <summary>
/// A handler that takes no arguments: the events of the game, its managers, panels and sockets.
/// </summary>
public delegate void EmptyHandler();
