/*
 * Tracks one assault on the client and decides whether the current user may start it now. The
 * constructor subscribes to assault-manager and alliance events and then sends an open request for
 * the assault. Each handler filters events by assault id and updates either the held AssaultData
 * or the per-user party table. It then calls Update, which recomputes the flags and unit counts
 * and invokes the change callback. A delete event freezes the state after one last callback.
 * Dispose detaches every handler and drops the callback, so no later notification reaches the
 * owner.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class AssaultStartChecker : IDisposable
{
    #region Nested Types

    /// <summary>
    /// Per-user entry in _partiesDic, keyed by user id. Reached and PartyData can arrive in either
    /// order: a reached event may create an entry with no PartyData, and a later party-add fills it
    /// in while keeping Reached true.
    /// </summary>
    private class InternalAssaultPartyData
    {
        public bool Reached;
        public AssaultPartyData PartyData;
    }

    #endregion


    #region Properties

    public AssaultData AssaultData { get; private set; }
    public bool AssaultDeleted { get; private set; }
    public bool IsAttackStarted { get; private set; }
    public bool CanStart { get; private set; }
    /// <summary>
    /// Sum of UnitCount over entries that are both reached and have PartyData. It is only
    /// recomputed while the assault can still be started.
    /// </summary>
    public int CurrentUnitsInCity { get; private set; }
    public int NeedUtintsToStart { get; private set; }

    private EmptyHandler _onChanged;
    private bool _disposed;
    private readonly Dictionary<int, InternalAssaultPartyData> _partiesDic = new Dictionary<int, InternalAssaultPartyData>();

    #endregion

    #region Constructors

    public AssaultStartChecker(AssaultData assaultData, EmptyHandler onChange)
    {
        if (assaultData == null)
        {
            throw new ArgumentNullException("assaultData");
        }

        if (onChange == null)
        {
            throw new ArgumentNullException("onChange");
        }

        AssaultData = assaultData;

        _onChanged = onChange;

        // Handlers are attached before the open request, so any events that follow the request
        // find them in place.
        CoreBase.Game.AssaultManager.AssaultUpdate += AssaultUpdateHandler;
        CoreBase.Game.AssaultManager.AssaultPartyAdd += AssaultPartyAddHandler;
        CoreBase.Game.AssaultManager.AssaultPartyUpdate += AssaultPartyUpdateHandler;
        CoreBase.Game.AssaultManager.AssaultPartyReached += AssaultPartyReachedHandler;
        CoreBase.Game.AssaultManager.AssaultDelete += AssaultDeleteHandler;

        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
        
        CoreBase.Server.Assault.AssaultOpen(assaultData.Id);
    }

    /// <summary>
    /// Runs Dispose if the owner never did; the _disposed flag makes a second call a no-op.
    /// </summary>
    ~AssaultStartChecker()
    {
        Dispose();
    }
    #endregion

    #region Disposing

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        // Cleared first so that a public Update call after disposal no longer reaches the owner.
        _onChanged = null;

        CoreBase.Game.AssaultManager.AssaultUpdate -= AssaultUpdateHandler;
        CoreBase.Game.AssaultManager.AssaultPartyAdd -= AssaultPartyAddHandler;
        CoreBase.Game.AssaultManager.AssaultPartyUpdate -= AssaultPartyUpdateHandler;
        CoreBase.Game.AssaultManager.AssaultPartyReached -= AssaultPartyReachedHandler;
        CoreBase.Game.AssaultManager.AssaultDelete -= AssaultDeleteHandler;

        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;

        _partiesDic.Clear();

        _disposed = true;
    }

    #endregion


    #region InstanceMethods

    /// <summary>
    /// Sends the start request for the current city only when the last Update allowed it; otherwise
    /// it does nothing.
    /// </summary>
    public void Start()
    {
        if (CanStart)
        {
            CoreBase.Server.Assault.StartAssault(AssaultData.Id, CoreBase.Game.User.CurrentCityId);
        }
    }

    #endregion

    #region Handlers

    private void AssaultUpdateHandler(AssaultData asssultData)
    {
        if (asssultData.Id != AssaultData.Id)
        {
            return;
        }

        // Merges the incoming data into the held AssaultData, so the Status and MaxUnits that
        // Update reads are current.
        AssaultData.Update(asssultData);

        if (_partiesDic != null && asssultData.RemoveUsersId != null)
        {
            // RemoveUsersId holds user ids, and removing them drops their units from the next
            // count. Remove ignores ids that are not in the table.
            for (int i = 0; i < asssultData.RemoveUsersId.Count; i++)
            {
                _partiesDic.Remove(asssultData.RemoveUsersId[i]);
            }
        }

        Update();
    }

    /// <summary>
    /// Parties that belong to other assaults in the batch are skipped, and one Update runs after
    /// the whole batch.
    /// </summary>
    private void AssaultPartyAddHandler(List<AssaultPartyData> partysList)
    {
        foreach (var party in partysList)
        {
            if (party.AssauiltId != AssaultData.Id)
            {
                continue;
            }

            if (_partiesDic.ContainsKey(party.User.Id))
            {
                _partiesDic[party.User.Id].PartyData = party;
            }
            else
            {
                // A new entry counts as reached at once when it belongs to the assault creator or
                // is already returning. Other entries wait for the reached event.
                _partiesDic[party.User.Id] = new InternalAssaultPartyData
                {
                    PartyData = party,
                    Reached = party.User.Id == AssaultData.UserCreator.Id || party.MarchDirection == MarchDirection.AssaultReturn
                };
            }
        }

        Update();
    }

    private void AssaultPartyUpdateHandler(AssaultPartyData partyData)
    {
        if (_partiesDic == null || partyData.AssauiltId != AssaultData.Id)
        {
            return;
        }

        // Matches by party id, not by user id, and updates the first match in place. If nothing
        // matches, no entry changes, but Update still runs.
        foreach (var item in _partiesDic.Values)
        {
            if (item.PartyData == null || item.PartyData.Id != partyData.Id)
            {
                continue;
            }

            item.PartyData.Update(partyData);
            break;
        }

        Update();
    }

    private void AssaultPartyReachedHandler(string assaultId, int userId)
    {
        if (assaultId != AssaultData.Id)
        {
            return;
        }

        // A reached event for a user not yet in the table creates an entry without PartyData. That
        // entry adds no units until a party-add supplies the data.
        if (_partiesDic.ContainsKey(userId))
        {
            _partiesDic[userId].Reached = true;
        }
        else
        {
            _partiesDic[userId] = new InternalAssaultPartyData { Reached = true };
        }

        Update();
    }

    private void AssaultDeleteHandler(string id)
    {
        if (AssaultData.Id != id)
        {
            return;
        }

        Delete();
    }

    /// <summary>
    /// Only removal triggers a recount. If the user then has no alliance, Update clears CanStart
    /// and NeedUtintsToStart.
    /// </summary>
    private void AllianceChangedHandler(UpdateTypes type)
    {
        if (type == UpdateTypes.Remove)
        {
            Update();
        }
    }

    #endregion

    #region private Methods

    /// <summary>
    /// Returns at once after deletion, so all flags keep their last values and no callback fires.
    /// </summary>
    public void Update()
    {
        if (AssaultDeleted)
        {
            return;
        }

        IsAttackStarted = AssaultData.Status == AssaultStatus.AssaultStarted;

        // Starting is impossible once the attack has begun or when the user has no alliance.
        // CurrentUnitsInCity keeps its previous value in this branch.
        if (IsAttackStarted || CoreBase.Game.User.Alliance == null || _partiesDic == null)
        {
            NeedUtintsToStart = 0;
            CanStart = false;
        }
        else
        {
            CurrentUnitsInCity = 0;

            foreach (var item in _partiesDic.Values)
            {
                if (item.Reached && item.PartyData != null)
                {
                    CurrentUnitsInCity += item.PartyData.UnitCount;
                }
            }

            // Threshold equals MaxUnits times the configured fraction. Example: MaxUnits 1000 and
            // fraction 0.6 give 600. With 450 reached units NeedUtintsToStart is 150 and CanStart
            // is false; with 600 it is 0 and CanStart is true.
            var min = AssaultData.MaxUnits*AsaultStartInstantlyMinPercent;
            // The cast truncates toward zero, so a shortfall below one unit (600.5 - 600 = 0.5)
            // becomes 0 and allows the start.
            NeedUtintsToStart = (int)(min - CurrentUnitsInCity);

            CanStart = NeedUtintsToStart <= 0;
        }

        if (_onChanged != null)
        {
            _onChanged.Invoke();
        }
    }

    /// <summary>
    /// Repeated delete events are ignored, so the owner is notified of deletion once.
    /// </summary>
    private void Delete()
    {
        if (AssaultDeleted)
        {
            return;
        }

        AssaultDeleted = true;

        if (_onChanged != null)
        {
            _onChanged.Invoke();
        }
    }

    
    #endregion

    #region Static Properties

    /// <summary>
    /// Read from the common-constants dictionary on every access, so Update always uses the
    /// currently configured fraction.
    /// </summary>
    private static float AsaultStartInstantlyMinPercent
    {
        get { return DataHelper.Dictionary.Commons[CommonConstants.AssaultStartInstantlyMinPercent].Value; }
    }
    #endregion
}
