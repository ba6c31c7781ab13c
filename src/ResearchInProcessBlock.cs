/*
 * Info block for one queued research, showing its title, its remaining time and which speed-up
 * actions are open. The constructor builds the title once. FrameLateUpdate then recomputes the
 * time text and the free-boost, help and complete flags from the held ResearchData every frame.
 * The click handlers send requests keyed by that research's QueueKey, and UpdateData lets the
 * owning dialog swap in other data without rebuilding the block.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class ResearchInProcessBlock : DynamicControl
{
    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    public EZData.Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }
    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();
    public EZData.Property<string> TimeTextProperty
    {
        get { return _privateTimeTextProperty; }
    }
    public string TimeText
    {
        get { return TimeTextProperty.GetValue(); }
        set { TimeTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateFreeBoostEnabledProperty = new EZData.Property<bool>();
    public EZData.Property<bool> FreeBoostEnabledProperty
    {
        get { return _privateFreeBoostEnabledProperty; }
    }
    public bool FreeBoostEnabled
    {
        get { return FreeBoostEnabledProperty.GetValue(); }
        set { FreeBoostEnabledProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateCompleteVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> CompleteVisibleProperty
    {
        get { return _privateCompleteVisibleProperty; }
    }
    public bool CompleteVisible
    {
        get { return CompleteVisibleProperty.GetValue(); }
        set { CompleteVisibleProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateHelpEnabledProperty = new EZData.Property<bool>();
    public EZData.Property<bool> HelpEnabledProperty
    {
        get { return _privateHelpEnabledProperty; }
    }
    public bool HelpEnabled
    {
        get { return HelpEnabledProperty.GetValue(); }
        set { HelpEnabledProperty.SetValue(value); }
    }

    /// <summary>
    /// Research shown by this block; every frame update and handler reads it, and only UpdateData
    /// replaces it.
    /// </summary>
    protected Data.ResearchData _researchData;


    public ResearchInProcessBlock(Data.ResearchData data) : base("BuildingsStorePanel/InfoBlock")
    {
        _researchData = data;
        // The research name is picked by the integer value of the research type, then combined
        // with the level in the localized format string.
        Title = string.Format(Language.SpeedUpProcess_Dialog.ResearchIsImprovedUpToLevel, Language.Researches.Name[(int)data.Research.Type], data.Level);
    }


    protected override void FrameLateUpdate()
    {
        base.FrameLateUpdate();
        TimeText = Helper.SecondsToString(_researchData.RemainingTime, " ");
        // Free completion is offered only strictly below the threshold: with a 300 second
        // threshold, 200 seconds left enables it, while 300 does not.
        FreeBoostEnabled = _researchData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
        // Help is offered only when free completion is not, the user's alliance exists with a
        // positive Id, and no help request for this queue key is pending.
        HelpEnabled = !FreeBoostEnabled && CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id > 0 && IsHelpAvailable;
        // 0.1 seconds or less counts as done; nothing here ever sets CompleteVisible back to
        // false.
        if (_researchData.RemainingTime <= 0.1f)
        {
            CompleteVisible = true;
        }
    }

    public void UpdateData(Data.ResearchData data)
    {
        // The same instance needs nothing. The title keeps its constructor text either way; only
        // the per-frame values follow the new data.
        if (_researchData != null && _researchData == data)
        {
            return;
        }

        _researchData = data;
    }

    /////////////////////////////////////////////////
    // HANDLERS ////////////////////////////////////
    /////////////////////////////////////////////////

    public void OnFreeBoostClick()
    {
        if (_researchData == null || _researchData.FreeAccelerateDisabled())
        {
            return;
        }

        CoreBase.Server.Research.Complete(_researchData.QueueKey);
    }

    public void OnSpeedupClick()
    {
        if (_researchData == null)
        {
            return;
        }

        PanelManager.ShowResearchSpeedup(_researchData.QueueKey);
    }

    public void HelpClick()
    {
        if (!IsHelpAvailable)
        {
            return;
        }

        CoreBase.Server.Alliance.RequestResearchHelp(_researchData.QueueKey);
    }

    public bool IsHelpAvailable
    {
        get { return !CoreBase.Game.User.ContainsUserHelpRequest(HelpType.ResearchUpgrade, _researchData.QueueKey); }
    }

}
