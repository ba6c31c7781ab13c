/*
 * One clickable row in the competition list, bound to a prefab through observable properties.
 * CreateControls fills the caption, name, icon and status once from the CompetitionData passed in.
 * FrameUpdate then refreshes the remaining-time text every frame until the competition is closed.
 * A click opens the event info panel for the competition's timer id. Press start and end toggle a
 * click effect, which is skipped while another panel is opening.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionListItem : DynamicControl
{
    /// <summary>
    /// Set once in the constructor; every display value is derived from it.
    /// </summary>
    private readonly CompetitionData _competitionData;

    /// <summary>
    /// Stopped and cleared in Clean if set.
    /// </summary>
    private Coroutine _coroutine;

    /// <summary>
    /// Each Property pair below is a value the prefab binds to; setting the plain accessor pushes
    /// the value through the Property.
    /// </summary>
    private readonly Property<int> _privateEventTypeProperty = new Property<int>();

    public Property<int> EventTypeProperty
    {
        get { return _privateEventTypeProperty; }
    }

    public int EventType
    {
        get { return EventTypeProperty.GetValue(); }
        set { EventTypeProperty.SetValue(value); }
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

    private readonly Property<string> _privateNameProperty = new Property<string>();

    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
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

    private readonly Property<int> _privateStatusProperty = new Property<int>();

    public Property<int> StatusProperty
    {
        get { return _privateStatusProperty; }
    }

    public int Status
    {
        get { return StatusProperty.GetValue(); }
        set { StatusProperty.SetValue(value); }
    }

    private readonly Property<string> _privateStatusTextProperty = new Property<string>();

    public Property<string> StatusTextProperty
    {
        get { return _privateStatusTextProperty; }
    }

    public string StatusText
    {
        get { return StatusTextProperty.GetValue(); }
        set { StatusTextProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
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

    private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();

    public Property<Texture2D> IconProperty
    {
        get { return _privateIconProperty; }
    }

    public Texture2D Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIconPropertyVisibleProperty = new Property<bool>();

    public Property<bool> IconPropertyVisibleProperty
    {
        get { return _privateIconPropertyVisibleProperty; }
    }

    public bool IconPropertyVisible
    {
        get { return IconPropertyVisibleProperty.GetValue(); }
        set { IconPropertyVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// The string names the prefab resource this control instantiates.
    /// </summary>
    public CompetitionListItem(CompetitionData competitionData)
        : base("Competitions/CompetitionListItem")
    {
        _competitionData = competitionData;
    }

    /// <summary>
    /// Clears the press effect after opening, so the row does not stay highlighted behind the new
    /// panel.
    /// </summary>
    public void Click()
    {
        PanelManager.OpenEventInfoPanel(_competitionData.TimerId);
        ClickEffectEnable = false;
    }

    public void PressStart()
    {
        // While a panel is opening, a press does not light the row, which avoids feedback for a
        // press that will not open anything.
        if (PanelManager.Instance.IsPanelOpening)
            return;
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public override void Clean()
    {
        // The coroutine reference is cleared after stopping, so a repeated Clean does not stop it
        // again.
        base.Clean();

        if (_coroutine != null)
        {
            CoreBase.Instance.StopCoroutine(_coroutine);
            _coroutine = null;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The enum is stored as an int so the prefab can switch its look on the type.
        EventType = (int)_competitionData.CompetitionsType;
        TimerEnabled = true;
        // The caption is the color tag, the localized type word, then "[-]", which closes the tag.
        var color = ColorForCaption(_competitionData.CompetitionsType);
        switch (_competitionData.CompetitionsType)
        {
            case CompetitionsType.Personal:
                Caption = color + Language.DailyCompetitions_Dialog.Personal + "[-]";
                break;
            case CompetitionsType.Alliance:
                Caption = color + Language.DailyCompetitions_Dialog.Clan + "[-]";
                break;
            case CompetitionsType.AllianceWinners:
            // Both winner types share the "Global" caption and the same color.
            case CompetitionsType.KingdomWinners:
                Caption = color + Language.DailyCompetitions_Dialog.Global + "[-]";
                break;
            default:
                // Unlisted types get only the color tag and its closing, which gives an empty
                // visible caption.
                Caption = color + "[-]";
                break;
        }
        Name = _competitionData.GetCaption();
        // An empty IconUrl skips loading, so IconPropertyVisible keeps its default.
        if (_competitionData.IconUrl.Length > 0)
        {
            Helper.LoadWebTexture(_competitionData.IconUrl, IconProperty, d =>
            {
                // The callback shows the icon only when a texture was actually returned.
                IconPropertyVisible = d != null;
            }, this);
        }
        UpdateStatus(_competitionData);
    }

    /// <summary>
    /// Returns the opening color tag for the caption; subclasses can override it per type. The two
    /// winner types return the same tag.
    /// </summary>
    protected virtual string ColorForCaption (CompetitionsType type)
    {
        switch (type)
        {
            case CompetitionsType.Personal:
                return "[355a1d]";
            case CompetitionsType.Alliance:
                return "[0a439a]";
            case CompetitionsType.AllianceWinners:
            case CompetitionsType.KingdomWinners:
                return "[8b0000]";
            default:
                return "[680a94]";
        }
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // A closed competition keeps the finish-time string set by UpdateStatus instead of a
        // countdown.
        if (_competitionData == null || _competitionData.CompetitionStatus == CompetitionStatus.Closed)
            return;

        // Recomputed every frame from RemainingTime, with a space between the time parts.
        TimeValue = Helper.SecondsToString(_competitionData.RemainingTime, " ");
    }

    /// <summary>
    /// Runs only once, from CreateControls. Status, Description and StatusText do not follow later
    /// status changes.
    /// </summary>
    private void UpdateStatus(CompetitionData competitionData)
    {
        Status = (int)_competitionData.CompetitionStatus;

        if (_competitionData.CompetitionStatus == CompetitionStatus.Closed)
            TimeValue = string.Format("{0:HH}:{0:mm} {0:dd}/{0:MM}/{0:yy}", _competitionData.FinishTime);

        // Preparing shows the time until the start, Active the time until the end, and Closed a
        // completed label.
        if (_competitionData.CompetitionStatus == CompetitionStatus.Preparing)
        {
            Description = Language.DailyCompetitions_Dialog.UntilBeginingOfCompetition;
            StatusText = Language.DailyCompetitions_Dialog.Expected;
        }
        else if (_competitionData.CompetitionStatus == CompetitionStatus.Active)
        {
            Description = Language.DailyCompetitions_Dialog.UntilEndOfCompetition;
            StatusText = Language.DailyCompetitions_Dialog.New;
        }
        else if (_competitionData.CompetitionStatus == CompetitionStatus.Closed)
        {
            Description = Language.DailyCompetitions_Dialog.CompetitionCompleted;
            StatusText = Language.DailyCompetitions_Dialog.Completed;
        }
    }
}
