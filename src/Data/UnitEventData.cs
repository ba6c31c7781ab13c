using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Units of a city that changed, or of its training queue or hideout. Keys: "cid" the city,
    /// "unt" the units; each unit gets the event's city and receive time.
    /// </summary>
    public class UnitEventData
    {
        public readonly List<UnitData> List = new List<UnitData>();

        public UnitEventData(SocketEventData data)
        {
            CityId = data.GetInt("cid");
            JSONArray units = data.GetArray("unt");
            if (units == null)
            {
                return;
            }
            for (int i = 0; i < units.Count; i++)
            {
                var unit = new UnitData(units[i], data.ReceiveTime);
                unit.CityId = CityId;
                List.Add(unit);
            }
        }

        public int CityId { get; private set; }
    }
}
