/// <summary>The spacing and top control of the blacklist panel.</summary>
public interface IBlackListPanelHelper
{
    void BackTopSpacing(DynamicControl back);
    void AddTopControl(DynamicControl back);
    void BackBottomSpacing(DynamicControl back);
    void ScrollTopSpacing(DynamicControl scroll);
    void AddItemSpacing(DynamicControl scroll);
}
