/*
 * Shows the header for a group of kingdom-conditioned rules, choosing a localized title from the
 * condition type passed in; any other condition type leaves the title unset.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

public class CompetitionRuleTitle : DynamicControl
{
    /// <summary>
    /// Fixed at construction and read once in CreateControls, so showing a different type needs a
    /// new control.
    /// </summary>
    private readonly CompetitionConditionRuleType _ruleType;

    public CompetitionRuleTitle(CompetitionConditionRuleType ruleType) : base("Competitions/CompetitionRuleTitle")
    {
        _ruleType = ruleType;
    }

    public EZData.Property<string> TitleProperty { get; } = new EZData.Property<string>();
    public string Title
    {
        get
        {
            return TitleProperty.GetValue();
        }
        set
        {
            TitleProperty.SetValue(value);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        switch (_ruleType)
        {
            case CompetitionConditionRuleType.InHomeKingdom:
                Title = Language.KingdomsWar.InHomeKingdom;
                break;
            case CompetitionConditionRuleType.InEnemyKingdom:
                Title = Language.KingdomsWar.InEnemyKingdom;
                break;
            case CompetitionConditionRuleType.InHomeAndEnemyKingdom:
                Title = Language.KingdomsWar.InHomeAndEnemyKingdoms;
                break;
        }
    }
}
