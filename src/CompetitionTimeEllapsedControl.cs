/*
 * A countdown header for the competition the user currently has open. CreateControls takes
 * CoreBase.Game.User.CompetitionOpened, updates the labels, and subscribes to the manager's Opened
 * and UpdateStatus events. Opened swaps in the newly opened competition once. UpdateStatus reruns
 * UpdateView. Each frame the remaining time is read again from the user's competition dictionary
 * by timer id. Clean detaches both handlers.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionTimeEllapsedControl : DynamicControl
{
    /// <summary>
    /// A snapshot of the opened competition, used only for its TimerId. Live state is always looked
    /// up in User.Competitions.
    /// </summary>
    private CompetitionData _competitionData;

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTimeValueProperty = new Property<string>();

    public Property<string> TimeValueProperty
    {
        get { return _privateTimeValueProperty; }
    }

    public string TimeValue
    {
        get { return TimeValueProperty.GetValue(); }
        set { TimeValueProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateTimerEnabledProperty = new Property<bool>();

    public Property<bool> TimerEnabledProperty
    {
        get { return _privateTimerEnabledProperty; }
    }

    public bool TimerEnabled
    {
        get { return TimerEnabledProperty.GetValue(); }
        set { TimerEnabledProperty.SetValue(value); }
    }

    private readonly Property<string> _privateCaptionProperty = new Property<string>();

    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    public CompetitionTimeEllapsedControl()
        : base("Competitions/CompetitionTimeEllapsedControl")
    {
    }

    /// <summary>
    /// True loads the kingdom variant of the prefab; false loads the same prefab as the
    /// parameterless constructor.
    /// </summary>
    public CompetitionTimeEllapsedControl(bool isKingdom)
        : base(isKingdom ? "Competitions/Kingdom/KingdomCompetitionTimeEllapsedControl" : "Competitions/CompetitionTimeEllapsedControl")
    {
    }

    public override void Clean()
    {
        base.Clean();

        // Removing Opened here also covers the case where EventOpenedHandler never fired.
        CoreBase.Game.CompetitionsManager.Opened -= EventOpenedHandler;
        CoreBase.Game.CompetitionsManager.UpdateStatus -= EventUpdateStatusHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // May be null. UpdateView and FrameUpdate then do nothing until Opened supplies a
        // competition.
        _competitionData = CoreBase.Game.User.CompetitionOpened;

        UpdateView();
        CoreBase.Game.CompetitionsManager.Opened += EventOpenedHandler;
        CoreBase.Game.CompetitionsManager.UpdateStatus += EventUpdateStatusHandler;
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        // Each null or missing-key case exits, so a competition dropped from the dictionary stops
        // the timer without errors.
        if (_competitionData == null || CoreBase.Game.User == null || CoreBase.Game.User.Competitions == null ||     !CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId)) 
            return;

        var info = CoreBase.Game.User.Competitions[_competitionData.TimerId];
        if (info == null)
            return;

        // Reads RemainingTime from the dictionary entry, not from the _competitionData snapshot.
        TimeValue = Helper.SecondsToString(info.RemainingTime, " ");
    }

    private void UpdateView()
    {
        if (_competitionData == null) return;

        // A timer id that is no longer in the user's competitions sends the user back to the
        // events list.
        if (!CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
        {
            PanelManager.OpenEventsListPanel();
            return;
        }

        var competition = CoreBase.Game.User.Competitions[_competitionData.TimerId];
        if (competition == null)
            return;

        // The timer shows only while the competition is active or preparing.
        TimerEnabled = competition.CompetitionStatus == CompetitionStatus.Active ||
                       competition.CompetitionStatus == CompetitionStatus.Preparing;

        // Closed sets Caption, while the active and preparing states set Text, so those states
        // leave Caption unchanged.
        if (competition.CompetitionStatus == CompetitionStatus.Closed)
            Caption = Language.DailyCompetitions_Dialog.CompetitionCompleted;
        else if (competition.CompetitionStatus == CompetitionStatus.Active)
            Text = Language.DailyCompetitions_Dialog.TillEndOfCompetitionLeft;
        else if (competition.CompetitionStatus == CompetitionStatus.Preparing)
            Text = Language.DailyCompetitions_Dialog.CompetitionWillStartIn;
    }

    private void EventUpdateStatusHandler(CompetitionData v)
    {
        UpdateView();
    }

    private void EventOpenedHandler(CompetitionData v)
    {
        // One-shot: only the first Opened event after creation replaces the tracked competition.
        CoreBase.Game.CompetitionsManager.Opened -= EventOpenedHandler;

        _competitionData = CoreBase.Game.User.CompetitionOpened;

        UpdateView();
    }
}
