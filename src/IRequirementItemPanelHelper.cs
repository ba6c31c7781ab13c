/// <summary>The top border of the requirement item panel.</summary>
public interface IRequirementItemPanelHelper
{
    void AddTopBorder(DynamicControl bg);
}
