/// <summary>
/// A skin's borders of BoostPanelContent; src/ holds no implementation, so IoCSetup gives null.
/// </summary>
public interface IBoostPanelContentHelper
{
    void AddTopBorder(DynamicControl layout);
    void AddBottomBorder(DynamicControl layout);
}
