/*
 * Reads an award's id and probability, and turns each entry of the "presents" array into an
 * AwardBase through its Create factory, in array order.
 */
using System.Collections.Generic;
using SimpleJson;

namespace DictionaryInfo
{
    public class Award
    {
        public readonly List<AwardBase> List = new List<AwardBase>();

        public Award(JSONNode data)
        {
            Id = data["_id"].AsInt;
            Probability = data["probability"].AsInt;

            var presents = data["presents"].AsArray;
            foreach(JSONNode present in presents)
            {
                List.Add(AwardBase.Create(present));
            }
        }

        public int Id { get; private set; }
        public int Probability { get; private set; }
    }
}
