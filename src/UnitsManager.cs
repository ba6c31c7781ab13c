/*
 * Mirrors server unit, hideout, recovery and resurrection events into client collections and
 * re-raises each one as its own event with a city id and the affected keys. Unit stock, training
 * queue and hidden units are kept per city, while recovery and resurrection counts and queues are
 * kept on User. A queue Add passes the entry to AddTimer, and a queue Remove passes the stored
 * entry to RemoveTimer. After training-queue and recovery or resurrection changes, and when the
 * city view loads, hospital and barracks views toggle a pin effect, waiting until each view has
 * loaded. CheckRecoveryUnits gates an action on an empty recovery queue and offers a speed-up
 * otherwise.
 */
using System;
using System.Collections.Generic;
using Data;
using Unit = Braredex.Vikings.Server.API.Dictionary.UnitId;
using Building = Braredex.Vikings.Server.API.Dictionary.BuildingId;
using System.Linq;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class UnitsManager : BaseManager
{
    #region << Events >>

    /// <summary>
    /// Carries the update type, the city id and the unit ids in payload order.
    /// </summary>
    public event Parameter3Handler<UpdateTypes, int, List<Unit>> Changed;
    public event Parameter3Handler<UpdateTypes, int, List<string>> QueueChanged;
    public event EmptyHandler HideoutChanged;

    public event Parameter3Handler<UpdateTypes, int, List<Unit>> RecoveryChanged;
    public event Parameter3Handler<UpdateTypes, int, List<string>> RecoveryQueueChanged;
    public event Parameter3Handler<UpdateTypes, int, List<Unit>> ResurrectionChanged;
    public event Parameter3Handler<UpdateTypes, int, List<string>> ResurrectionQueueChanged;

    #endregion

    #region << Methods >>

    /// <summary>
    /// Returns true only when the recovery queue is empty. Otherwise it opens the dialog and
    /// returns false at once, before the player answers. The Yes callback rechecks the queue,
    /// because it may have emptied meanwhile, then opens the hospital speed-up for the first entry
    /// the enumeration yields.
    /// </summary>
    public bool CheckRecoveryUnits()
    {
        if (User.RecoveryQueue.Count == 0)
        {
            return true;
        }
        PanelManager.OpenAlertDialog(Language.Lazaret_Dialog.Tab_Recovery, Language.Message.ImpossibleToDemolishInfirmaryDuringRecoveringWarriorsSpeedUpRecoveringProcess, () =>
        {
            PanelManager.Back();
            if (User.RecoveryQueue.Count == 0)
            {
                return;
            }
            KeyValuePair<string, RecoveryData> recovery = User.RecoveryQueue.First();
            PanelManager.ShowHospitalSpeedup(recovery.Value.CityId, recovery.Key, null);
        }, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
        return false;
    }

    /// <summary>
    /// The 0 argument is passed as is. A loaded view is updated now; an unloaded one subscribes
    /// BuildingLoadedHandler, which unsubscribes itself when it fires. A null view ends the whole
    /// loop, so later hospitals are not visited.
    /// </summary>
    public void UpdateHospitalsPinn()
    {
        List<BuildingData> _buildings = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Hospital, 0);
        if (_buildings == null || _buildings.Count < 1)
        {
            return;
        }

        foreach (BuildingData building in _buildings)
        {
            BuildingView buildingView = CityView_v2.Instance.GetBuildingViewByKey(building.Key);
            if (buildingView == null)
            {
                return;
            }
            if (buildingView.IsLoaded)
            {
                BuildingLoadedHandler(buildingView);
            }
            else
            {
                buildingView.BuildingLoaded += BuildingLoadedHandler;
            }
        }
    }

    /// <summary>
    /// Same flow as UpdateHospitalsPinn, applied to barracks.
    /// </summary>
    public void UpdateTrainPinn()
    {
        List<BuildingData> _buildings = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Barracks, 0);
        if (_buildings == null || _buildings.Count < 1)
        {
            return;
        }
        foreach (BuildingData building in _buildings)
        {
            BuildingView buildingView = CityView_v2.Instance.GetBuildingViewByKey(building.Key);
            if (buildingView == null)
            {
                return;
            }
            if (buildingView.IsLoaded)
            {
                BuildingLoadedHandler(buildingView);
            }
            else
            {
                buildingView.BuildingLoaded += BuildingLoadedHandler;
            }
        }
    }

    #endregion

    #region << Delegates & Handlers >>

    /// <summary>
    /// GetCity must return a city for data.CityId, since city is dereferenced without a check.
    /// </summary>
    void ChangedHandler(UpdateTypes type, UnitEventData data)
    {
        CityData city = CoreBase.Game.User.GetCity(data.CityId);
        List<Unit> ids = new List<Unit>();

        foreach (UnitData unit in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                // Add and Update behave alike: a missing id is inserted, and an existing one is
                // updated in place so that references to it stay current.
                case UpdateTypes.Update:
                    if (!city.Units.ContainsKey(unit.Id))
                    {
                        city.Units[unit.Id] = unit;
                    }
                    else
                    {
                        city.Units[unit.Id].Update(unit);
                    }
                    break;

                case UpdateTypes.Remove:
                    city.Units.Remove(unit.Id);
                    break;
            }

            ids.Add(unit.Id);
        }

        if (Changed != null)
        {
            Changed(type, city.Id, ids);
        }
    }

    /// <summary>
    /// Entries are keyed by QueueKey, not unit id. On Add, AddTimer runs before storing. Update
    /// ignores unknown keys. Remove passes the stored entry, not the payload, to RemoveTimer, so
    /// the object that was registered is the one released.
    /// </summary>
    void QueueChangedHandler(UpdateTypes type, UnitEventData data)
    {
        CityData city = CoreBase.Game.User.GetCity(data.CityId);

        List<string> keys = new List<string>();

        foreach (UnitData unit in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    AddTimer(unit);
                    city.UnitsQueue[unit.QueueKey] = unit;
                    break;

                case UpdateTypes.Update:
                    if (city.UnitsQueue.ContainsKey(unit.QueueKey))
                    {
                        city.UnitsQueue[unit.QueueKey].Update(unit);
                    }
                    break;

                case UpdateTypes.Remove:
                    if (city.UnitsQueue.ContainsKey(unit.QueueKey))
                    {
                        RemoveTimer(city.UnitsQueue[unit.QueueKey]);
                        city.UnitsQueue.Remove(unit.QueueKey);
                    }
                    break;
            }

            keys.Add(unit.QueueKey);
        }

        if (QueueChanged != null)
        {
            QueueChanged(type, city.Id, keys);
        }

        // Runs after the event because the barracks pin depends on whether the current city's
        // queue is empty.
        UpdateTrainPinn();
    }

    /// <summary>
    /// Raises HideoutChanged with no keys, so listeners must re-read city.HidedUnits.
    /// </summary>
    void HideoutChangedHandler(UpdateTypes type, UnitEventData data)
    {
        CityData city = CoreBase.Game.User.GetCity(data.CityId);

        foreach (UnitData unit in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                case UpdateTypes.Update:
                    if (!city.HidedUnits.ContainsKey(unit.Id))
                    {
                        city.HidedUnits[unit.Id] = unit;
                    }
                    else
                    {
                        city.HidedUnits[unit.Id].Update(unit);
                    }
                    break;

                case UpdateTypes.Remove:
                    city.HidedUnits.Remove(unit.Id);
                    break;
            }
        }

        if (HideoutChanged != null)
        {
            HideoutChanged();
        }
    }

    void RecoveryChangedHandler(UpdateTypes type, RecoveryEventData data)
    {
        List<Unit> ids = new List<Unit>();

        // Remove subtracts RemoveCount from the stored count and drops the entry at zero or below.
        // For example, 10 minus 4 leaves 6, and a later minus 6 removes the id. Ids that are not
        // stored are skipped and left out of the event.
        if (type == UpdateTypes.Remove)
        {
            foreach (RecoveryData unit in data.RemovedList)
            {
                if (User.RecoveryUnits.ContainsKey(unit.Id))
                {
                    User.RecoveryUnits[unit.Id] -= unit.RemoveCount;
                    if (User.RecoveryUnits[unit.Id] <= 0)
                    {
                        User.RecoveryUnits.Remove(unit.Id);
                    }
                    ids.Add(unit.Id);
                }
            }
        }
        else
        {
            foreach (RecoveryData unit in data.UnitsList)
            {
                switch (type)
                {
                    case UpdateTypes.Add:
                    case UpdateTypes.Update:
                        // Add and Update overwrite with the absolute Count rather than adding to
                        // it.
                        User.RecoveryUnits[unit.Id] = unit.Count;
                        break;
                }

                ids.Add(unit.Id);
            }
        }

        if (RecoveryChanged != null)
        {
            RecoveryChanged(type, data.CityId, ids);
        }

        // Refreshed because the hospital pin shows whenever RecoveryUnits is non-empty.
        UpdateHospitalsPinn();
    }

    /// <summary>
    /// Counts are absolute on Add and Update. Remove deletes the entry outright, whatever its
    /// count, and every payload id is reported.
    /// </summary>
    void ResurrectionChangedHandler(UpdateTypes type, RecoveryEventData data)
    {
        Debug.Log(" -- UnitsManager.ResurrectionChangedHandler: type=" + type);
        List<Unit> ids = new List<Unit>();

        foreach (RecoveryData unit in data.UnitsList)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                case UpdateTypes.Update:
                    Debug.Log("    UnitsManager.ResurrectionChangedHandler: User.ResurrectionUnits[" + unit.Id + "]=" + unit.Count);
                    User.ResurrectionUnits[unit.Id] = unit.Count;
                    break;

                case UpdateTypes.Remove:
                    if (User.ResurrectionUnits.ContainsKey(unit.Id))
                    {
                        User.ResurrectionUnits.Remove(unit.Id);
                    }
                    break;
            }

            ids.Add(unit.Id);
        }

        if (ResurrectionChanged != null)
        {
            ResurrectionChanged(type, data.CityId, ids);
        }

        UpdateHospitalsPinn();
    }
    /// <summary>
    /// Same queue pattern as RecoveryQueueChangedHandler, applied to User.ResurrectionQueue and
    /// read from QueueList; it does not refresh the pins.
    /// </summary>
    void ResurrectionQueueChangedHandler(UpdateTypes type, RecoveryEventData data)
    {
        List<string> keys = new List<string>();
        foreach (RecoveryData unit in data.QueueList)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    AddTimer(unit);
                    User.ResurrectionQueue[unit.QueueKey] = unit;
                    break;

                case UpdateTypes.Update:
                    if (User.ResurrectionQueue.ContainsKey(unit.QueueKey))
                    {
                        User.ResurrectionQueue[unit.QueueKey].Update(unit);
                    }
                    break;

                case UpdateTypes.Remove:
                    if (User.ResurrectionQueue.ContainsKey(unit.QueueKey))
                    {
                        RemoveTimer(User.ResurrectionQueue[unit.QueueKey]);
                        User.ResurrectionQueue.Remove(unit.QueueKey);
                    }
                    break;
            }

            keys.Add(unit.QueueKey);
        }

        if (ResurrectionQueueChanged != null)
        {
            ResurrectionQueueChanged(type, data.CityId, keys);
        }
    }

    void RecoveryQueueChangedHandler(UpdateTypes type, RecoveryEventData data)
    {
        List<string> keys = new List<string>();
        foreach (RecoveryData unit in data.QueueList)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    AddTimer(unit);
                    User.RecoveryQueue[unit.QueueKey] = unit;
                    break;

                case UpdateTypes.Update:
                    if (User.RecoveryQueue.ContainsKey(unit.QueueKey))
                    {
                        User.RecoveryQueue[unit.QueueKey].Update(unit);
                    }
                    break;

                case UpdateTypes.Remove:
                    if (User.RecoveryQueue.ContainsKey(unit.QueueKey))
                    {
                        RemoveTimer(User.RecoveryQueue[unit.QueueKey]);
                        User.RecoveryQueue.Remove(unit.QueueKey);
                    }
                    break;
            }

            keys.Add(unit.QueueKey);
        }

        if (RecoveryQueueChanged != null)
        {
            RecoveryQueueChanged(type, data.CityId, keys);
        }
    }

    /// <summary>
    /// Re-evaluates both building types once the city view reports it has loaded.
    /// </summary>
    private void CityLoadedHandler()
    {
        UpdateHospitalsPinn();
        UpdateTrainPinn();
    }

    private void BuildingLoadedHandler(BuildingView view)
    {
        // Unsubscribes first so that a deferred call runs only once per subscription.
        view.BuildingLoaded -= BuildingLoadedHandler;
        UpdatePinnEffect(view);
    }

    /// <summary>
    /// The hospital pin shows when any units are recovering. The barracks pin shows when
    /// CoreBase.Game.User.CurrentCity's training queue is empty, whichever city the building
    /// belongs to. For example, a barracks with UnitsQueue.Count 0 gets true.
    /// </summary>
    private void UpdatePinnEffect(BuildingView buildingView)
    {
        if (buildingView == null)
        {
            return;
        }
        bool showPinnEffect = false;
        if (( CoreBase.Game.User.RecoveryUnits.Count > 0 && buildingView.Building.Building.Type == DictionaryInfo.BuildingType.Hospital )
            || (CoreBase.Game.User.CurrentCity.UnitsQueue.Count == 0 && buildingView.Building.Building.Type == DictionaryInfo.BuildingType.Barracks))
        {
            showPinnEffect = true;
        }

        buildingView.EnablePinnEffect(showPinnEffect);
    }

    #endregion

    #region << constructors >>
    /// <summary>
    /// CityView_v2.Instance and the server modules must exist at construction, since every
    /// subscription is made here.
    /// </summary>
    public UnitsManager()
    {
        CoreBase.Server.Unit.Changed += ChangedHandler;
        CoreBase.Server.Unit.QueueChanged += QueueChangedHandler;
        CoreBase.Server.Unit.HideoutChanged += HideoutChangedHandler;
        CoreBase.Server.Recovery.RecoveryChanged += RecoveryChangedHandler;
        CoreBase.Server.Recovery.RecoveryQueueChanged += RecoveryQueueChangedHandler;
        CityView_v2.Instance.CityLoaded += CityLoadedHandler;
        CoreBase.Server.Resurrection.ResurrectionChanged += ResurrectionChangedHandler;
        CoreBase.Server.Resurrection.ResurrectionQueueChanged += ResurrectionQueueChangedHandler;
    }
    #endregion
}
