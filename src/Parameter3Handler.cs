/// <summary>
/// A handler that takes three arguments.
/// </summary>
public delegate void Parameter3Handler<T1, T2, T3>(T1 value1, T2 value2, T3 value3);
