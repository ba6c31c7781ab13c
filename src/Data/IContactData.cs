namespace Data
{
    /// <summary>
    /// A player in one of the user's lists (contacts, blacklist), searched by name.
    /// </summary>
    public interface IContactData
    {
        string Name { get; }
    }
}
