/// <summary>
/// A handler of a change of server data: what happened to it, and the data.
/// </summary>
public delegate void UpdateHandler<T>(UpdateTypes type, T data);
