using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Mirrors the server's research and research queue events into User.Research (type to level) and
/// User.ResearchQueue (queue key to entry), re-raises them with the affected types or keys, and
/// keeps the academy pin on while no research runs.
/// </summary>
public class ResearchManager : BaseManager
{
    public event Parameter2Handler<UpdateTypes, List<ResearchType>> Changed;
    public event Parameter2Handler<UpdateTypes, List<string>> QueueChanged;

    public ResearchManager()
    {
        CoreBase.Server.Research.Changed += ChangedHandler;
        CoreBase.Server.Research.QueueChanged += QueueChangedHandler;
        CityView_v2.Instance.CityLoaded += UpdateAcademyPinn;
    }

    /// <summary>
    /// The queued research of the given type, or null when none is queued.
    /// </summary>
    public static ResearchData FindResearchQueueByType(ResearchType type)
    {
        foreach (KeyValuePair<string, ResearchData> pair in User.ResearchQueue)
        {
            if (pair.Value.Type == type)
            {
                return pair.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// An academy is pinned while the research queue is empty.
    /// </summary>
    public void UpdateAcademyPinn()
    {
        List<BuildingData> buildings = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Academy, 0);
        if (buildings == null)
        {
            return;
        }

        foreach (BuildingData building in buildings)
        {
            BuildingView view = CityView_v2.Instance.GetBuildingViewByKey(building.Key);
            if (view == null)
            {
                continue;
            }
            if (view.IsLoaded)
            {
                BuildingLoadedHandler(view);
            }
            else
            {
                view.BuildingLoaded += BuildingLoadedHandler;
            }
        }
    }

    private void BuildingLoadedHandler(BuildingView view)
    {
        view.BuildingLoaded -= BuildingLoadedHandler;
        view.EnablePinnEffect(User.ResearchQueue.Count == 0);
    }

    /// <summary>
    /// Add and Update store the level the server sent; Remove drops the research.
    /// </summary>
    private void ChangedHandler(UpdateTypes type, ResearchEventData data)
    {
        List<ResearchType> types = new List<ResearchType>();

        foreach (ResearchData research in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                case UpdateTypes.Update:
                    User.Research[research.Type] = research.Level;
                    break;

                case UpdateTypes.Remove:
                    User.Research.Remove(research.Type);
                    break;
            }
            types.Add(research.Type);
        }

        if (Changed != null)
        {
            Changed(type, types);
        }
    }

    /// <summary>
    /// Queue entries carry timers: Add registers the incoming entry, Remove stops the stored one.
    /// </summary>
    private void QueueChangedHandler(UpdateTypes type, ResearchEventData data)
    {
        List<string> keys = new List<string>();

        foreach (ResearchData research in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    if (User.ResearchQueue.ContainsKey(research.QueueKey))
                    {
                        RemoveTimer(User.ResearchQueue[research.QueueKey]);
                    }
                    AddTimer(research);
                    User.ResearchQueue[research.QueueKey] = research;
                    break;

                case UpdateTypes.Update:
                    if (User.ResearchQueue.ContainsKey(research.QueueKey))
                    {
                        User.ResearchQueue[research.QueueKey].Update(research);
                    }
                    break;

                case UpdateTypes.Remove:
                    if (User.ResearchQueue.ContainsKey(research.QueueKey))
                    {
                        RemoveTimer(User.ResearchQueue[research.QueueKey]);
                        User.ResearchQueue.Remove(research.QueueKey);
                    }
                    break;
            }
            keys.Add(research.QueueKey);
        }

        if (QueueChanged != null)
        {
            QueueChanged(type, keys);
        }

        UpdateAcademyPinn();
    }
}
