/*
 * Chat header for a running or upcoming competition, with a phase caption in Name and a countdown
 * in TimeValue, both EZData properties. Name is chosen from the stored competition's status.
 * TimeValue is refreshed every frame from the user's current competition entry.
 */
using System.Diagnostics.CodeAnalysis;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1305", Justification = "Dependent on server response.")]
public class CompetitionChatHeader : DynamicControl
{
    private CompetitionData              _competitionData;
    private readonly Property<string>    _privateNameProperty        = new Property<string>();
    private readonly Property<string>    _privateTimeValueProperty   = new Property<string>();

    public CompetitionChatHeader(CompetitionData competitionData)
        : base("ChatPanel/CompetitionChatHeader")
    {
        _competitionData = competitionData;
    }

    public Property<string> NameProperty
    {
        get	{ return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    public Property<string> TimeValueProperty
    {
        get	{ return _privateTimeValueProperty; }
    }

    public string TimeValue
    {
        get { return TimeValueProperty.GetValue(); }
        set { TimeValueProperty.SetValue(value); }
    }

    public void UpdateCompetitionData(CompetitionData competitionData)
    {
        _competitionData = competitionData;
        UpdateName();
    }

    /// <summary>
    /// Only WaitingForStart and Started set a caption; any other status leaves the previous Name in
    /// place.
    /// </summary>
    private void UpdateName()
    {
        if (_competitionData.CompetitionStatus == CompetitionStatus.WaitingForStart)
        {
            Name = Language.DailyCompetitions_Dialog.CompetitionWillStartIn;
        }
        else if (_competitionData.CompetitionStatus == CompetitionStatus.Started)
        {
            Name = Language.KingdomsWar.CompetitionEndsIn;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UpdateName();
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // The stored data serves only as a key: the countdown reads the user's live entry under
        // TimerId. It is left as it is when the game user, the dictionary or the entry is missing.
        if ((_competitionData == null) ||
            (CoreBase.Game.User == null) ||
            CoreBase.Game.User.Competitions == null ||
            !CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
        {
            return;
        }

        var newCompetitionData = CoreBase.Game.User.Competitions[_competitionData.TimerId];
        if (newCompetitionData == null)
        {
            return;
        }

        // RemainingTime is turned into text through Helper.SecondsToString, with a single space as
        // its second argument.
        TimeValue = Helper.SecondsToString(newCompetitionData.RemainingTime, " ");
    }
}
