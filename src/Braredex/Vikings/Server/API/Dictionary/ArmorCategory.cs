namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum ArmorCategory
    {
        Monster,
        Player,
        Standart
    }
}
