// Stand-in for the Android local notifications plugin. Nothing is shown on this machine:
// scheduling and cancelling record nothing.
using System;

public static class LocalNotificationsAndroid
{
    public static void SheduleNotification(DateTime time, int badgeNumber, string title, string content, string sound, string icon)
    {
    }

    public static void CancelAllNotifications()
    {
    }
}
