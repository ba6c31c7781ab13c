/*
 * Keeps the client's quest state: a status for each quest id, where any id with no entry counts as
 * Active, plus lists derived from the game's quest dictionary. CompleteQuests and CloseQuests
 * record statuses and then call Update. Update recomputes the recommended quest, then the
 * completed list, then the per-category lists. That order matters because the category pass leaves
 * out the current Recommended quest. Update does nothing until the game dictionary and its quests
 * exist, so until then the derived lists keep their previous values.
 */
using System.Collections.Generic;

public class CurrentQuests
{
    /// <summary>
    /// Caps each category list in UpdateCategoryQuests. Those lists hold both Active and Completed
    /// quests, not only completed ones.
    /// </summary>
    public const int MAX_COMPLETE_QUESTS_COUNT = 5;
    public CurrentQuests()
    {
        Completed = new System.Collections.ObjectModel.Collection<DictionaryInfo.QuestBase>();
        InitCategoryQuestsDictionary();
    }
    public DictionaryInfo.QuestBase Recommended { get; private set; }
    public ICollection<DictionaryInfo.QuestBase> Completed { get; private set; }

    private readonly Dictionary<int, QuestStatus> _questStatuses = new Dictionary<int, QuestStatus>();
    public Dictionary<int, QuestStatus> QuestStatuses { get { return _questStatuses; } }
    
    private Dictionary<QuestCategory, ICollection<DictionaryInfo.QuestBase>> _categoryQuests;

    /// <summary>
    /// Every Update replaces the lists, so a collection obtained from this indexer earlier is not
    /// refreshed afterwards.
    /// </summary>
    public ICollection<DictionaryInfo.QuestBase> this[QuestCategory category]
    {
        get
        {
            return _categoryQuests[category];
        }
    }

    /// <summary>
    /// Looks only at the category lists and ignores Recommended, so this can be true while a
    /// recommended quest is still set.
    /// </summary>
    public bool IsAllQuestsFinished
    {
        get
        {
            foreach (QuestCategory category in System.Enum.GetValues(typeof(QuestCategory)))
            {
                ICollection<DictionaryInfo.QuestBase> categoryQuests;

                if (_categoryQuests.TryGetValue(category, out categoryQuests) && categoryQuests.Count != 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    private void InitCategoryQuestsDictionary()
    {
        _categoryQuests = new Dictionary<QuestCategory, ICollection<DictionaryInfo.QuestBase>>();

        foreach (QuestCategory category in System.Enum.GetValues(typeof(QuestCategory)))
        {
            // Every enum value gets an empty list, so both the indexer and the Add in
            // UpdateCategoryQuests find a key for any category.
            _categoryQuests[category] = new List<DictionaryInfo.QuestBase>();
        }
    }

    public void CompleteQuests(IEnumerable<int> questIds)
    {
        foreach (int questId in questIds)
        {
            QuestStatuses[questId] = QuestStatus.Completed;
        }

        Update();
    }

    public void CloseQuests(IEnumerable<int> questIds)
    {
        foreach (int questId in questIds)
        {
            QuestStatuses[questId] = QuestStatus.Closed;
        }

        Update();
    }

    public QuestStatus GetQuestStatus(int id)
    {
        QuestStatus status;
        // Ids with no recorded status are treated as Active.
        return QuestStatuses.TryGetValue(id, out status) ? status : QuestStatus.Active;
    }

    public void Update()
    {
        if (CoreBase.Game.Dictionary == null || CoreBase.Game.Dictionary.Quests == null)
        {
            return;
        }

        UpdateRecommendedQuest();
        UpdateCompletedQuests();
        UpdateCategoryQuests();
    }

    private void UpdateRecommendedQuest()
    {
        // Only quests with a positive RecommendedSortId are candidates. They are sorted ascending
        // and the first one that is enabled and Active wins. For example, with sort ids 1
        // (Completed) and 3 (Active), the quest with 3 is chosen. If no candidate qualifies,
        // Recommended stays null.
        var list = new List<DictionaryInfo.QuestBase>();
        foreach (DictionaryInfo.QuestBase dictQuest in CoreBase.Game.Dictionary.Quests.Values)
        {
            if (dictQuest.RecommendedSortId > 0)
            {
                list.Add(dictQuest);
            }
        }
        list.Sort((i1, i2) => i1.RecommendedSortId.CompareTo(i2.RecommendedSortId));

        Recommended = null;

        for (int i = 0; i < list.Count; ++i)
        {
            DictionaryInfo.QuestBase item = list[i];
            bool isEnabled = item.Enabled;
            bool isActive = GetQuestStatus(item.Id) == QuestStatus.Active;

            if (isEnabled && isActive)
            {
                Recommended = item;
                break;
            }
        }
    }

    private void UpdateCompletedQuests()
    {
        // A new collection is built each time. It holds enabled quests whose status is Completed,
        // in SortId order; Closed quests are left out.
        Completed = new List<DictionaryInfo.QuestBase>();

        DictionaryInfo.Dictionary dict = CoreBase.Game.Dictionary;
        var list = new List<DictionaryInfo.QuestBase>(dict.Quests.Values);
        list.Sort((item1, item2) => item1.SortId.CompareTo(item2.SortId));
        for (int i = 0; i < list.Count; ++i)
        {
            DictionaryInfo.QuestBase quest = list[i];           
            bool isEnabled = quest.Enabled;
            bool isComplete = GetQuestStatus(quest.Id) == QuestStatus.Completed;

            if (isEnabled && isComplete)
            {
                Completed.Add(quest);
            }
        }
    }

    private void UpdateCategoryQuests()
    {
        InitCategoryQuestsDictionary();

        DictionaryInfo.Dictionary dict = CoreBase.Game.Dictionary;
        var list = new List<DictionaryInfo.QuestBase>(dict.Quests.Values);
        list.Sort((item1, item2) => item1.SortId.CompareTo(item2.SortId));

        for (int i = 0; i < list.Count; ++i)
        {
            DictionaryInfo.QuestBase quest = list[i];
            // Quest ids 975 and 986 are never placed in a category list.
            if (quest.Id == 975)
            {
                continue;
            }
            bool isEnabled = quest.Enabled;
            bool isReady = (GetQuestStatus(quest.Id) == QuestStatus.Active ||
                            GetQuestStatus(quest.Id) == QuestStatus.Completed);
            // This compares references, so it relies on Recommended having been set from the same
            // dictionary objects during this Update.
            bool isNotRecommended = quest != Recommended;

            if (!isEnabled || !isReady || !isNotRecommended || quest.Id == 986)
            {
                continue;
            }

            ICollection<DictionaryInfo.QuestBase> categoryQuests = _categoryQuests[quest.Category];

            // Once a category holds five quests, later quests of that category are skipped.
            // Because the list is sorted by SortId, the lowest SortIds are the ones kept.
            if (categoryQuests.Count == MAX_COMPLETE_QUESTS_COUNT)
            {
                continue;
            }

            categoryQuests.Add(quest);
        }
    }
    /// <summary>
    /// Counts Closed and Completed entries in the status map, including ids that are missing from
    /// the game dictionary.
    /// </summary>
    public int GetCompletedQuestCount()
    {
        int res = 0;

        foreach (QuestStatus questStatus in _questStatuses.Values)
        {
            if (questStatus == QuestStatus.Closed || questStatus == QuestStatus.Completed)
            {
                res++;
            }
        }

        return res;
    }
}
