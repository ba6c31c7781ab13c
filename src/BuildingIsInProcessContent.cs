/*
 * Drives the modal that shows one running build, upgrade or removal in the current city with a
 * title, countdown, progress bar and buttons. Each frame UpdatePanel first runs UpdateData, which
 * keeps the current BuildingData until 0.1 seconds or less remain and then picks the next entry,
 * preferring the building queue over the destroy queue. UpdateVisualData then recomputes the bound
 * properties from that choice. The click handlers use the chosen process kind to pick queue or
 * destroy keys for server requests and the speedup panel. The _firstRun flag lets the panel close
 * itself only when nothing was queued at creation time.
 */
using System;
using System.Linq;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using static Language;

public class BuildingIsInProcessContent : DynamicControl
{
    /// <summary>
    /// Entry currently shown; it is null only when both queues were empty at the last UpdateData.
    /// </summary>
    private BuildingData _buildingData;

    private ProcessType _currentProcessType;

    /// <summary>
    /// Set in CreateControls and cleared after the first UpdateData, so only the first pass can
    /// call PanelManager.Back.
    /// </summary>
    private bool _firstRun;

    private readonly Property<string> _privateTitleProperty = new Property<string>();

    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    private readonly Property<bool> _privateTimerVisibleProperty = new Property<bool>();

    private readonly Property<bool> _privateCompleteVisibleProperty = new Property<bool>();

    private readonly Property<bool> _privateFreeBoostEnabledProperty = new Property<bool>();

    private readonly Property<bool> _privateHelpEnabledProperty = new Property<bool>();

    private readonly Property<bool> _privateYesButtonEnabledProperty = new Property<bool>();

    private readonly Property<string> _privateTimeTextProperty = new Property<string>();

    private readonly Property<double> _privateTimeSecondsProperty = new Property<double>();

    private readonly Property<float> _privateTimeScrollValueProperty = new Property<float>();

    public BuildingIsInProcessContent()
        : base("BuildingsStorePanel/BuildingIsInProcessContent")
    {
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

    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    public Property<bool> TimerVisibleProperty
    {
        get { return _privateTimerVisibleProperty; }
    }

    public bool TimerVisible
    {
        get { return TimerVisibleProperty.GetValue(); }
        set { TimerVisibleProperty.SetValue(value); }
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

    public Property<bool> FreeBoostEnabledProperty
    {
        get { return _privateFreeBoostEnabledProperty; }
    }

    public bool FreeBoostEnabled
    {
        get { return FreeBoostEnabledProperty.GetValue(); }
        set { FreeBoostEnabledProperty.SetValue(value); }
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

    public Property<bool> YesButtonEnabledProperty
    {
        get { return _privateYesButtonEnabledProperty; }
    }

    public bool YesButtonEnabled
    {
        get { return YesButtonEnabledProperty.GetValue(); }
        set { YesButtonEnabledProperty.SetValue(value); }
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

    public Property<double> TimeSecondsProperty
    {
        get { return _privateTimeSecondsProperty; }
    }

    public double TimeSeconds
    {
        get { return TimeSecondsProperty.GetValue(); }
        set
        {
            // Setting TimeSeconds also writes its formatted text, which keeps both bound values in
            // step.
            TimeText = Helper.SecondsToString(value);
            TimeSecondsProperty.SetValue(value);
        }
    }

    public Property<float> TimeScrollValueProperty
    {
        get { return _privateTimeScrollValueProperty; }
    }

    public float TimeScrollValue
    {
        get { return TimeScrollValueProperty.GetValue(); }
        set { TimeScrollValueProperty.SetValue(value); }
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
                PanelManager.ShowBuildingSpeedup(_buildingData.CityId, _buildingData.DestroyKey, true);
                break;
        }
    }

    public void OnCloseClick()
    {
        PanelManager.Back();
    }

    public void FreeBoostClick()
    {
        // No server call is made while nothing is selected or while free acceleration is reported
        // as disabled.
        if (_buildingData == null || _buildingData.FreeAccelerateDisabled())
        {
            return;
        }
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

    #region overrides

    protected override void CreateControls()
    {
        // Set before the first UpdatePanel so that an empty city at opening closes the panel
        // instead of showing the finished state.
        _firstRun = true;
        base.CreateControls();

        UpdatePanel();
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Refreshed every frame, so a finished entry is replaced by the next queued one without
        // reopening the panel.
        UpdatePanel();
    }

    #endregion

    private void UpdatePanel()
    {
        UpdateData();
        UpdateVisualData();
    }

    private void UpdateData()
    {
        var city = CoreBase.Game.User.CurrentCity;

        // An entry with more than 0.1 seconds left is kept, so the panel stays on it even if the
        // queue order changes. Example: with 0.05 seconds left the check falls through and a new
        // entry is picked.
        if (_buildingData != null)
        {
            if (_buildingData.RemainingTime > 0.1f)
            {
                return;
            }
        }

        // The building queue wins: with one building and one removal queued, the building is
        // chosen whenever it is still in the queue.
        if (city.BuildingsQueue.Count > 0)
        {
            _buildingData = CoreBase.Game.User.CurrentCity.BuildingsQueue.First().Value;
            // Level 1 is treated as a new building, any other level as an upgrade.
            _currentProcessType = _buildingData.Level == 1 ? ProcessType.building : ProcessType.upgrade;
            TimerVisible = true;
            CompleteVisible = false;
        }
        else if (city.DestroyQueue.Count > 0)
        {
            // Removal entries do not set the timer flags here; UpdateVisualData sets them on the
            // same pass.
            _buildingData = CoreBase.Game.User.CurrentCity.DestroyQueue.First().Value;
            _currentProcessType = ProcessType.destruction;
        }
        else
        {
            // Only an empty city at opening closes the panel; if the queues empty later, kind none
            // makes UpdateVisualData show the complete state.
            if (_firstRun)
            {
                PanelManager.Back();
            }
            _buildingData = null;
            _currentProcessType = ProcessType.none;
        }

        _firstRun = false;
    }

    private void UpdateVisualData()
    {
        // Skips all property writes while the panel is being torn down.
        if (IsPanelCleaning)
        {
            return;
        }

        // With nothing running, the timer is hidden, the complete state is shown and help is
        // disabled; the title and other properties keep their last values.
        if (_currentProcessType == ProcessType.none)
        {
            TimerVisible = false;
            CompleteVisible = true;
            HelpEnabled = false;
            return;
        }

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

        Description =
            Message.AtThisMomentThereAreAlreadyRunningProcessesYouCanPerformAnotherActionForGoldOrSpeedUpCurrentProcess;
        TimerVisible = true;
        CompleteVisible = false;

        TimeSeconds = _buildingData.RemainingTime;
        // Fraction of elapsed time. Example: TotalTime 600 and RemainingTime 150 give (600 - 150)
        // / 600 = 0.75.
        TimeScrollValue = (float)((_buildingData.TotalTime - _buildingData.RemainingTime) / _buildingData.TotalTime);

        // Help needs a non-removal process, no free boost, an alliance with a positive Id and no
        // existing construct help request for this queue key and city.
        HelpEnabled = _currentProcessType != ProcessType.destruction && !FreeBoostEnabled &&
                      CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id > 0 && IsHelpAvailable;
        // Example: 250 seconds left under a 300-second free-speedup limit enables the free boost.
        FreeBoostEnabled = _buildingData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
        // The yes button is enabled only when neither help nor the free boost is offered.
        YesButtonEnabled = !HelpEnabled && !FreeBoostEnabled;
    }

    public Boolean IsHelpAvailable
    {
        get
        {
            // Requires _buildingData to be set; HelpClick and UpdateVisualData reach it only when
            // an entry is selected.
            return
                !CoreBase.Game.User.ContainsUserHelpRequest(HelpType.Construct, _buildingData.QueueKey,
                                                            _buildingData.CityId);
        }
    }

    public void HelpClick()
    {
        if (_buildingData == null || !IsHelpAvailable)
        {
            return;
        }
        CoreBase.Server.Alliance.RequestConstructHelp(_buildingData.CityId, _buildingData.QueueKey);
    }

    private enum ProcessType
    {
        none,
        building,
        upgrade,
        destruction
    }
}
