/*
 * Builds MaterialData entries from a socket event's "mat" array, with an empty list when that
 * array is absent.
 */
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    public class MaterialEventData
    {
        public readonly List<MaterialData> List = new List<MaterialData>();
        public MaterialEventData(Server.SocketEventData data)
        {
            var materials = data.GetArray("mat");
            if (materials == null) return;
            foreach (var mat in materials)
            {
                List.Add(new MaterialData(mat));
            }
        }
    }
}
