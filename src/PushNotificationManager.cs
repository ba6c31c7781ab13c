using UnityEngine;

/// <summary>
/// The player's choice of which local notifications the game schedules, one switch a group, kept
/// in PlayerPrefs. Every group is on until the player turns it off.
/// </summary>
public static class PushNotificationManager
{
    public static bool IsCityEventsOn
    {
        get { return Get("CityEvents"); }
        set { Set("CityEvents", value); }
    }

    public static bool IsBoostsOn
    {
        get { return Get("Boosts"); }
        set { Set("Boosts", value); }
    }

    public static bool IsMailOn
    {
        get { return Get("Mail"); }
        set { Set("Mail", value); }
    }

    public static bool IsMilitaryOn
    {
        get { return Get("Military"); }
        set { Set("Military", value); }
    }

    public static bool IsCompetitionsOn
    {
        get { return Get("Competitions"); }
        set { Set("Competitions", value); }
    }

    public static bool IsAllianceNewsOn
    {
        get { return Get("AllianceNews"); }
        set { Set("AllianceNews", value); }
    }

    public static bool IsAllianceHelpOn
    {
        get { return Get("AllianceHelp"); }
        set { Set("AllianceHelp", value); }
    }

    public static bool IsDevelopersNewsOn
    {
        get { return Get("DevelopersNews"); }
        set { Set("DevelopersNews", value); }
    }

    private static bool Get(string group)
    {
        return PlayerPrefs.GetInt("Push" + group, 1) != 0;
    }

    private static void Set(string group, bool on)
    {
        PlayerPrefs.SetInt("Push" + group, on ? 1 : 0);
        PlayerPrefs.Save();
    }
}
