/// <summary>
/// A skin's part of BlackListPanel's layout; src/ holds no implementation, so IoCSetup gives null.
/// </summary>
public interface IBlackListPanelHelper
{
    void BackTopSpacing(DynamicControl back);
    void AddTopControl(DynamicControl back);
    void BackBottomSpacing(DynamicControl back);
    void ScrollTopSpacing(DynamicControl scroll);
    void AddItemSpacing(DynamicControl scroll);
}
