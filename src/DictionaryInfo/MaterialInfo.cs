/*
 * Parses material dictionary data: a material with its id, name, icon and levels, a per-character
 * boost, and a level variant that adds a material class. Levels are keyed by level id, and the
 * base type parses each level before the class is read.
 */
using System.Collections.Generic;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
namespace DictionaryInfo
{
    public class Material
    {
        public Dictionary<int, MaterialLevel> Levels = new Dictionary<int, MaterialLevel>();

        public Material(JSONNode data)
        {
            MaterialId = data["_id"].AsInt;
            Name = data["name"].Value;
            Icon = data["icon"].Value;
            SimpleJson.JSONArray levels = data["levels"].AsArray;

            // A node without a levels array leaves Levels empty, and repeated level ids keep the
            // last level parsed.
            if (levels == null)
                return;

            foreach (JSONNode level in levels)
            {
                MaterialLevel mLevel = new MaterialLevel(level);
                Levels[mLevel.Id] = mLevel;
            }
        }

        public int MaterialId { get; private set; }

        public string Icon { get; private set; }

        public string Name { get; private set; }
    }
}
public class MaterialBoost
{
    public MaterialBoost(JSONNode data)
    {
        // The node's _id is read as the character type, which Armor uses as the key when grouping
        // boosts.
        Type = (CharacterType) data["_id"].AsInt;
        Value = data["value"].AsFloat;
        ClassType = (MaterialClassType) data["materialClassType"].AsInt;
    }

    public CharacterType Type { get; private set; }

    public float Value { get; private set; }

    public MaterialClassType ClassType { get; private set; }
}
namespace DictionaryInfo
{
    public class MaterialLevel : Level
    {
        public MaterialLevel(JSONNode data) : base(data)
        {
            Class = (MaterialClassType) data["materialClass"].AsInt;
        }

        public MaterialClassType Class { get; private set; }
    }
}
