/// <summary>The spacing above the requirement items.</summary>
public interface IRequirementItemContentHelper
{
    void AddUpSpacing(DynamicControl content);
}
