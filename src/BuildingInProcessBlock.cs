/*
 * Shows one running construction, upgrade or removal as a bound info block with a title, a
 * countdown and action buttons. The constructor picks the process kind once: level 1 means a new
 * building, any other level an upgrade, and a match in the current city's destroy queue overrides
 * both as removal. FrameLateUpdate refreshes the countdown and button states each frame from the
 * held BuildingData. The click handlers use the same kind to choose queue or destroy keys.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using static Language;

public class BuildingInProcessBlock : DynamicControl
{
    private readonly Property<string> _privateTitleProperty = new Property<string>();

    private readonly Property<string> _privateTimeTextProperty = new Property<string>();

    private readonly Property<bool> _privateFreeBoostEnabledProperty = new Property<bool>();

    private readonly Property<bool> _privateCompleteVisibleProperty = new Property<bool>();

    private readonly Property<bool> _privateHelpEnabledProperty = new Property<bool>();

    /// <summary>
    /// Record that the countdown and all requests read from; UpdateData replaces it without
    /// recomputing the kind or the title.
    /// </summary>
    protected BuildingData _buildingData;
    private ProcessType _currentProcessType;

    public BuildingInProcessBlock(BuildingData data)
        : base("BuildingsStorePanel/InfoBlock")
    {
        _buildingData = data;

        // Example: Level 1 gives building and Level 3 gives upgrade; the loop below can still turn
        // either into destruction.
        _currentProcessType = _buildingData.Level == 1 ? ProcessType.building : ProcessType.upgrade;
        // The destroy queue is compared by reference, so only this same BuildingData object counts
        // as being removed.
        foreach (var queueBuilding in CoreBase.Game.User.CurrentCity.DestroyQueue)
        {
            if (queueBuilding.Value == _buildingData)
            {
                _currentProcessType = ProcessType.destruction;
            }
        }

        // Title is set only here, so it reflects the kind and level at construction time.
        switch (_currentProcessType)
        {
            case ProcessType.building:

                Title = string.Format(Message.ConstructingN,
                                             DataHelper.GetBuildingName(_buildingData, 0));
                break;

            case ProcessType.upgrade:

                Title = string.Format(Message.UpgradingNToLevelN, DataHelper.GetBuildingName(_buildingData, 0),
                                          _buildingData.Level);
                break;

            case ProcessType.destruction:

                Title = string.Format(Message.RemovingBuilding, DataHelper.GetBuildingName(_buildingData, 0));
                break;
        }
    }

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }


    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public Property<string> TimeTextProperty
    {
        get { return _privateTimeTextProperty; }
    }


    public string TimeText
    {
        get { return TimeTextProperty.GetValue(); }
        set { TimeTextProperty.SetValue(value); }
    }

    public Property<bool> FreeBoostEnabledProperty
    {
        get { return _privateFreeBoostEnabledProperty; }
    }


    public bool FreeBoostEnabled
    {
        get { return FreeBoostEnabledProperty.GetValue(); }
        set { FreeBoostEnabledProperty.SetValue(value); }
    }

    public Property<bool> CompleteVisibleProperty
    {
        get { return _privateCompleteVisibleProperty; }
    }


    public bool CompleteVisible
    {
        get { return CompleteVisibleProperty.GetValue(); }
        set { CompleteVisibleProperty.SetValue(value); }
    }

    public Property<bool> HelpEnabledProperty
    {
        get { return _privateHelpEnabledProperty; }
    }


    public bool HelpEnabled
    {
        get { return HelpEnabledProperty.GetValue(); }
        set { HelpEnabledProperty.SetValue(value); }
    }

    protected override void FrameLateUpdate()
    {
        base.FrameLateUpdate();
        TimeText = Helper.SecondsToString(_buildingData.RemainingTime);
        // Example: with 250 seconds left and a free-speedup limit of 300, the free boost button is
        // enabled.
        FreeBoostEnabled = _buildingData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
        // Help needs a non-removal process, no free boost, an alliance with a positive Id, and no
        // help request already registered for this queue key and city.
        HelpEnabled = _currentProcessType != ProcessType.destruction && !FreeBoostEnabled &&
                      CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id > 0 && IsHelpAvailable;
        // Once 0.1 seconds or less remain, the complete state is shown; nothing here sets it back
        // to false.
        if (_buildingData.RemainingTime <= 0.1f)
        {
            CompleteVisible = true;
        }
    }

    public void UpdateData(BuildingData data)
    {
        if (_buildingData != null && _buildingData == data)
            return;

        _buildingData = data;
    }

    public void OnFreeBoostClick()
    {
        if (_buildingData == null || _buildingData.FreeAccelerateDisabled())
        {
            return;
        }
        // Building and upgrade are finished through the queue key, removal through the destroy key
        // with a separate server call.
        switch (_currentProcessType)
        {
            case ProcessType.building:
            case ProcessType.upgrade:
                CoreBase.Server.Building.Complete(_buildingData.CityId, _buildingData.QueueKey);
                break;
            case ProcessType.destruction:
                CoreBase.Server.Building.DestroyComplete(_buildingData.CityId, _buildingData.DestroyKey);
                break;
        }
    }

    public void OnSpeedupClick()
    {
        if (_buildingData == null)
        {
            return;
        }
        switch (_currentProcessType)
        {
            case ProcessType.building:
            case ProcessType.upgrade:
                PanelManager.ShowBuildingSpeedup(_buildingData.CityId, _buildingData.QueueKey);
                break;
            case ProcessType.destruction:
                // The trailing true is passed only for removals, together with the destroy key.
                PanelManager.ShowBuildingSpeedup(_buildingData.CityId, _buildingData.DestroyKey, true);
                break;
        }
    }

    public void HelpClick()
    {
        if (!IsHelpAvailable)
        {
            return;
        }
        CoreBase.Server.Alliance.RequestConstructHelp(_buildingData.CityId, _buildingData.QueueKey);
    }

    public Boolean IsHelpAvailable
    {
        get
        {
            // True when the user has no construct help request stored for this building's queue
            // key in its city.
            return
                !CoreBase.Game.User.ContainsUserHelpRequest(HelpType.Construct, _buildingData.QueueKey,
                                                            _buildingData.CityId);
        }
    }

    private enum ProcessType
    {
        none,
        building,
        upgrade,
        destruction
    }
}
