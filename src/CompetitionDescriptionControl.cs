/*
 * Shows the long explanatory text for the opened competition, picking a localized paragraph by the
 * competition type given at construction, and reports a preferred size that follows the rendered
 * text height.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;

public class CompetitionDescriptionControl : DynamicControl
{
    private int _messageHeight;
    private readonly CompetitionsType _competitionsType;

    /// <summary>
    /// Only competitionsType is stored; prefabName lets a caller load a different prefab with the
    /// same logic.
    /// </summary>
    public CompetitionDescriptionControl(CompetitionsType competitionsType, bool isKingdom, bool isPresent,
        string prefabName = "Competitions/CompetitionDescriptionControl") : base(prefabName)
    {
        _competitionsType = competitionsType;
    }

    public EZData.Property<string> TextProperty { get; } = new EZData.Property<string>();
    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }
        set
        {
            TextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Measures on every read: the Text label's current height is rounded (183.6 becomes 184) and
    /// handed to the size controller as messageHeight before the base size is computed, so the
    /// result follows whatever height the label has when asked.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            var textTransform = Instance.transform.Find("Text");
            var textLabel = textTransform.GetComponent<UILabel>();
            _messageHeight = Mathf.RoundToInt(textLabel.localSize.y);
            _preferableSizeController.SetParameter("messageHeight", _messageHeight);
            return base.PreferableSize;
        }
    }

    protected CompetitionsType CompetitionsType
    {
        get
        {
            return _competitionsType;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Nothing is written until the opened competition is available; with no data the text is
        // left unset.
        var data = CoreBase.Game.User.CompetitionOpened;

        if (data == null)
        {
            return;
        }

        switch (_competitionsType)
        {
            case CompetitionsType.PlayerWar:
                Text = Language.DailyCompetitions_Dialog.ThisIsAPersonalCompetitionConductedBetweenAllJarlsMeaningOfCompetitionIsSimpleAllJarlsCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPoints;
                break;
            case CompetitionsType.ClansWar:
                Text = Language.DailyCompetitions_Dialog.ThisClanCompetitionConductedAmongAllClansMeaningOfCompetitionIsSimpleAllClansAreCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPointsPleaseNoteThatThisCompetitionMayParticipateOnlyClan;
                break;
            // Both kingdom variants share one paragraph; types not listed leave the text unset.
            case CompetitionsType.KingdomsInWorldWar:
            case CompetitionsType.KingdomWars:
                Text = Language.DailyCompetitions_Dialog.ThisCompetitionBetweenKingdomsWhichAnyJarl_Text;
                break;
            case CompetitionsType.None:
                Text = "@@";
                break;
        }
    }
}
