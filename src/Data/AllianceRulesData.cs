using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// The whole rule list of the alliance, from the "rls" array, in the order the server sends.
    /// </summary>
    public class AllianceRulesData
    {
        public readonly List<AllianceRuleData> Rules = new List<AllianceRuleData>();

        public AllianceRulesData(JSONNode data)
        {
            JSONArray array = data["rls"].AsArray;
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Count; i++)
            {
                Rules.Add(new AllianceRuleData(array[i]));
            }
        }
    }
}
