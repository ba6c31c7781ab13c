/*
 * One row of the research queue list, bound to a single queue entry. EZData properties expose
 * progress, title, icon and button state to the prefab. The click methods send speedup,
 * free-complete or help requests for the entry's queue key, and FrameUpdate recomputes the
 * progress values every frame.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ResearchQueueItem : DynamicControl
{
    /// <summary>
    /// Queue entry this row shows; every click and frame update reads it.
    /// </summary>
    private readonly Data.ResearchData _rqdata;

    public ResearchQueueItem(Data.ResearchData rqdata)
        : base("Research/ResearchQueueItem")
    {
        _rqdata = rqdata;
    }

    #region Properties

    /// <summary>
    /// Each bindable value uses this pattern: a private Property field exposed through a getter,
    /// plus a plain property that wraps GetValue and SetValue.
    /// </summary>
    private readonly Property<float> _privateScrollValueProperty = new Property<float>();
    public Property<float> ScrollValueProperty
    {
        get { return _privateScrollValueProperty; }
    }

    /// <summary>
    /// Fraction of the research done, set each frame in FrameUpdate.
    /// </summary>
    public float ScrollValue
    {
        get { return ScrollValueProperty.GetValue(); }
        set { ScrollValueProperty.SetValue(value); }
    }

    private readonly Property<string> _privateProgressValueProperty = new Property<string>();
    public Property<string> ProgressValueProperty
    {
        get { return _privateProgressValueProperty; }
    }

    /// <summary>
    /// Remaining time as text, set each frame.
    /// </summary>
    public string ProgressValue
    {
        get { return ProgressValueProperty.GetValue(); }
        set { ProgressValueProperty.SetValue(value); }
    }

    private readonly Property<string> _privateSpeedUpBtnTextProperty = new Property<string>();
    public Property<string> SpeedUpBtnTextProperty
    {
        get { return _privateSpeedUpBtnTextProperty; }
    }

    /// <summary>
    /// Label of the paid speedup button, set once in CreateControls.
    /// </summary>
    public string SpeedUpBtnText
    {
        get { return SpeedUpBtnTextProperty.GetValue(); }
        set { SpeedUpBtnTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateResearchTitleProperty = new Property<string>();
    public Property<string> ResearchTitleProperty
    {
        get { return _privateResearchTitleProperty; }
    }

    /// <summary>
    /// Localized research name, set once in CreateControls.
    /// </summary>
    public string ResearchTitle
    {
        get { return ResearchTitleProperty.GetValue(); }
        set { ResearchTitleProperty.SetValue(value); }
    }

    private readonly Property<Texture2D> _privateCurrentResearchImageProperty = new Property<Texture2D>();
    public Property<Texture2D> CurrentResearchImageProperty
    {
        get { return _privateCurrentResearchImageProperty; }
    }

    public Texture2D CurrentResearchImage
    {
        get { return CurrentResearchImageProperty.GetValue(); }
        set { CurrentResearchImageProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateHelpEnabledProperty = new Property<bool>();
    public Property<bool> HelpEnabledProperty
    {
        get { return _privateHelpEnabledProperty; }
    }

    /// <summary>
    /// Recomputed each frame in FrameUpdate from the free-speedup state, alliance membership and
    /// any open help request.
    /// </summary>
    public bool HelpEnabled
    {
        get { return HelpEnabledProperty.GetValue(); }
        set { HelpEnabledProperty.SetValue(value); }
    }

    private readonly Property<string> _privateFreeSpeedUpBtnTextProperty = new Property<string>();
    public Property<string> FreeSpeedUpBtnTextProperty
    {
        get { return _privateFreeSpeedUpBtnTextProperty; }
    }

    public string FreeSpeedUpBtnText
    {
        get { return FreeSpeedUpBtnTextProperty.GetValue(); }
        set { FreeSpeedUpBtnTextProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateFreeSpeedupEnabledProperty = new Property<bool>();
    public Property<bool> FreeSpeedupEnabledProperty
    {
        get { return _privateFreeSpeedupEnabledProperty; }
    }

    /// <summary>
    /// True while the remaining time is below the free speedup threshold.
    /// </summary>
    public bool FreeSpeedupEnabled
    {
        get { return FreeSpeedupEnabledProperty.GetValue(); }
        set { FreeSpeedupEnabledProperty.SetValue(value); }
    }

    #endregion

    #region Binding

    public void SpeedUpBtnClick()
    {
        if (_rqdata == null) return;

        PanelManager.ShowResearchSpeedup(_rqdata.QueueKey);
    }

    public void FreeSpeedUpBtnClick()
    {
        // Does nothing when the entry reports free acceleration disabled.
        if (_rqdata == null || _rqdata.FreeAccelerateDisabled()) return;

        CoreBase.Server.Research.Complete(_rqdata.QueueKey);
    }

    public void HelpClick()
    {
        CoreBase.Server.Alliance.RequestResearchHelp(_rqdata.QueueKey);
    }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();

        SpeedUpBtnText = Language.Common.SpeedUp;
        FreeSpeedUpBtnText = Language.Common.FreeOfCharge;

        // Title is the localized name indexed by the research type's number.
        ResearchTitle = (string)Language.Researches.Name[(int)_rqdata.Research.Type];
        SetImage(CurrentResearchImageProperty, DataHelper.GetResearchIcon(CoreBase.Game.Dictionary.Research[_rqdata.Research.Type]));
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Frame update is skipped while the entry, game or user is missing.
        if (_rqdata == null || !CoreBase.Game || CoreBase.Game.User == null) return;

        FreeSpeedupEnabled = _rqdata.RemainingTime < DataHelper.GetFreeSpeedupSeconds();

        // Help requires no free speedup, an alliance with Id above 0, and no open help request for
        // this queue key.
        HelpEnabled = !FreeSpeedupEnabled &&
            CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id > 0 &&
            !CoreBase.Game.User.ContainsUserHelpRequest(HelpType.Research, _rqdata.QueueKey);

        ProgressValue = Helper.SecondsToString(_rqdata.RemainingTime, " ");
        // For example, total 1200 s with 300 s remaining gives 0.75.
        ScrollValue = (_rqdata.TotalTime - _rqdata.RemainingTime) / _rqdata.TotalTime;
    }
}
