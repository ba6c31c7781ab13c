/// <summary>
/// A skin's spacing of RequirementItemContent; src/ holds no implementation, so IoCSetup gives null.
/// </summary>
public interface IRequirementItemContentHelper
{
    void AddUpSpacing(DynamicControl layout);
}
