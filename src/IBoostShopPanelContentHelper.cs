/// <summary>
/// A skin's borders of BoostShopPanelContent; src/ holds no implementation, so IoCSetup gives null.
/// </summary>
public interface IBoostShopPanelContentHelper
{
    void AddTopBorder(DynamicControl layout);
    void AddBottomBorder(DynamicControl layout);
}
