using System.Collections.Generic;

/// <summary>The layout of the quest list and the icons of its categories.</summary>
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
