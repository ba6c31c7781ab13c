namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum TaskClass
    {
        Simple = 0,
        Alliance = 1,
        Vip = 2,
        VIP = Vip,
        C1 = 3,
        C2 = 4,
        C3 = 5,
        Regular = 6
    }
}
