/// <summary>
/// Holds the kinds of push notification a player can switch on or off
/// (PushNotificationSettingsPanel lists them, PushNotificationSettingsItem shows one).
/// </summary>
public static class NotificationSettingsPanel
{
    public enum PushSettingsType
    {
        CityEvents,
        Boosts,
        Mail,
        Military,
        Competitions,
        AllianceNews,
        AllianceHelp,
        DevelopersNews
    }
}
