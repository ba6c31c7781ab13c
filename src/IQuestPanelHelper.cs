/// <summary>The borders, spacing and description block of the quest panel.</summary>
public interface IQuestPanelHelper
{
    void AddTopBorder(DynamicControl layout);
    void AddBottomBorder(DynamicControl layout);
    void AddDescription(DynamicControl layout);
    void AddSpacing(DynamicControl layout);
}
