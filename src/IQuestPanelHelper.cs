/// <summary>
/// The skin's part of QuestPanel's layout (Veltelix.QuestPanelHelper).
/// </summary>
public interface IQuestPanelHelper
{
    void AddTopBorder(DynamicControl layout);
    void AddBottomBorder(DynamicControl layout);
    void AddDescription(DynamicControl layout);
    void AddSpacing(DynamicControl layout);
}
