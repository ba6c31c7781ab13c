/*
 * Chat header for a finished competition, built from the
 * ChatPanel/CompetitionChatHeaderWithoutTime template; its only text is the EZData Name property.
 */
using System.Diagnostics.CodeAnalysis;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1305", Justification = "Dependent on server response.")]
public class CompetitionChatEndHeader : DynamicControl
{
    private CompetitionData              _competitionData;
    private readonly Property<string>    _privateNameProperty        = new Property<string>();

    public CompetitionChatEndHeader()
        : base("ChatPanel/CompetitionChatHeaderWithoutTime")
    {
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

    /// <summary>
    /// Name is set once the controls exist, to the localized competition-completed text, and
    /// nothing here changes it later.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        Name = Language.DailyCompetitions_Dialog.CompetitionCompleted;
    }
}
