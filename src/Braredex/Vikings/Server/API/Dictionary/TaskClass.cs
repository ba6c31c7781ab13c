namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// The kind of a task: daily, alliance or VIP. The names that the task tabs, the task manager
    /// and the refresh items (TaskC1..TaskC3) give one kind are one value.
    /// </summary>
    public enum TaskClass
    {
        Simple = 0,
        Alliance = 1,
        Vip = 2,
        VIP = Vip,
        C1 = Simple,
        C2 = Alliance,
        C3 = Vip,
        Regular = Simple
    }
}
