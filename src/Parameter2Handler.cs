/// <summary>
/// A handler that takes two arguments.
/// </summary>
public delegate void Parameter2Handler<T1, T2>(T1 value1, T2 value2);
