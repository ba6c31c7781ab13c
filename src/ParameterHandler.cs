/// <summary>
/// A handler that takes one argument.
/// </summary>
public delegate void ParameterHandler<T>(T value);
