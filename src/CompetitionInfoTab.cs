/*
 * Builds the detail tab for one competition, whose timer id comes from the control's Data.
 * CreateControls asks the server for the competition's open info and waits; the Opened event
 * delivers it, and UpdateView then tears down and rebuilds the whole layout: elapsed time, then a
 * scroll holding the picture, points blocks, description and a main block of tasks and rewards.
 * Later presents, status and alliance-join events trigger the same full rebuild, while leaving an
 * alliance sends the player back to the events list. Protected virtual hooks add spacing and
 * separators, several doing nothing here. Clean removes every subscription.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;
using Data;
using UnityEngine;

public class CompetitionInfoTab : DynamicControl
{
    /// <summary>
    /// _scroll and _mainInfoBlock are recreated on each rebuild; _mainInfoBlock is assigned only
    /// after the description, so it is null during the earlier steps of UpdateView.
    /// </summary>
    protected Scroll _scroll = null;
    protected DynamicControl _mainInfoBlock = null;
    /// <summary>
    /// Set by EventOpenHandler; supplies the timer id, rules and checkpoints used on every rebuild.
    /// </summary>
    private CompetitionData _competitionData = null;

    public CompetitionInfoTab() : base("EmptyControlWithBackground")
    {

    }

    /// <summary>
    /// Removes every handler this tab may have added, including the alliance handlers that are only
    /// attached for clan or kingdom competitions; removing a handler that is not attached has no
    /// effect.
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.CompetitionsManager.Opened -= EventOpenHandler;
        CoreBase.Server.Alliance.AllianceAdded -= AllianceAddedHandler;
        CoreBase.Server.Alliance.AllianceRemoved -= AllianceRemovedHandler;

        CoreBase.Server.Competitions.EventUpdatePresents -= CompetitionPresentsUpdateHandler;
        CoreBase.Server.Competitions.EventUpdateStatus -= CompetitionStatusUpdateHandler;
    }

    /// <summary>
    /// Empty hooks like this one, AddAwardSeparator, AddBottomControlsSeparator and AddRuleSpacing
    /// let a subclass insert decoration at fixed points in the layout.
    /// </summary>
    protected virtual void TopBorder()
    {

    }

    protected virtual void AddScrollSpacing()
    {
        _scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7));
    }

    protected virtual void CreateElapsedControl(bool isKingdom)
    {
        AddChild<CompetitionTimeEllapsedControl>();
        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7));
    }

    protected virtual void AddBorderSpacing()
    {
        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
    }

    protected virtual void CreateTopControls(bool isKingdom)
    {
        _scroll.AddChild<CompetitionImageControl>(IoCSetup.Resolve<CompetitionImageControl>());
    }

    protected virtual void AddAwardSeparator(DynamicControl control)
    {
    }

    protected virtual void AddBottomControlsSeparator(DynamicControl control)
    {

    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;

        // If the user has no competition under this id the tab cannot be built, so the events list
        // opens instead and nothing is subscribed.
        var timerId = Data.Get<int>("timerId");

        if (!CoreBase.Game.User.Competitions.ContainsKey(timerId))
        {
            PanelManager.OpenEventsListPanel();
            return;
        }

        // The Opened handler is attached before the request is sent; the view is built only when
        // that event arrives.
        CoreBase.Game.CompetitionsManager.Opened += EventOpenHandler;
        CoreBase.Server.Competitions.GetOpenInfo(timerId);
        CoreBase.Server.Competitions.EventUpdatePresents += CompetitionPresentsUpdateHandler;
        CoreBase.Server.Competitions.EventUpdateStatus += CompetitionStatusUpdateHandler;
    }

    protected virtual void CreateCompetitionDescription(CompetitionData data)
    {
        _scroll.AddChild<CompetitionAllianceDescriptionControl>(IoCSetup.Resolve<CompetitionAllianceDescriptionControl>(data.CompetitionsType, data.IsKingdom));
    }

    protected virtual void AddCompetitionPointsInfo()
    {
        _scroll.AddChild<CompetitionPointsAchieveInfoBlock>();
    }

    protected virtual void AddCompetitionSimpleDescriptionControl()
    {
        _mainInfoBlock.AddChild<CompetitionSimpleDescriptionControl>(new CompetitionSimpleDescriptionControl());
    }

    protected virtual void AddTasksAndAwards()
    {
        AddTasks();

        AddBottomControlsSeparator(_mainInfoBlock);

        _mainInfoBlock.AddChild<CompetitionTitleControl>(new CompetitionTitleControl(Language.DailyCompetitions_Dialog.Reward));

        AddAwards();
    }

    /// <summary>
    /// Adds one titled group of rules; an empty list adds nothing, not even the spacing or the
    /// title.
    /// </summary>
    private void AddTasksBlock(CompetitionTasksListControl block, List<CompetitionData.RuleData> data, CompetitionConditionRuleType type)
    {
        if (data.Count > 0)
        {
            AddRuleSpacing(block, type);

            block.AddChild<CompetitionRuleTitle>(new CompetitionRuleTitle(type));

            foreach (var rule in data)
            {
                block.AddChild<CompetitionTasksListItemControl>(new CompetitionTasksListItemControl(rule.Type, rule.Value));
            }
            AddBottomControlsSeparator(block);
        }
    }

    protected virtual void AddRuleSpacing(CompetitionTasksListControl block, CompetitionConditionRuleType type)
    {
    }

    /// <summary>
    /// Rules with none of the three kingdom conditions go straight into the block first, in their
    /// original order, and the kingdom groups follow in fixed order. Example: rules A (no
    /// condition), B (home), C (enemy), D (no condition) give A, D, then the home title with B,
    /// then the enemy title with C.
    /// </summary>
    private void AddTasks()
    {
        var block = _mainInfoBlock.AddChild<CompetitionTasksListControl>();

        var datas = new List<CompetitionData.RuleData>(_competitionData.Rules);
        var inHomeTasks = new List<CompetitionData.RuleData>();
        var inEnemyTasks = new List<CompetitionData.RuleData>();
        var inHomeAndEnemyTasks = new List<CompetitionData.RuleData>();

        foreach (var data in datas)
        {
            switch (data.ConditionType)
            {
                case CompetitionConditionRuleType.InHomeKingdom:
                    inHomeTasks.Add(data);
                    break;
                case CompetitionConditionRuleType.InEnemyKingdom:
                    inEnemyTasks.Add(data);
                    break;
                case CompetitionConditionRuleType.InHomeAndEnemyKingdom:
                    inHomeAndEnemyTasks.Add(data);
                    break;
                default:
                    block.AddChild<CompetitionTasksListItemControl>(new CompetitionTasksListItemControl(data.Type, data.Value));
                    break;
            }
        }

        AddTasksBlock(block, inHomeTasks, CompetitionConditionRuleType.InHomeKingdom);
        AddTasksBlock(block, inEnemyTasks, CompetitionConditionRuleType.InEnemyKingdom);
        AddTasksBlock(block, inHomeAndEnemyTasks, CompetitionConditionRuleType.InHomeAndEnemyKingdom);
    }

    private void AddAwards()
    {
        // One award list per checkpoint, in the order the checkpoints enumerate.
        foreach (var checkpointItem in _competitionData.CheckPoints)
        {
            var checkpoint = _mainInfoBlock.AddChild<CompetitionAwardsListControl>(new CompetitionAwardsListControl(checkpointItem.Value));
            for (int ii = 0; ii < checkpointItem.Value.Presents.Count; ii++)
            {
                checkpoint.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(checkpointItem.Value.Presents[ii]));
                // Separators go only between presents: three presents get two separators, a single
                // present gets none.
                if (ii < checkpointItem.Value.Presents.Count - 1)
                {
                    AddAwardSeparator(checkpoint);
                }
            }

            AddBottomControlsSeparator(_mainInfoBlock);
        }
    }

    /// <summary>
    /// Rebuilds from scratch each time, reading the type and kingdom flag from the user's current
    /// competition entry but the rules and checkpoints from _competitionData.
    /// </summary>
    private void UpdateView()
    {
        if (_competitionData == null)
        {
            return;
        }

        // The timer id may have been removed since the tab opened.
        if (!CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
        {
            return;
        }

        var data = CoreBase.Game.User.Competitions[_competitionData.TimerId];

        if (data == null)
        {
            return;
        }

        // A non-null _scroll means an earlier build exists; the alliance handlers are detached
        // because the end of this method attaches them again, and without this each rebuild would
        // add another copy.
        if (_scroll != null)
        {
            CoreBase.Server.Alliance.AllianceAdded -= AllianceAddedHandler;
            CoreBase.Server.Alliance.AllianceRemoved -= AllianceRemovedHandler;
            CleanScroll();
            CleanChilds();
        }

        TopBorder();
        AddBorderSpacing();

        CreateElapsedControl(data.IsKingdom);

        _scroll = AddChild<Scroll>();
        CreateTopControls(data.IsKingdom);

        AddScrollSpacing();

        if (data.IsKingdom)
        {
            if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember)
            {
                AddPointsInfo();
            }
            else
            {
                AddKingdomsNotParticipateBlock();
            }
        }
        else if (data.CompetitionsType == CompetitionsType.ClansWar)
        {
            AddCompetitionPointsInfo();
        }

        AddScrollSpacing();

        // Clan or kingdom competitions viewed without an alliance (none, or id 0) get the short
        // description here; the same test below swaps the achievements block for the simple task
        // text.
        if ((data.CompetitionsType == CompetitionsType.ClansWar || data.IsKingdom) && (CoreBase.Game.User.Alliance == null || CoreBase.Game.User.Alliance.Id == 0))
        {
            CreateCompetitionDescription(data);
        }
        else
        {
            AddBigCompetitionDescription(data);
        }

        AddScrollSpacing();

        _mainInfoBlock = _scroll.AddChild<CompetitionMainInfoControl>();

        if ((data.CompetitionsType == CompetitionsType.ClansWar || data.IsKingdom) && (CoreBase.Game.User.Alliance == null || CoreBase.Game.User.Alliance.Id == 0))
        {
            AddCompetitionSimpleDescriptionControl();
        }
        else
        {
            _mainInfoBlock.AddChild<CompetitionAchievementsBlock>(IoCSetup.Resolve<CompetitionAchievementsBlock>());
        }

        AddBottomControlsSeparator(_mainInfoBlock);

        AddTasksAndAwards();
        AddBorderSpacing();

        Update();

        // Only clan and kingdom layouts depend on alliance membership, so only they subscribe to
        // alliance changes.
        if (data.CompetitionsType == CompetitionsType.ClansWar || data.IsKingdom)
        {
            CoreBase.Server.Alliance.AllianceAdded += AllianceAddedHandler;
            CoreBase.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
        }
    }

    /// <summary>
    /// One-shot: the handler removes itself, so later Opened events do not replace the data this
    /// tab shows.
    /// </summary>
    private void EventOpenHandler(CompetitionData competitionData)
    {
        CoreBase.Game.CompetitionsManager.Opened -= EventOpenHandler;
        _competitionData = competitionData;
        UpdateView();
    }

    private void AllianceAddedHandler(AllianceData allianceData)
    {
        UpdateView();
    }

    /// <summary>
    /// Both update handlers ignore their argument and rebuild from the stored data.
    /// </summary>
    private void CompetitionPresentsUpdateHandler(CompetitionData competitionData)
    {
        UpdateView();
    }

    private void CompetitionStatusUpdateHandler(CompetitionData competitionData)
    {
        UpdateView();
    }

    /// <summary>
    /// Leaving an alliance returns to the events list rather than rebuilding the tab.
    /// </summary>
    private void AllianceRemovedHandler()
    {
        PanelManager.OpenEventsListPanel();
    }

    protected virtual void AddPointsInfo()
    {
        _scroll.AddChild<KingdomsCompetitionPointsBlock>(IoCSetup.Resolve<KingdomsCompetitionPointsBlock>());
        AddScrollSpacing();
        _scroll.AddChild<CompetitionPointsAchieveInfoBlock>();
    }

    protected virtual void AddBigCompetitionDescription(CompetitionData data)
    {
        // The bonus items block appears only for kingdom competitions that are active or in
        // preview and whose presents have not yet been received.
        var participatePresent = data.IsKingdom && (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive || CoreBase.Game.CompetitionsManager.KingdomCompetitionIsPreview) && !data.ReceivedPresents;
        _scroll.AddChild<CompetitionDescriptionControl>(IoCSetup.Resolve<CompetitionDescriptionControl>(data.CompetitionsType, data.IsKingdom, participatePresent));
        if (participatePresent)
        {
            AddScrollSpacing();
            _scroll.AddChild<KingdomsCompetitionBonusItemsBlock>(IoCSetup.Resolve<KingdomsCompetitionBonusItemsBlock>());
        }
    }

    protected virtual void AddKingdomsNotParticipateBlock()
    {
        _scroll.AddChild<KingdomsCompetitionIsNotParticipateBlock>(IoCSetup.Resolve<KingdomsCompetitionIsNotParticipateBlock>(false));
    }

    /// <summary>
    /// Expects _scroll to be non-null; UpdateView calls it only in that case.
    /// </summary>
    protected virtual void CleanScroll()
    {
        _scroll.Clean();
        _scroll = null;

        if (_mainInfoBlock != null)
        {
            _mainInfoBlock.Clean();
            _mainInfoBlock = null;
        }
    }
}
