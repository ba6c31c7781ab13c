using Data;
using Server;

/// <summary>
/// Holds the daily chest's timer and the daily login bonus the server offers. A chest push
/// carries the next chest's timer ("lct") and, when a chest was just opened, its presents ("lcp").
/// </summary>
public class DailyBonusManager : BaseManager
{
    /// <summary>The next chest's timer.</summary>
    public event ParameterHandler<DailyBonusData> DailyBonusUpdated;
    /// <summary>The presents of the chest just opened.</summary>
    public event ParameterHandler<DailyBonusPresentData> DailyBonusAdded;
    /// <summary>Id of the login bonus offered.</summary>
    public event ParameterHandler<int> DailyLoginBonusAdded;
    /// <summary>Id of the login bonus taken.</summary>
    public event ParameterHandler<int> DailyLoginBonusGetted;

    public DailyBonusData DailyBonus { get; private set; }

    public int DailyLoginBonusID { get; private set; }

    public DailyBonusManager()
    {
        CoreBase.Server.Game.DailyBonusRecieved += DailyBonusHandler;
        CoreBase.Server.Game.DailyLoginBonusRecieved += DailyLoginBonusHandler;
    }

    /// <summary>
    /// Takes the login bonus on offer; it is gone once asked for.
    /// </summary>
    public void GetDailyLoginBonus()
    {
        CoreBase.Server.Game.GetDailyLoginBonus(DailyLoginBonusID);
        if (DailyLoginBonusGetted != null)
        {
            DailyLoginBonusGetted(DailyLoginBonusID);
        }
    }

    private void DailyBonusHandler(SocketEventData data)
    {
        if (data.Data.ContainsKey("lct"))
        {
            if (DailyBonus != null)
            {
                RemoveTimer(DailyBonus);
            }
            DailyBonus = new DailyBonusData(data.Data, data.ReceiveTime);
            AddTimer(DailyBonus);
            if (DailyBonusUpdated != null)
            {
                DailyBonusUpdated(DailyBonus);
            }
        }

        if (data.Data.ContainsKey("lcp") && DailyBonusAdded != null)
        {
            DailyBonusAdded(new DailyBonusPresentData(data.Data));
        }
    }

    private void DailyLoginBonusHandler(int id)
    {
        DailyLoginBonusID = id;
        if (DailyLoginBonusAdded != null)
        {
            DailyLoginBonusAdded(id);
        }
    }
}
