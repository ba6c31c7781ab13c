namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Quality class of a material or jewel, ascending from Simple 1 to Legendary 6 (the material dialogs
    /// number their lines 1 to 6 and take the next class as the value plus one); 0 is no class.
    /// </summary>
    public enum MaterialClassType
    {
        None = 0,
        Undefined = None,
        Null = None,
        Unmeaning = None,
        Simple = 1,
        Usual = 2,
        Unusual = 3,
        Magic = 4,
        Epic = 5,
        Legendary = 6
    }
}
