/*
 * Locations inside a kingdom's bounding box. It reads the kingdom id and X1/X2/Y1/Y2 bounds, then
 * the "cs" location array, from a socket event.
 */
using System.Collections.Generic;

namespace Data
{
    public class KingdomsLocationData
    {
        public int KingdomId = 0;
        public int X1 = 0;
        public int X2 = 0;
        public int Y1 = 0;
        public int Y2 = 0;

        /// <summary>
        /// The list starts with capacity 32 to reduce regrowth for typical batches.
        /// </summary>
        public readonly List<LocationData> Locations = new List<LocationData> (32);

        public KingdomsLocationData (Server.SocketEventData data)
        {
            KingdomId = data.GetInt ("kid");
            X1 = data.GetInt ("x1");
            X2 = data.GetInt ("x2");
            Y1 = data.GetInt ("y1");
            Y2 = data.GetInt ("y2");

            var items = data.GetArray ("cs");
            // Without "cs", the bounds are still set but Locations stays empty.
            if (items == null) {
                return;
            }
            for (var i = 0; i < items.Count; i++) {
                // Each location receives the event's ReceiveTime for its timers.
                Locations.Add (new LocationData (items [i], data.ReceiveTime));
            }
        }
    }
}
