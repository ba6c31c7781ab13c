/// <summary>
/// The skin's part of RequirementItemPanel's layout (Veltelix.RequirementItemPanelHelper).
/// </summary>
public interface IRequirementItemPanelHelper
{
    void AddTopBorder(DynamicControl bg);
}
