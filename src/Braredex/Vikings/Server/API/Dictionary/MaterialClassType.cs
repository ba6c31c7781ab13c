namespace Braredex.Vikings.Server.API.Dictionary
{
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
