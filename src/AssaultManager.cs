/*
 * Mirrors server assault events into the client's city data and passes them on as public events.
 * The constructor hooks private handlers to CoreBase.Server.Assault. Assaults are stored by id in
 * the current city's Assault dictionary with a timer, parties only get timers, and the other
 * handlers forward their arguments unchanged. RequestAssaultList asks the server for the list, and
 * the answer arrives through AssaultAddHandler.
 */
using System.Collections.Generic;
using Data;

public class AssaultManager : BaseManager
{
    public event ParameterHandler<List<AssaultData>> AssaultAdd;
    public event ParameterHandler<List<AssaultPartyData>> AssaultPartyAdd;
    public event ParameterHandler<AssaultPartyData> AssaultPartyUpdate;
    public event ParameterHandler<AssaultData> AssaultUpdate;
    public event ParameterHandler<string> AssaultDelete;
    public event EmptyHandler AssaultCountUpdate;
    public event EmptyHandler AssaultJoinResponse;

    public event Parameter2Handler<string, int> AssaultPartyReached;

    public AssaultManager()
        : base()
    {
        CoreBase.Server.Assault.AssaultAdd += AssaultAddHandler;
        CoreBase.Server.Assault.AssaultUpdate += AssaultUpdateHandler;
        CoreBase.Server.Assault.AssaultDelete += AssaultDeleteHandler;

        CoreBase.Server.Assault.AssaultPartyAdd += AssaultPartyAddHandler;
        CoreBase.Server.Assault.AssaultPartyUpdate += AssaultPartyUpdateHandler;
        CoreBase.Server.Assault.AssaultPartyReached += AssaultPartyReachedHandler;

        CoreBase.Server.Assault.AssaultCount += AssaultCountHandler;
        CoreBase.Server.Assault.AssaultJoinResponse += AssaultJoinResponseHandler;
    }

    private void AssaultJoinResponseHandler()
    {
        if (AssaultJoinResponse != null)
        {
            AssaultJoinResponse();
        }
    }

    public void RequestAssaultList()
    {
        CoreBase.Server.Assault.RequestAssaultList();
    }

    /// <summary>
    /// Each assault gets a timer and is stored by id in the city found from CurrentCityId,
    /// overwriting any entry with the same id. Only then does AssaultAdd hand the whole batch to
    /// listeners.
    /// </summary>
    private void AssaultAddHandler(List<AssaultData> list)
    {

        CityData city = GetCity(Game.User.CurrentCityId);
        for (int i = 0; i < list.Count; i++)
        {
            AssaultData e = list[i];
            AddTimer(e);
            city.Assault[e.Id] = e;
        }

        if (AssaultAdd != null)
        {
            AssaultAdd(list);
        }

    }

    /// <summary>
    /// An unknown id is not added to the city, but AssaultUpdate still fires with the incoming
    /// data.
    /// </summary>
    private void AssaultUpdateHandler(AssaultData data)
    {
        CityData city = Game.User.CurrentCity;
        if (city.Assault.ContainsKey(data.Id))
        {
            city.Assault[data.Id].Update(data);
        }

        if (AssaultUpdate != null)
        {
            AssaultUpdate(data);
        }

    }

    /// <summary>
    /// Listeners are told before the entry is removed, so they can still look it up in
    /// CurrentCity.Assault while handling the event.
    /// </summary>
    private void AssaultDeleteHandler(string assaultId)
    {

        if (AssaultDelete != null)
        {
            AssaultDelete(assaultId);
        }

        Game.User.CurrentCity.Assault.Remove(assaultId);
    }

    /// <summary>
    /// Parties are not stored here; each one only gets a timer before the list is forwarded.
    /// </summary>
    private void AssaultPartyAddHandler(List<AssaultPartyData> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            AddTimer(list[i]);
        }

        if (AssaultPartyAdd != null)
        {
            AssaultPartyAdd(list);
        }
    }

    private void AssaultPartyUpdateHandler(AssaultPartyData v)
    {
        if (AssaultPartyUpdate != null)
        {
            AssaultPartyUpdate(v);
        }
    }

    private void AssaultPartyReachedHandler(string assaultId, int userId)
    {
        if (AssaultPartyReached != null)
        {
            AssaultPartyReached(assaultId, userId);
        }
    }

    private void AssaultCountHandler()
    {
        if (AssaultCountUpdate != null)
        {
            AssaultCountUpdate();
        }
    }
}
