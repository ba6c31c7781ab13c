/// <summary>
/// What happened to an item of data the server sent: added, updated, removed, created, or the
/// whole list refreshed.
/// </summary>
public enum UpdateTypes
{
    Add,
    Update,
    Remove,
    Create,
    Updated,
    Refresh
}
