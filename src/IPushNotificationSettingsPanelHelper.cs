/// <summary>
/// A skin's part of PushNotificationSettingsPanel's layout; src/ holds no implementation, so
/// IoCSetup gives null.
/// </summary>
public interface IPushNotificationSettingsPanelHelper
{
    DynamicControl AddBackground(DynamicControl panel);
    void AddSeparator(DynamicControl list);
}
