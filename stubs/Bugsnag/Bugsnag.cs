// Stand-in for the Bugsnag notifier for Unity (error reporting). Reports are sent nowhere; the
// user id is kept.
using System;

public static class Bugsnag
{
    public static string UserId { get; set; }

    public static void Notify(Exception exception)
    {
    }

    public static void AddToTab(string tabName, string attributeName, string attributeValue)
    {
    }
}
