using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// The members of the "mmb" array of an alliance event; a node that is not an array gives an
    /// empty list.
    /// </summary>
    public class AllianceMemberEventData
    {
        public readonly List<AllianceMemberData> List = new List<AllianceMemberData>();

        public AllianceMemberEventData(JSONNode data)
        {
            JSONArray array = data != null ? data.AsArray : null;
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Count; i++)
            {
                List.Add(new AllianceMemberData(array[i]));
            }
        }

        public void AddAllianceMemberData(AllianceMemberData member)
        {
            List.Add(member);
        }

        public void RemoveAllianceMemberData(AllianceMemberData member)
        {
            List.Remove(member);
        }
    }
}
