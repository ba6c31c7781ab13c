/*
 * Builds KingdomData entries from the "knd" array in the given node.
 */
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    public class KingdomListData : BaseData
    {
        public List<KingdomData> Kingdoms = new List<KingdomData> ();

        public KingdomListData (JSONNode data) : base(data)
        {
            var items = data ["knd"].AsArray;
            // There is no null check, so "knd" must be present and be an array.
            for (var i = 0; i < items.Count; i++) {
                Kingdoms.Add (new KingdomData (items [i]));
            }
        }
    }
}
