/// <summary>
/// The skin's spacings of SpeedupPanel's layout (Veltelix.SpeedupPanelHelper).
/// </summary>
public interface ISpeedupPanelHelper
{
    void BeforeBackgroundSpacing(DynamicControl control);
    void BackgroundTopSpacing(DynamicControl control);
    void ListItemSpacing(DynamicControl control);
    void AfterScrollSpacing(DynamicControl control);
}
