using System.Collections.Generic;

/// <summary>
/// The skin's part of QuestListPanel's layout and its icons (Veltelix.QuestListPanelHelper).
/// </summary>
public interface IQuestListPanelHelper
{
    void AddTopBorder(DynamicControl layout);
    void AddRecommendedQuest(DynamicControl layout);
    DynamicControl AddRecommendedSeparator(DynamicControl layout);
    void AddBottomBorder(DynamicControl layout);
    string completedIconName { get; }
    Dictionary<QuestCategory, string> categoryIconNames { get; }
    int spaceBetweenItems { get; }
}
