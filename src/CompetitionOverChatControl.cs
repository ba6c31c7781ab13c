/*
 * Chat footer for a competition that has closed, with EZData properties for a caption, the finish
 * time and a notice that messages can no longer be sent. All three are filled once in
 * CreateControls from the data passed to the constructor.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionOverChatControl : DynamicControl
{
    private CompetitionData           _competitionData;
    private readonly Property<string> _privateNameProperty      = new Property<string>();
    private readonly Property<string> _privateTimeValueProperty = new Property<string>();
    private readonly Property<string> _privateOverValueProperty = new Property<string>();

    public CompetitionOverChatControl(CompetitionData competitionData) : base("ChatPanel/CompetitionOverChatControl")
    {
        _competitionData = competitionData;
    }

    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    public Property<string> TimeValueProperty
    {
        get { return _privateTimeValueProperty; }
    }

    public string TimeValue
    {
        get { return TimeValueProperty.GetValue(); }
        set { TimeValueProperty.SetValue(value); }
    }

    public Property<string> OverValueProperty
    {
        get { return _privateOverValueProperty; }
    }

    public string OverValue
    {
        get { return OverValueProperty.GetValue(); }
        set { OverValueProperty.SetValue(value); }
    }

    /// <summary>
    /// Only stores the new data; the texts are set in CreateControls, so data passed afterwards
    /// does not change them.
    /// </summary>
    public void UpdateCompetitionData(CompetitionData competitionData)
    {
        _competitionData = competitionData;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // TimeValue is filled only for an Ended competition, as the hours and minutes of
        // FinishTime followed by its day, month and two-digit year; otherwise it stays unset.
        if (_competitionData.CompetitionStatus == CompetitionStatus.Ended)
        {
            TimeValue = string.Format("{0:HH}:{0:mm} {0:dd}/{0:MM}/{0:yy}", _competitionData.FinishTime);
        }

        Name = Language.KingdomsWar.CompetitionEndedAt;
        OverValue = Language.KingdomsWar.YouCantLongerSendMessagesChat;
    }
}
