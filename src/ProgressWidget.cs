/*
 * Keeps an on-screen list of running timers (research, building and demolition, unit training,
 * marches, recovery, crafting, jewel crafting) in step with game manager queue events. Each event
 * carries an UpdateTypes value and queue keys. Add looks each key up in the user or city queue and
 * wraps the data in a ProgressItem subclass. Update re-sorts, and for marches and recovery also
 * refreshes the item; Remove drops the first item matching type and key. Marches in PreTravel or
 * PreReturn wait in a hidden list until their direction makes them visible, and items also leave
 * on their own Finished event or all together when the game stops.
 */
using System;
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Data;

public class ProgressWidget : WidgetControl
{
    public ProgressWidget()
    {
    }

    /// <summary>
    /// Marches whose direction is not visible. They keep their Finished subscription but are not in
    /// Items, so they are neither shown nor sorted; the list is created in Init.
    /// </summary>
    private List<MarchProgressItem> _hiddenMarches;

    private readonly Collection<ProgressItem> _privateItems = new Collection<ProgressItem>(false);
    public Collection<ProgressItem> Items { get { return _privateItems; } }

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    public Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }
    /// <summary>
    /// True between PressStart and PressEnd.
    /// </summary>
    public bool ClickEffectEnable { get { return ClickEffectEnableProperty.GetValue(); } set { ClickEffectEnableProperty.SetValue(value); } }


    private readonly Property<int> _privateItemsCountProperty = new Property<int>();
    public Property<int> ItemsCountProperty { get { return _privateItemsCountProperty; } }
    /// <summary>
    /// Mirrors the collection size, maintained by ItemsOnInsert and ItemsOnRemove rather than read
    /// from Items on demand.
    /// </summary>
    public int ItemsCount { get { return ItemsCountProperty.GetValue(); } set { ItemsCountProperty.SetValue(value); } }

    private readonly Property<bool> _privateTutorialVisibilityProperty = new Property<bool>();
    public Property<bool> TutorialVisibilityProperty { get { return _privateTutorialVisibilityProperty; } }
    public bool TutorialVisibility { get { return TutorialVisibilityProperty.GetValue(); } set { TutorialVisibilityProperty.SetValue(value); } }

    /// <summary>
    /// Wires every manager and panel event to this widget. Init must run before any march event
    /// arrives, because _hiddenMarches stays null until later in this method.
    /// </summary>
    public override void Init()
    {
        base.Init();

        TutorialVisibility = true;

        CoreBase.Game.BuildingManager.QueueChanged += BuildingManagerOnQueueChanged;
        CoreBase.Game.BuildingManager.DestroyChanged += DestroyBuildingChangedHandler;

        CoreBase.Game.ResearchManager.QueueChanged += ResearchManagerOnQueueChanged;

        CoreBase.Game.UnitsManager.QueueChanged += UnitsQueueChangedHandler;
        CoreBase.Game.UnitsManager.RecoveryQueueChanged += RecoveryQueueChangedHandler;

        CoreBase.Game.MarchManager.QueueChanged += MarchQueueChangedHandler;
        CoreBase.Game.CraftManager.CraftChanged += CraftChangedHandler;
        CoreBase.Game.CraftManager.JewelCraftChanged += JewelCraftChangeHandler;

        CoreBase.Game.GameStopped += GameStoppedHandler;

        PanelManager.Instance.PanelOpened += PanelChangeHandler;
        PanelManager.Instance.PanelClosed += PanelChangeHandler;

        PanelManager.Instance.OutdoorFullscreenChanged += OutdoorFullscreenChangedHandler;

        _hiddenMarches = new List<MarchProgressItem>();

        Visible = true;
        Items.OnItemInsert += ItemsOnInsert;
        Items.OnItemRemove += ItemsOnRemove;
    }

    /// <summary>
    /// Treats the inserted item as not yet counted by Items.Count. For example, a Count of 2 on
    /// insert gives an ItemsCount of 3, and in ItemsOnRemove a Count of 3 gives 2.
    /// </summary>
    void ItemsOnInsert(int position, Context insertedItem)
    {
        ItemsCount = Items.Count + 1;
    }

    void ItemsOnRemove(int position)
    {
        ItemsCount = Items.Count - 1;
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    private readonly Property<Vector3> _privateLocalPositionProperty = new Property<Vector3>();
    public Property<Vector3> LocalPositionProperty { get { return _privateLocalPositionProperty; } }
    public Vector3 LocalPosition { get { return LocalPositionProperty.GetValue(); } set { LocalPositionProperty.SetValue(value); } }

    /// <summary>
    /// Stops tweens, then empties Items by repeatedly removing index 0, so each item is
    /// unsubscribed and cleaned. The loop ends because RemoveItem shrinks Items; _hiddenMarches is
    /// not touched here.
    /// </summary>
    void GameStoppedHandler()
    {
        CleanTween();

        while (Items.Count > 0)
        {
            RemoveItem(Items.GetItem(0));
        }
    }

    /// <summary>
    /// Runs on an item's own Finished event. It unsubscribes and removes the item without calling
    /// Clean, unlike RemoveItem, which serves queue removals and game stop.
    /// </summary>
    private void ItemOnFinished(ProgressItem item)
    {
        item.Finished -= ItemOnFinished;
        Items.Remove(item);
    }

    private void RemoveItem(ProgressItem item)
    {
        item.Finished -= ItemOnFinished;
        item.Clean();
        Items.Remove(item);
    }

    /// <summary>
    /// Opening and closing a panel both recompute the widget position.
    /// </summary>
    private void PanelChangeHandler(DynamicControl data)
    {
        UpdatePosition();
    }

    private void OutdoorFullscreenChangedHandler(bool isFullscreen, bool forced)
    {
    }

    /// <summary>
    /// Hides by moving the widget off-screen rather than toggling Visible. x becomes -10000 when
    /// the top panel is fullscreen, or when some panel is visible while the scene is not; otherwise
    /// x is 0. y and z are kept, so the vertical show and hide placement is unaffected.
    /// </summary>
    private void UpdatePosition()
    {
        var isHide = Ngui.gui.UpPanel.IsFullscreen || (PanelManager.Instance.IsAnyPanelVisible && !PanelManager.Instance.IsSceneVisible);

        var pos = LocalPosition;
        pos.Set(isHide ? -10000 : 0, pos.y, pos.z);
        LocalPosition = pos;
    }

    private void UpdateVisible()
    {
        Visible = !Ngui.gui.UpPanel.IsFullscreen && !PanelManager.Instance.IsAnyPanelVisible;
    }

    /// <summary>
    /// Sorts by descending remaining time. With it1 at 30 and it2 at 90 the result is 60, which is
    /// positive, so it2 comes first; the difference is cast to int.
    /// </summary>
    private static Comparison<ProgressItem> RemainingTimeComparison = delegate(ProgressItem it1, ProgressItem it2)
    {
        return (int) (it2.TimerData.RemainingTime - it1.TimerData.RemainingTime);
    };

    /// <summary>
    /// Called after Add and Update events. Remove events skip it, because taking an item out leaves
    /// the others in order.
    /// </summary>
    void SortItems()
    {
        Items.Sort(RemainingTimeComparison);
    }

    /// <summary>
    /// Unlike the other handlers, Add hands the whole key list to one method, and Update only
    /// re-sorts.
    /// </summary>
    void ResearchManagerOnQueueChanged(UpdateTypes type, List<string> list)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                AddResearchsToQueue(list);
                SortItems();
                break;
            case UpdateTypes.Update:
                SortItems();
                break;
            case UpdateTypes.Remove:
                for (int i = 0; i < list.Count; i++)
                {
                    RemoveResearchsFromQueue(list[i]);
                }

                break;
        }
    }

    /// <summary>
    /// Keys missing from the user's ResearchQueue are skipped silently. Each key that is found
    /// becomes one ResearchProgressItem subscribed to Finished.
    /// </summary>
    private void AddResearchsToQueue(List<string> researchKeys)
    {
        User player = CoreBase.Game.User;
        for (int i = 0; i < researchKeys.Count; i++)
        {
            string key = researchKeys[i];
            if (!player.ResearchQueue.ContainsKey(key))
            {
                continue;
            }

            Data.ResearchData queueData = player.ResearchQueue[key];
            ResearchProgressItem unit = new ResearchProgressItem(queueData);
            unit.Finished += ItemOnFinished;
            Items.Add(unit);
        }
    }

    /// <summary>
    /// Removes only the first ResearchProgressItem whose QueueKey matches. Items of other types
    /// fail the as-cast and are skipped.
    /// </summary>
    private void RemoveResearchsFromQueue(string queueKey)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            ResearchProgressItem unit = Items.GetItem(i) as ResearchProgressItem;
            if (unit == null)
            {
                continue;
            }

            if (unit.QueueData.QueueKey != queueKey)
            {
                continue;
            }

            RemoveItem(unit);
            break;
        }
    }

    /// <summary>
    /// Handles upgrades by passing isDestroy false. The demolition handler reuses the same add and
    /// remove methods with isDestroy true.
    /// </summary>
    void BuildingManagerOnQueueChanged(UpdateTypes type, int cityId, List<string> list)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                for (int i = 0; i < list.Count; i++)
                {
                    AddBuildingsToQueue(cityId, list[i], false);
                }

                SortItems();
                break;
            case UpdateTypes.Update:
                SortItems();
                break;
            case UpdateTypes.Remove:
                for (int i = 0; i < list.Count; i++)
                {
                    RemoveBuildingFromQueue(cityId, list[i], false);
                }

                break;
        }
    }

    /// <summary>
    /// isDestroy picks the lookup: false reads the city's BuildingsQueue and true reads its
    /// DestroyQueue. A key absent from the chosen queue leaves buildingData null, and nothing is
    /// added.
    /// </summary>
    private void AddBuildingsToQueue(int cityId, string queueKey, bool isDestroy)
    {
        User player = CoreBase.Game.User;
        CityData cityData = player.GetCity(cityId);

        Data.BuildingData buildingData = null;

        if (!isDestroy && cityData.BuildingsQueue.ContainsKey(queueKey))
        {
            buildingData = cityData.BuildingsQueue[queueKey];
        }

        if (isDestroy && cityData.DestroyQueue.ContainsKey(queueKey))
        {
            buildingData = cityData.DestroyQueue[queueKey];
        }

        if (buildingData == null)
        {
            return;
        }

        var building = new BuildingProgressItem(buildingData, isDestroy);
        building.Finished += ItemOnFinished;
        Items.Add(building);
    }

    /// <summary>
    /// An item matches only when its IsDestroy equals the flag and the key fits the field for that
    /// mode: QueueKey for upgrades, DestroyKey for demolitions. A removal therefore never takes an
    /// item of the other kind.
    /// </summary>
    private void RemoveBuildingFromQueue(int cityId, string queueKey, bool isDestroy)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            BuildingProgressItem building = Items.GetItem(i) as BuildingProgressItem;
            if (building == null)
            {
                continue;
            }

            if (building.IsDestroy != isDestroy)
            {
                continue;
            }

            if (!isDestroy && building.QueueData.QueueKey != queueKey)
            {
                continue;
            }

            if (isDestroy && building.QueueData.DestroyKey != queueKey)
            {
                continue;
            }

            RemoveItem(building);
            break;
        }
    }

    void DestroyBuildingChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                for (int i = 0; i < list.Count; i++)
                {
                    AddBuildingsToQueue(cityId, list[i], true);
                }

                SortItems();
                break;
            case UpdateTypes.Update:
                SortItems();
                break;
            case UpdateTypes.Remove:
                for (int i = 0; i < list.Count; i++)
                {
                    RemoveBuildingFromQueue(cityId, list[i], true);
                }

                break;
        }
    }

    void UnitsQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                for (int i = 0; i < list.Count; i++)
                {
                    AddUnitToQueue(cityId, list[i]);
                }

                SortItems();
                break;
            case UpdateTypes.Update:
                SortItems();
                break;
            case UpdateTypes.Remove:
                for (int i = 0; i < list.Count; i++)
                {
                    RemoveUnitFromQueue(cityId, list[i]);
                }

                break;
        }
    }

    /// <summary>
    /// Skips keys not present in the city's UnitsQueue.
    /// </summary>
    private void AddUnitToQueue(int cityId, string queueKey)
    {
        User player = CoreBase.Game.User;
        CityData cityData = player.GetCity(cityId);
        if (!cityData.UnitsQueue.ContainsKey(queueKey))
        {
            return;
        }

        Data.UnitData unitData = cityData.UnitsQueue[queueKey];
        TrainingProgressItem unit = new TrainingProgressItem(unitData);
        unit.Finished += ItemOnFinished;
        Items.Add(unit);
    }

    private void RemoveUnitFromQueue(int cityId, string queueKey)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            TrainingProgressItem unit = Items.GetItem(i) as TrainingProgressItem;
            if (unit == null)
            {
                continue;
            }

            if (unit.QueueData.QueueKey != queueKey)
            {
                continue;
            }

            RemoveItem(unit);
            break;
        }
    }

    /// <summary>
    /// Update is the only case that can move marches between Items and _hiddenMarches. The
    /// SortItems call after it places any march moved back into Items.
    /// </summary>
    void MarchQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                for (int i = 0; i < list.Count; i++)
                {
                    AddMarchToQueue(cityId, list[i]);
                }

                SortItems();
                break;

            case UpdateTypes.Update:
                // smart move progress items
                for (int i = 0; i < list.Count; i++)
                {
                    UpdateMarch(cityId, list[i]);
                }

                SortItems();
                break;
            case UpdateTypes.Remove:
                for (int i = 0; i < list.Count; i++)
                {
                    RemoveMarchFromQueue(cityId, list[i]);
                }

                break;
        }
    }

    /// <summary>
    /// Drops a march with no data, or one with TotalTime of 0 or less and no AssaultId. For
    /// example, TotalTime 0 with an empty AssaultId is skipped, while TotalTime 0 with an AssaultId
    /// set is added.
    /// </summary>
    void AddMarchToQueue(int cityId, string queueKey)
    {
        Data.MarchData progressItem = DataHelper.GetMarchData(cityId, queueKey);
        if (progressItem == null)
        {
            return;
        }

        if (progressItem.TotalTime <= 0 && string.IsNullOrEmpty(progressItem.AssaultId))
        {
            return;
        }

        MarchProgressItem progressElement = new MarchProgressItem(progressItem);
        progressElement.Finished += ItemOnFinished;


        // Only PreTravel is checked here, not the full IsMarchVisible rule, so a march added in
        // PreReturn goes straight into Items.
        if (progressElement.QueueData.Direction == MarchDirection.PreTravel)
        {
            _hiddenMarches.Add(progressElement);
        }
        else
        {
            Items.Add(progressElement);            
        }
    }

    /// <summary>
    /// Makes two passes for the same key. The first finds the shown item, moves it to
    /// _hiddenMarches if it is no longer visible, and refreshes it either way. The second finds a
    /// hidden item that has become visible and appends it to Items; an item hidden by the first
    /// pass still fails IsMarchVisible there and stays hidden.
    /// </summary>
    void UpdateMarch(int cityId, string queueKey)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            var item = Items.GetItem(i);

            MarchProgressItem progressItem = item as MarchProgressItem;
            if (progressItem == null)
            {
                continue;
            }

            if (progressItem.QueueData.TimerKey != queueKey)
            {
                continue;
            }

            if (!IsMarchVisible(progressItem.QueueData))
            {
                _hiddenMarches.Add(progressItem);
                Items.Remove(progressItem);
            }

            progressItem.Update();
            break;
        }

        for (int i = 0; i < _hiddenMarches.Count; i++)
        {
            MarchProgressItem item = _hiddenMarches[i];

            if (item.QueueData.TimerKey != queueKey)
            {
                continue;
            }

            if (!IsMarchVisible(item.QueueData))
            {
                continue;
            }

            // The loop breaks right after removing, so shifted indices are never read.
            _hiddenMarches.Remove(item);
            Items.Add(item);
            item.Update();
            break;
        }
    }

    /// <summary>
    /// Only PreTravel and PreReturn count as hidden; every other direction is visible.
    /// </summary>
    bool IsMarchVisible(Data.MarchBaseData march)
    {
        switch (march.Direction)
        {
            case MarchDirection.PreTravel:
            case MarchDirection.PreReturn:
                return false;
        }

        return true;
    }

    /// <summary>
    /// Searches both lists, because a march can sit in either. The hidden copy is dropped without
    /// Clean.
    /// </summary>
    void RemoveMarchFromQueue(int cityId, string queueKey)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            MarchProgressItem progressItem = Items.GetItem(i) as MarchProgressItem;
            if (progressItem == null)
            {
                continue;
            }

            if (progressItem.QueueData.TimerKey != queueKey)
            {
                continue;
            }

            RemoveItem(progressItem);
            break;
        }

        for (int i = 0; i < _hiddenMarches.Count; i++)
        {
            MarchProgressItem item = _hiddenMarches[i];

            if (item.QueueData.TimerKey != queueKey)
            {
                continue;
            }

            _hiddenMarches.Remove(item);
            break;
        }
    }

    /// <summary>
    /// Update refreshes the matching item as well as re-sorting.
    /// </summary>
    void RecoveryQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                for (int i = 0; i < list.Count; i++)
                {
                    AddRecoveryQueue(list[i]);
                }

                SortItems();
                break;

            case UpdateTypes.Update:
                for (int i = 0; i < list.Count; i++)
                {
                    UpdateRecoveryQueue(list[i]);
                }

                SortItems();
                break;

            case UpdateTypes.Remove:
                for (int i = 0; i < list.Count; i++)
                {
                    RemoveRecoveryQueue(list[i]);
                }

                break;
        }
    }

    /// <summary>
    /// Recovery data comes from the user-level RecoveryQueue; the event's cityId is not used.
    /// </summary>
    private void AddRecoveryQueue(string queueKey)
    {
        if (!CoreBase.Game.User.RecoveryQueue.ContainsKey(queueKey))
        {
            return;
        }

        Data.RecoveryData recoveryData = CoreBase.Game.User.RecoveryQueue[queueKey];

        RecoveryProgressItem recoveryProgressElement = new RecoveryProgressItem(recoveryData);
        recoveryProgressElement.Finished += ItemOnFinished;
        Items.Add(recoveryProgressElement);
    }

    private void UpdateRecoveryQueue(string queueKey)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            RecoveryProgressItem progressItem = Items.GetItem(i) as RecoveryProgressItem;
            if (progressItem == null)
            {
                continue;
            }

            if (progressItem.QueueData.QueueKey != queueKey)
            {
                continue;
            }

            progressItem.Update();
            break;
        }
    }

    /// <summary>
    /// Removes through Items.Remove directly, not RemoveItem, so the Finished subscription stays
    /// and Clean is not called.
    /// </summary>
    private void RemoveRecoveryQueue(string queueKey)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            RecoveryProgressItem progressItem = Items.GetItem(i) as RecoveryProgressItem;
            if (progressItem == null)
            {
                continue;
            }

            if (progressItem.QueueData.QueueKey != queueKey)
            {
                continue;
            }

            Items.Remove(progressItem);
            break;
        }
    }

    /// <summary>
    /// Receives one key per event rather than a list.
    /// </summary>
    void JewelCraftChangeHandler(UpdateTypes type, string key)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                AddJewelCraftToQueue(key);
                SortItems();
                break;
            case UpdateTypes.Update:
                SortItems();
                break;
            case UpdateTypes.Remove:
                RemoveJewelCraftFromQueue(key);
                break;
        }
    }

    private void AddJewelCraftToQueue(string queueKey)
    {
        if (!CoreBase.Game.User.JewelCraftQueue.ContainsKey(queueKey))
        {
            return;
        }

        Data.JewelCraftData queueData = CoreBase.Game.User.JewelCraftQueue[queueKey];

        JewelCraftProgressItem unit = new JewelCraftProgressItem(queueData);
        unit.Finished += ItemOnFinished;
        Items.Add(unit);
    }

    /// <summary>
    /// Matches on Data.Key and removes through Items.Remove directly, as RemoveRecoveryQueue does.
    /// </summary>
    private void RemoveJewelCraftFromQueue(string queueKey)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            JewelCraftProgressItem unit = Items.GetItem(i) as JewelCraftProgressItem;
            if (unit == null)
            {
                continue;
            }

            if (unit.Data.Key != queueKey)
            {
                continue;
            }

            Items.Remove(unit);
            break;
        }
    }

    void CraftChangedHandler(UpdateTypes type, string data)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                AddCraftToQueue(data);
                SortItems();
                break;
            case UpdateTypes.Update:
                SortItems();
                break;
            case UpdateTypes.Remove:
                RemoveCraftFromQueue(data);
                break;
        }
    }

    private void AddCraftToQueue(string queueKey)
    {
        if (!CoreBase.Game.User.CraftQueue.ContainsKey(queueKey))
        {
            return;
        }

        Data.CraftData queueData = CoreBase.Game.User.CraftQueue[queueKey];

        CraftProgressItem unit = new CraftProgressItem(queueData);
        unit.Finished += ItemOnFinished;
        Items.Add(unit);
    }

    /// <summary>
    /// Same matching and removal as RemoveJewelCraftFromQueue, applied to CraftProgressItem.
    /// </summary>
    private void RemoveCraftFromQueue(string queueKey)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            CraftProgressItem unit = Items.GetItem(i) as CraftProgressItem;
            if (unit == null)
            {
                continue;
            }

            if (unit.Data.Key != queueKey)
            {
                continue;
            }

            Items.Remove(unit);
            break;
        }
    }

    /// <summary>
    /// Places the hidden widget twice its height below the origin. With a caption height of 30,
    /// GetHeight gives 30 + 300 + 170 = 500, so the hide position is y -1000; the show position is
    /// fixed at y 6.
    /// </summary>
    protected override Vector3 GetHidePosition()
    {
        return new Vector3(0f, -GetHeight() * 2, 0f);
    }

    protected override Vector3 GetShowPosition()
    {
        return new Vector3(0f, 6f, 0f);
    }

    /// <summary>
    /// Logs and returns 0 when the MovablePanel child has no ProgressPanel, which puts the hide
    /// position at y 0.
    /// </summary>
    private float GetHeight()
    {
        ProgressPanel panel = PanelMovable.transform.Find("MovablePanel").GetComponent<ProgressPanel>();
        if (panel == null)
        {
            CoreBase.LogError("Can't find element \"MovablePanel\" in ProgressWidget");
            return 0;
        }
        //                   height of progress widget with all margins
        return panel.GetCaptionHeight() + 300f + 170;
    }

    private void ForceExpand()
    {
        ProgressPanel panel = PanelMovable.transform.Find("MovablePanel").GetComponent<ProgressPanel>();
        if (panel == null)
        {
            CoreBase.LogError("Can't find element \"MovablePanel\" in ProgressWidget");
            return;
        }

        panel.ForceExpand();
    }

    /// <summary>
    /// Expands the panel only when visibility turns on; turning it off only clears the flag.
    /// </summary>
    public void ChangeTutorialVisibility(bool visible)
    {
        TutorialVisibility = visible;

        if (visible)
        {
            ForceExpand();
        }
    }
}
