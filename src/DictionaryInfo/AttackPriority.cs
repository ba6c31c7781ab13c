/*
 * Reads a unit type's attack priorities from JSON. "_id" becomes the attacking unit type. Each
 * "advances" entry becomes an AttackPriorityData that pairs a target unit type "k" with an integer
 * value "v", stored under the target type.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    public class AttackPriority
    {
        public AttackPriority(JSONNode data)
        {
            Type = (UnitType)data["_id"].AsInt;

            // List stays null when this check fails, so readers must test it before use.
            if(data["advances"] != null)
            {
                List = new Dictionary<UnitType, AttackPriorityData>();

                foreach(JSONNode node in data["advances"].AsArray)
                {
                    var attackPriorityData = new AttackPriorityData(node["k"].AsInt, node["v"].AsInt);
                    // Add throws on a repeated target type.
                    List.Add(attackPriorityData.Type, attackPriorityData);
                }
            }
        }

        public UnitType Type { get; private set; }
        public Dictionary<UnitType, AttackPriorityData> List { get; private set; }
    }

    public class AttackPriorityData
    {
        public AttackPriorityData(int type, int value)
        {
            Type = (UnitType)type;
            Value = value;
        }

        public UnitType Type { get; private set; }
        public int Value { get; private set; }
    }
}
