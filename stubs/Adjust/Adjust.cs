// Stand-in for the Adjust SDK for Unity: event tracking. Events are recorded nowhere.
namespace com.adjust.sdk
{
    public static class Adjust
    {
        public static void trackEvent(AdjustEvent adjustEvent)
        {
        }
    }
}
