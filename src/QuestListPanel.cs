/*
 * Lists the user's quests in a captioned panel. Controls are laid out once inside a background,
 * and UpdateQuests then rebuilds the scroll: the recommended quest, up to five completed quests,
 * and, for each category, its quests that are not completed. Every QuestManager change schedules
 * one deferred rebuild. Borders, icons and spacing come from an IQuestListPanelHelper resolved
 * through IoC. Subclasses hook into the completed list and the spacing through virtual methods.
 */
using System.Collections.Generic;
using DictionaryInfo;

public class QuestListPanel : CaptionPanel
{
    /// <summary>
    /// Quest id that is left out of both the completed section and the category sections.
    /// </summary>
    private const int ManualProfileSetupQuestId = 986;

    /// <summary>
    /// Filled only by subclasses through AddcompletedQuestToList, and emptied in Clean.
    /// </summary>
    protected List<QuestListItem> CompletedQuestsList;

    protected Scroll _scroll;

    private DynamicControl _background;
    private QuestListItem _recommended;
    private DynamicControl _recommendedSeparator;
    private DynamicControl _message;

    private IQuestListPanelHelper _helper;   

    public QuestListPanel()
    {        
    }

    public event EmptyHandler Created;

    protected override void CreateControls()
    {
        base.CreateControls();

        _helper = IoCSetup.Resolve<IQuestListPanelHelper>();

        DontCleanPanel = true;
        Caption = Language.Quests_Dialog.Win_Name;

        PrepareControls();        
        UpdateQuests();

        CoreBase.Game.QuestManager.Changed += QuestManagerOnChanged;

        // Raised after the first build, so subscribers see a filled list.
        if (Created != null)
        {
            Created.Invoke();
        }
    }

    public override void Clean()
    {
        base.Clean();

        if (CompletedQuestsList != null)
        { 
            CompletedQuestsList.Clear();
        }

        CoreBase.Game.QuestManager.Changed -= QuestManagerOnChanged;
    }

    private void QuestManagerOnChanged(Data.QuestEventData questEventData, QuestChangedType type)
    {
        // Stopping the pending wait under the same key first means a burst of changes within a
        // frame causes only one rebuild.
        Helper.StopWait("QuestListPanel.QuestManagerOnChanged");
        Helper.Wait1Frame(UpdateQuests, "QuestListPanel.QuestManagerOnChanged");
    }

    private void PrepareControls()
    {
        _background = AddChild(new BackgroundControl());
        _helper.AddTopBorder(_background);
        _helper.AddRecommendedQuest(_background);
        _recommendedSeparator = _helper.AddRecommendedSeparator(_background);
        _message = _background.AddChild(new QuestsFinishedMessageBlock());
        _message.Visible = false;
        _scroll = _background.AddChild(new Scroll());
        _helper.AddBottomBorder(_background);
    }

    private void UpdateQuests()
    {
        // The deferred call can run after the game or user is gone, so it returns early then.
        if (CoreBase.Game == null || CoreBase.Game.User == null)
        { 
            return;
        }

        // When every quest is finished, the scroll is hidden, the message is shown, and nothing is
        // rebuilt.
        if (CoreBase.Game.User.Quests.IsAllQuestsFinished)
        {
            _scroll.Visible = false;
            _message.Visible = true;
            return;
        }

        // The scroll position is saved and updates are locked for the whole rebuild; both are
        // undone at the end.
        _scroll.SavePosition(string.Empty);
        LockUpdate(true);
        
        CleanCompletedList();

        CurrentQuests quests = CoreBase.Game.User.Quests;

        if (quests.Recommended != null)
        {
            bool isCompleted = quests.GetQuestStatus(quests.Recommended.Id) == QuestStatus.Completed;

            // An existing recommended item is refreshed in place; otherwise one is created and
            // added to the background together with the separator.
            if (_recommended != null)
            {
                _recommended.SetContent(quests.Recommended, isCompleted, false, string.Empty);
            }
            else
            {
                _recommended = 
                    _background.AddChild(IoCSetup.Resolve<QuestListItem>(quests.Recommended, isCompleted), _recommendedSeparator);
            }
        }

        // The scroll is emptied on every rebuild, so all list items are recreated.
        _scroll.CleanChilds();

        List<QuestBase> completedQuests = new List<QuestBase>(quests.Completed);

        // Manual profile setup quest should not be displayed as completed
        for (int i = completedQuests.Count - 1; i >= 0; i--)
        {
            if (completedQuests[i].Id == ManualProfileSetupQuestId)
            {
                completedQuests.RemoveAt(i);
                // Only the first match from the end is removed; the id check in the loop below
                // skips any other copies.
                break;
            }
        }

        if (completedQuests.Count > 0)
        {
            _scroll.AddChild(new QuestListCategory(Language.Quests_Dialog.Done, _helper.completedIconName, true));            
            _scroll.AddChild(new VBorderSpacingControl(_helper.spaceBetweenItems));

            int counter = 0;

            foreach (QuestBase quest in completedQuests)
            {
                // Example: with 8 completed quests, only the first 5 are shown.
                if (counter == 5)
                {
                    break;
                }

                if (quest.Id == ManualProfileSetupQuestId)
                {
                    continue;
                }
            
                counter++;
                // True only for the fifth shown item.
                bool last = counter == 5;
                QuestListItem item = 
                    IoCSetup.Resolve<QuestListItem>(quest, true, true, _helper.completedIconName);
                AddcompletedQuestToList(item);
                _scroll.AddChild(item);
                AddLastSpacing(last);
            }
        }

        // Goes through every QuestCategory value; a category with no uncompleted quest adds
        // nothing.
        System.Array categories = System.Enum.GetValues(typeof(QuestCategory));
        for (int index = 0; index < categories.Length; index++)
        {
            QuestCategory category = (QuestCategory)categories.GetValue(index);
            ICollection<QuestBase> collection = quests[category];

            int notCompletedCount = 0;

            foreach (QuestBase quest in collection)
            {
                if (CoreBase.Game.User.Quests.GetQuestStatus(quest.Id) != QuestStatus.Completed)
                {
                    notCompletedCount++;
                }
            }

            if (notCompletedCount == 0)
            {
                continue;
            }

            // A category with no configured icon gets an empty icon name.
            string categoryIconName = _helper.categoryIconNames.ContainsKey(category) ? 
                _helper.categoryIconNames[category] : string.Empty;

            // The category title is picked by the enum's integer value.
            _scroll.AddChild(new QuestListCategory((string)Language.Quests_Dialog.QuestsCategory[(int)category], 
                categoryIconName, false));
            _scroll.AddChild(new VBorderSpacingControl(_helper.spaceBetweenItems));

            int counter = 0;

            foreach (QuestBase quest in collection)
            {
                if (CoreBase.Game.User.Quests.GetQuestStatus(quest.Id) == QuestStatus.Completed)
                {
                    continue;
                }
                
                if (quest.Id == ManualProfileSetupQuestId)
                {
                    continue;
                }

                counter++;
                // The counter counts only shown quests, while collection.Count includes completed
                // ones. Example: a category of 4 quests with none completed marks the fourth as
                // last.
                bool last = counter == collection.Count;

                _scroll.AddChild(
                    IoCSetup.Resolve<QuestListItem>(quest, true, false, categoryIconName));

                AddLastSpacing(last);
            }
        }

        _scroll.RestorePosition(string.Empty);
        LockUpdate(false);
    }

    /// <summary>
    /// The subclasses may have different log for clearing quest list
    /// </summary>
    protected virtual void CleanCompletedList()
    {
    }

    /// <summary>
    /// The subclasses may have different log for adding quest to list
    /// </summary>
    /// <param name="quest"></param>
    protected virtual void AddcompletedQuestToList(QuestListItem quest)
    {
    }

    /// <summary>
    /// The base version ignores isLast and always adds one spacer.
    /// </summary>
    protected virtual void AddLastSpacing(bool isLast)
    {
        _scroll.AddChild(new VBorderSpacingControl(_helper.spaceBetweenItems));
    }
}
