using System;
using System.Collections.Generic;
using Data;
using SimpleJson;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Keeps User.Competitions (by timer id, timed until each ends), the opened and rating
/// competitions, and answers what the screens ask about them: the bonuses of the running
/// competitions, the kingdom battle the player's kingdom is in, and the monsters of the monster
/// competitions (the "mns" list of a competition, one CompetitionMonsterData each, keyed by "mid").
/// </summary>
public class CompetitionsManager : BaseManager
{
    public const string MONSTERS_KEY = "mns";

    public event EmptyHandler Changed;
    /// <summary>Timer ids of the competitions added.</summary>
    public event ParameterHandler<List<int>> Added;
    /// <summary>Timer id of the competition deleted.</summary>
    public event ParameterHandler<int> Deleted;
    public event ParameterHandler<CompetitionData> Opened;
    public event ParameterHandler<CompetitionData> UpdatePoints;
    public event ParameterHandler<CompetitionData> UpdateStatus;
    public event ParameterHandler<CompetitionData> UpdatePresents;

    private readonly Dictionary<int, Dictionary<int, CompetitionMonsterData>> _monsters =
        new Dictionary<int, Dictionary<int, CompetitionMonsterData>>();

    public CompetitionsManager()
    {
        CoreBase.Server.Competitions.EventAdd += EventAddHandler;
        CoreBase.Server.Competitions.EventOpen += EventOpenHandler;
        CoreBase.Server.Competitions.EventRating += EventRatingHandler;
        CoreBase.Server.Competitions.EventDelete += EventDeleteHandler;
        CoreBase.Server.Competitions.EventUpdatePoints += EventUpdatePointsHandler;
        CoreBase.Server.Competitions.EventUpdateStatus += EventUpdateStatusHandler;
        CoreBase.Server.Competitions.EventUpdatePresents += EventUpdatePresentsHandler;
    }

    #region Kingdom battle

    /// <summary>
    /// The kingdoms' competition the player knows of, a running one before one that is over; null
    /// when there is none.
    /// </summary>
    public CompetitionData KingdomBattleCompetition
    {
        get
        {
            CompetitionData found = null;
            if (User == null)
            {
                return found;
            }
            foreach (KeyValuePair<int, CompetitionData> competition in User.Competitions)
            {
                if (!competition.Value.IsKingdom)
                {
                    continue;
                }
                if (IsRunning(competition.Value))
                {
                    return competition.Value;
                }
                if (found == null)
                {
                    found = competition.Value;
                }
            }
            return found;
        }
    }

    /// <summary>
    /// Timer id of the kingdoms' competition, 0 when there is none.
    /// </summary>
    public int KingdomBattleCompetitionId
    {
        get
        {
            CompetitionData competition = KingdomBattleCompetition;
            return competition != null ? competition.TimerId : 0;
        }
    }

    /// <summary>
    /// The kingdoms' competition has started.
    /// </summary>
    public bool KingdomCompetitionIsActive
    {
        get
        {
            CompetitionData competition = KingdomBattleCompetition;
            return competition != null && competition.CompetitionStatus == CompetitionStatus.Started;
        }
    }

    /// <summary>
    /// The kingdoms are invited: the competition is about to start.
    /// </summary>
    public bool KingdomCompetitionIsPreview
    {
        get
        {
            CompetitionData competition = KingdomBattleCompetition;
            return competition != null && competition.CompetitionStatus == CompetitionStatus.Invited;
        }
    }

    /// <summary>
    /// The player's kingdom (the phantom's kingdom while the city has one) is one of the pair.
    /// </summary>
    public bool KingdomCompetitionIsMember
    {
        get { return EnemyKingdomId != 0; }
    }

    /// <summary>
    /// The other kingdom of the player's pair, 0 when the player's kingdom takes no part.
    /// </summary>
    public int EnemyKingdomId
    {
        get
        {
            CompetitionData competition = KingdomBattleCompetition;
            CompetitionKingdomsPair pair = competition != null ? competition.InfoPair : null;
            if (pair == null)
            {
                return 0;
            }
            int kingdomId = User.GetUserBaseKingdomId();
            if (pair.KingdomId1 == kingdomId)
            {
                return pair.KingdomId2;
            }
            if (pair.KingdomId2 == kingdomId)
            {
                return pair.KingdomId1;
            }
            return 0;
        }
    }

    #endregion

    #region Queries

    /// <summary>
    /// Seconds left of the running competition that ends first, 0 when none runs.
    /// </summary>
    public float GetNotCompletedCompetitions
    {
        get
        {
            float time = 0;
            if (User == null)
            {
                return time;
            }
            foreach (KeyValuePair<int, CompetitionData> competition in User.Competitions)
            {
                if (!IsRunning(competition.Value))
                {
                    continue;
                }
                float remaining = competition.Value.RemainingTime;
                if (remaining > 0 && (time == 0 || remaining < time))
                {
                    time = remaining;
                }
            }
            return time;
        }
    }

    /// <summary>
    /// The sum of the bonuses of this type that the competitions under way give (not those still
    /// waiting to start).
    /// </summary>
    public int GetCurrentAndEqualBonusesValue(BonusType type)
    {
        int value = 0;
        if (User == null)
        {
            return value;
        }
        foreach (KeyValuePair<int, CompetitionData> competition in User.Competitions)
        {
            if (!IsRunning(competition.Value) || IsWaiting(competition.Value) || competition.Value.Bonuses == null)
            {
                continue;
            }
            foreach (CompetitionBonusData bonus in competition.Value.Bonuses.List)
            {
                if (bonus.Id == type)
                {
                    value += bonus.Value;
                }
            }
        }
        return value;
    }

    /// <summary>
    /// The monster of the monster competition with this timer id, or null.
    /// </summary>
    public CompetitionMonsterData GetMonsterInformation(int monsterId, int competitionTimerId)
    {
        Dictionary<int, CompetitionMonsterData> monsters;
        if (!_monsters.TryGetValue(competitionTimerId, out monsters))
        {
            CompetitionData competition;
            if (User == null || !User.Competitions.TryGetValue(competitionTimerId, out competition))
            {
                return null;
            }
            monsters = ReadMonsters(competition);
            _monsters[competitionTimerId] = monsters;
        }
        CompetitionMonsterData monster;
        return monsters.TryGetValue(monsterId, out monster) ? monster : null;
    }

    private static Dictionary<int, CompetitionMonsterData> ReadMonsters(CompetitionData competition)
    {
        Dictionary<int, CompetitionMonsterData> monsters = new Dictionary<int, CompetitionMonsterData>();
        JSONNode data = JSON.Parse(competition.GetData());
        JSONArray list = data != null && data.ContainsKey(MONSTERS_KEY) ? data[MONSTERS_KEY].AsArray : null;
        if (list == null)
        {
            return monsters;
        }
        foreach (JSONNode node in list)
        {
            CompetitionMonsterData monster = new CompetitionMonsterData(node);
            monsters[monster.Id] = monster;
        }
        return monsters;
    }

    /// <summary>
    /// A competition runs until its time is over or the server ends it.
    /// </summary>
    private static bool IsRunning(CompetitionData competition)
    {
        switch (competition.CompetitionStatus)
        {
            case CompetitionStatus.Ended:
                return false;
        }
        return competition.Time == 0 || competition.RemainingTime > 0;
    }

    private static bool IsWaiting(CompetitionData competition)
    {
        switch (competition.CompetitionStatus)
        {
            case CompetitionStatus.WaitingForStart:
                return true;
        }
        return false;
    }

    #endregion

    #region Handlers

    private void EventAddHandler(CompetitionEventData data)
    {
        List<int> ids = new List<int>();
        foreach (CompetitionData competition in data.Events)
        {
            CompetitionData old;
            if (User.Competitions.TryGetValue(competition.TimerId, out old))
            {
                RemoveTimer(old);
            }
            AddTimer(competition);
            User.Competitions[competition.TimerId] = competition;
            _monsters.Remove(competition.TimerId);
            ids.Add(competition.TimerId);
        }

        if (Added != null)
        {
            Added(ids);
        }
        RaiseChanged();
    }

    /// <summary>
    /// The opened competition carries its full description; the stored one takes its values.
    /// </summary>
    private void EventOpenHandler(CompetitionData data)
    {
        User.CompetitionOpened = data;
        Store(data);
        if (Opened != null)
        {
            Opened(data);
        }
    }

    private void EventRatingHandler(CompetitionData data)
    {
        User.CompetitionRating = data;
    }

    private void EventDeleteHandler(CompetitionData data)
    {
        CompetitionData old;
        if (User.Competitions.TryGetValue(data.TimerId, out old))
        {
            RemoveTimer(old);
            User.Competitions.Remove(data.TimerId);
        }
        _monsters.Remove(data.TimerId);

        if (Deleted != null)
        {
            Deleted(data.TimerId);
        }
        RaiseChanged();
    }

    private void EventUpdatePointsHandler(CompetitionData data)
    {
        CompetitionData competition = Store(data);
        if (UpdatePoints != null)
        {
            UpdatePoints(competition);
        }
        RaiseChanged();
    }

    private void EventUpdateStatusHandler(CompetitionData data)
    {
        CompetitionData competition = Store(data);
        if (UpdateStatus != null)
        {
            UpdateStatus(competition);
        }
        RaiseChanged();
    }

    private void EventUpdatePresentsHandler(CompetitionData data)
    {
        CompetitionData competition = Store(data);
        if (UpdatePresents != null)
        {
            UpdatePresents(competition);
        }
        RaiseChanged();
    }

    /// <summary>
    /// Merges an update into the stored competition and returns it; an unknown one is returned as
    /// it came.
    /// </summary>
    private CompetitionData Store(CompetitionData data)
    {
        CompetitionData competition;
        if (!User.Competitions.TryGetValue(data.TimerId, out competition))
        {
            return data;
        }
        competition.Update(data);
        _monsters.Remove(data.TimerId);
        return competition;
    }

    private void RaiseChanged()
    {
        if (Changed != null)
        {
            Changed();
        }
    }

    #endregion
}
