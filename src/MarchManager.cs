using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Mirrors the server's march pushes into the city data: own marches (CityData.March), the
/// player's reinforcements in other cities (ReinforceMarch), the troops defending the player's
/// cities (DefenceMarch) and the marches heading for the player's cities (ForeignMarch); keeps the
/// enemy marches seen on the map; and holds the checks that run before a march is sent.
/// </summary>
public class MarchManager : BaseManager
{
    public event Parameter3Handler<UpdateTypes, int, List<string>> QueueChanged;
    public event Parameter3Handler<UpdateTypes, int, List<string>> ReinforceChanged;
    public event Parameter3Handler<UpdateTypes, int, List<string>> DefenceChanged;
    public event UpdateHandler<List<string>> ForeignMarchChanged;
    public event UpdateHandler<List<EnemyMarchData>> EnemyMarchesChanged;

    /// <summary>
    /// Other players' marches on the map, by id.
    /// </summary>
    public readonly Dictionary<string, EnemyMarchData> EnemyMarches = new Dictionary<string, EnemyMarchData>();

    public MarchManager()
    {
        CoreBase.Server.March.MarchQueueChanged += QueueChangedHandler;
        CoreBase.Server.March.SuccessSpeedUp += QueueChangedHandler;
        CoreBase.Server.March.ReinforceChanged += ReinforceChangedHandler;
        CoreBase.Server.March.DefenceChanged += DefenceChangedHandler;
        CoreBase.Server.March.ForeignMarchChanged += ForeignMarchChangedHandler;
        CoreBase.Server.March.EnemyMarchAdd += EnemyMarchAddHandler;
        CoreBase.Server.March.EnemyMarchUpdate += EnemyMarchUpdateHandler;
        CoreBase.Server.March.EnemyMarchDelelete += EnemyMarchDeleteHandler;
    }

    #region Checks and actions

    /// <summary>
    /// A march that takes a march slot (an attack, a reinforcement, a spy; not a recall from the
    /// player's own location, nor resources, which count as caravans) can leave while the city has
    /// a free slot (DataHelper.GetMaxMarch); otherwise an alert says so.
    /// </summary>
    public static bool CanSendMarch(int cityId, bool takesMarchSlot = true, bool isSpy = false)
    {
        if (!takesMarchSlot && !isSpy)
        {
            return true;
        }
        CityData city = GetCity(cityId != 0 ? cityId : User.CurrentCityId);
        if (city.March.Count >= DataHelper.GetMaxMarch(city.Id))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ReachedMaxNumberMarches,
                PanelManager.Back, Language.Common.Close);
            return false;
        }
        return true;
    }

    /// <summary>
    /// A location under a shield or a peace treaty can't be attacked or spied on; an alert says so.
    /// </summary>
    public static bool CanAttackCity(LocationData location)
    {
        if (location == null || location.Boosts == null)
        {
            return true;
        }
        if (IsActive(location.Boosts, BoostType.Shield) || IsActive(location.Boosts, BoostType.PeaceTreaty))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.AttackImpossibleCityIsUnderPeaceTreaty,
                PanelManager.Back, Language.Common.Close);
            return false;
        }
        return true;
    }

    private static bool IsActive(Dictionary<BoostType, BoostData> boosts, BoostType type)
    {
        BoostData boost;
        return boosts.TryGetValue(type, out boost) && boost != null && (boost.Time == 0 || boost.RemainingTime > 0);
    }

    /// <summary>
    /// Opens the dialog that cancels (with the return item) or recalls the march. Nothing happens
    /// for no march.
    /// </summary>
    public static void CancelMarch(MarchData march)
    {
        if (march == null)
        {
            return;
        }
        PanelData data = new PanelData();
        data.CityId = march.CityId;
        data.QueueKey = march.Key;
        data.Set("march", march);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MarchCancelDialog>(), data);
    }

    public static void ReturnReinforce(int cityId, string key)
    {
        CoreBase.Server.March.ReturnReinforce(cityId, key);
    }

    /// <summary>
    /// True when the city already has a march carrying an onslaught's creator (the assault
    /// carriage) on its way.
    /// </summary>
    public static bool IsAssaultCreatorMarchExist(int cityId)
    {
        foreach (KeyValuePair<string, MarchData> march in GetCity(cityId != 0 ? cityId : User.CurrentCityId).March)
        {
            if (march.Value.Type == MarchType.AssaultCarriage)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Forgets the enemy marches of the map (the map asks for its sectors again) and tells the
    /// listeners which ones went.
    /// </summary>
    public void ClearEnemyMarches()
    {
        if (EnemyMarches.Count == 0)
        {
            return;
        }
        List<EnemyMarchData> removed = new List<EnemyMarchData>(EnemyMarches.Values);
        EnemyMarches.Clear();
        if (EnemyMarchesChanged != null)
        {
            EnemyMarchesChanged(UpdateTypes.Remove, removed);
        }
    }

    #endregion

    #region Handlers

    /// <summary>
    /// Own marches carry timers: Add registers the incoming entry, Remove stops the stored one.
    /// </summary>
    private void QueueChangedHandler(UpdateTypes type, MarchEventData data)
    {
        CityData city = GetCity(data.CityId);
        List<string> keys = new List<string>();

        foreach (MarchData march in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    if (city.March.ContainsKey(march.Key))
                    {
                        RemoveTimer(city.March[march.Key]);
                    }
                    AddTimer(march);
                    city.March[march.Key] = march;
                    break;

                case UpdateTypes.Update:
                    if (city.March.ContainsKey(march.Key))
                    {
                        city.March[march.Key].Update(march);
                    }
                    break;

                case UpdateTypes.Remove:
                    if (city.March.ContainsKey(march.Key))
                    {
                        RemoveTimer(city.March[march.Key]);
                        city.March.Remove(march.Key);
                    }
                    break;
            }
            keys.Add(march.Key);
        }

        if (QueueChanged != null)
        {
            QueueChanged(type, data.CityId, keys);
        }
    }

    private void ReinforceChangedHandler(UpdateTypes type, ReinforceEventData data)
    {
        List<string> keys = Store(GetCity(data.CityId).ReinforceMarch, type, data);
        if (ReinforceChanged != null)
        {
            ReinforceChanged(type, data.CityId, keys);
        }
    }

    private void DefenceChangedHandler(UpdateTypes type, ReinforceEventData data)
    {
        List<string> keys = Store(GetCity(data.CityId).DefenceMarch, type, data);
        if (DefenceChanged != null)
        {
            DefenceChanged(type, data.CityId, keys);
        }
    }

    private static List<string> Store(Dictionary<string, ReinforceData> list, UpdateTypes type, ReinforceEventData data)
    {
        List<string> keys = new List<string>();
        foreach (ReinforceData reinforce in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    list[reinforce.Key] = reinforce;
                    break;

                case UpdateTypes.Update:
                    if (list.ContainsKey(reinforce.Key))
                    {
                        list[reinforce.Key].Update(reinforce);
                    }
                    else
                    {
                        list[reinforce.Key] = reinforce;
                    }
                    break;

                case UpdateTypes.Remove:
                    list.Remove(reinforce.Key);
                    break;
            }
            keys.Add(reinforce.Key);
        }
        return keys;
    }

    /// <summary>
    /// Each foreign march belongs to the city it heads for (its location's city).
    /// </summary>
    private void ForeignMarchChangedHandler(UpdateTypes type, ForeignMarchEventData data)
    {
        List<string> keys = new List<string>();

        foreach (ForeignMarchData march in data.List)
        {
            Dictionary<string, ForeignMarchData> list = GetCity(march.CityId).ForeignMarch;
            switch (type)
            {
                case UpdateTypes.Add:
                    if (list.ContainsKey(march.Key))
                    {
                        RemoveTimer(list[march.Key]);
                    }
                    AddTimer(march);
                    list[march.Key] = march;
                    break;

                case UpdateTypes.Update:
                    if (list.ContainsKey(march.Key))
                    {
                        list[march.Key].Update(march);
                    }
                    break;

                case UpdateTypes.Remove:
                    if (list.ContainsKey(march.Key))
                    {
                        RemoveTimer(list[march.Key]);
                        list.Remove(march.Key);
                    }
                    break;
            }
            keys.Add(march.Key);
        }

        if (ForeignMarchChanged != null)
        {
            ForeignMarchChanged(type, keys);
        }
    }

    /// <summary>
    /// An add carries every enemy march of the subscribed sectors: it replaces the known ones.
    /// </summary>
    private void EnemyMarchAddHandler(List<EnemyMarchData> marches)
    {
        EnemyMarches.Clear();
        foreach (EnemyMarchData march in marches)
        {
            EnemyMarches[march.Id] = march;
        }
        if (EnemyMarchesChanged != null)
        {
            EnemyMarchesChanged(UpdateTypes.Add, marches);
        }
    }

    private void EnemyMarchUpdateHandler(EnemyMarchData march)
    {
        EnemyMarchData known;
        if (EnemyMarches.TryGetValue(march.Id, out known))
        {
            known.Update(march);
        }
        else
        {
            EnemyMarches[march.Id] = march;
            known = march;
        }
        if (EnemyMarchesChanged != null)
        {
            EnemyMarchesChanged(UpdateTypes.Update, new List<EnemyMarchData> { known });
        }
    }

    private void EnemyMarchDeleteHandler(EnemyMarchData march)
    {
        EnemyMarches.Remove(march.Id);
        if (EnemyMarchesChanged != null)
        {
            EnemyMarchesChanged(UpdateTypes.Remove, new List<EnemyMarchData> { march });
        }
    }

    #endregion
}
