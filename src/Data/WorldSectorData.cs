/*
 * Parses a world sector event. The base class reads the sector's x, y and kingdom id. The subclass
 * then turns each element of the "cs" array into a LocationData stamped with the event's receive
 * time.
 */
using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Класс управляющий данными сектора.
    /// </summary>
    public class WorldSectorData : WorldSectorDataBase
    {
        public readonly List<LocationData> Locations = new List<LocationData>(32);

        public WorldSectorData(SocketEventData data) : base(data)
        {
            var berserk = data.GetArray("cs");
            // Without the array, the sector keeps an empty location list.
            if(berserk == null)
            {
                return;
            }

            for(var i = 0; i < berserk.Count; i++)
            {
                Locations.Add(new LocationData(berserk[i], data.ReceiveTime));
            }
        }
    }

    public class WorldSectorDataBase
    {
        public int X;
        public int Y;
        public int KingdomId;

        public WorldSectorDataBase(SocketEventData data)
        {
            X = data.GetInt("sx");
            Y = data.GetInt("sy");
            KingdomId = data.GetInt("kid");
        }
    }
}
