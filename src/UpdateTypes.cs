/// <summary>
/// What happened to an item of data the server sent: added, updated, removed, or the whole list
/// refreshed. The plugins and managers raise Add and Update; some screens read the same events as
/// Create and Updated.
/// </summary>
public enum UpdateTypes
{
    Add,
    Update,
    Remove,
    Refresh,
    Create = Add,
    Updated = Update
}
