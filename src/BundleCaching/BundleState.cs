namespace BundleCaching
{
    /// <summary>
    /// The state of a Bundle, in the order it moves through them. Bundle.IsLoaded and IsCreated compare
    /// with >=, and the loops that wait for IsCreated or IsLoaded end on Error too, so Error comes last.
    /// </summary>
    public enum BundleState
    {
        Empty,
        Loading,
        Loaded,
        Created,
        Error
    }
}
