/*
 * Collects competitions from a socket event's "evn" array, giving each one the event's receive
 * time.
 */
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    public class CompetitionEventData
    {
        public readonly List<CompetitionData> Events = new List<CompetitionData>();
        public CompetitionEventData(Server.SocketEventData data)
        {
            var node = data.GetArray("evn");
            if (node == null) return;
            foreach (var match in node)
            {
                // Passing the socket's ReceiveTime lets each competition's timers count from when
                // the event arrived.
                Events.Add(new CompetitionData(match, data.ReceiveTime));
            }
        }
    }
}
