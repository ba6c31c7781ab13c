/*
 * Shows the short task-explanation text for the opened competition and keeps it current. It reads
 * the opened competition from the user state, looks up the matching entry by timer id and picks a
 * localized text by that entry's type. It renders once on creation, then again on each status
 * update and on the first Opened event, and Clean detaches both handlers. Its preferred size
 * follows the measured height of the text.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;

public class CompetitionSimpleDescriptionControl : DynamicControl
{
    private CompetitionData _competitionData;
    private int _messageHeight;

    public CompetitionSimpleDescriptionControl() : base("Competitions/CompetitionSimpleDescriptionControl")
    {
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
    /// Height comes from the widget bounds of the Text transform, truncated to an int (120.9
    /// becomes 120), and is passed as messageHeight before the base size is computed.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            var textTransform = Instance.transform.Find("Text");
            var textBounds = NGUIMath.CalculateRelativeWidgetBounds(textTransform);
            _messageHeight = (int)textBounds.size.y;
            _preferableSizeController.SetParameter("messageHeight", _messageHeight);
            return base.PreferableSize;
        }
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.CompetitionsManager.Opened -= EventOpenedHandler;
        CoreBase.Game.CompetitionsManager.UpdateStatus -= EventUpdateStatusHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Runs before subscribing, so the text appears at once when data is already present and
        // otherwise waits for an event.
        UpdateView();

        CoreBase.Game.CompetitionsManager.Opened += EventOpenedHandler;
        CoreBase.Game.CompetitionsManager.UpdateStatus += EventUpdateStatusHandler;
    }

    private void UpdateView()
    {
        _competitionData = CoreBase.Game.User.CompetitionOpened;

        if (_competitionData == null)
        {
            return;
        }

        // Nothing to show if the opened competition's timer id is missing from the user's
        // competitions.
        if (!CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
        {
            return;
        }

        var data = CoreBase.Game.User.Competitions[_competitionData.TimerId];

        if (data == null)
        {
            return;
        }

        // Only player, clan and kingdom types set a text; any other type keeps whatever was there
        // before.
        switch (data.CompetitionsType)
        {
            case CompetitionsType.PlayerWar:
                Text = Language.DailyCompetitions_Dialog.EarnPointsByCompletingFollowingTasksDependingOnNumberOfCompletedTasksAndAsResultScoredPointsWillChangeSizeOfRewardYouGetAfterCompletionOfCompetition;
                break;
            case CompetitionsType.ClansWar:
                Text = Language.DailyCompetitions_Dialog.EarnPointsByCompletingQuestsSizeOfAwardsWillDependOnTotalPointsEarnedByAllParticipantsOfYourClanInCourseOfTheCompetition;
                break;
            case CompetitionsType.KingdomsInWorldWar:
            case CompetitionsType.KingdomWars:
                Text = Language.DailyCompetitions_Dialog.ThisCompetitionBetweenKingdomsWhichAnyJarl_Task_Text;
                break;
        }
    }

    private void EventUpdateStatusHandler(CompetitionData competitionData)
    {
        UpdateView();
    }

    /// <summary>
    /// Removes itself after the first Opened event; later changes arrive through UpdateStatus.
    /// </summary>
    private void EventOpenedHandler(CompetitionData competitionData)
    {
        CoreBase.Game.CompetitionsManager.Opened -= EventOpenedHandler;
        _competitionData = CoreBase.Game.User.CompetitionOpened;
        UpdateView();
    }
}
