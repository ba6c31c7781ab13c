// Stand-in for the Adjust SDK for Unity: an event to track, its token and its callback
// parameters.
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        private readonly Dictionary<string, string> _callbackParameters = new Dictionary<string, string>();

        public AdjustEvent(string eventToken)
        {
            EventToken = eventToken;
        }

        public string EventToken { get; private set; }

        public void addCallbackParameter(string key, string value)
        {
            _callbackParameters[key] = value;
        }
    }
}
