// Stand-in for the Firebase SDK for Unity: Analytics. Events are recorded nowhere.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
        }
    }
}
