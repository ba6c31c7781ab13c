/// <summary>The background and separators of the push notification settings.</summary>
public interface IPushNotificationSettingsPanelHelper
{
    DynamicControl AddBackground(DynamicControl panel);
    void AddSeparator(DynamicControl list);
}
