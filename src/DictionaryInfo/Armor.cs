/*
 * Builds an armor dictionary entry from one JSON node. It reads scalar fields, groups boosts by
 * character type, collapses craft materials by material id, and picks prices from the first two
 * obtains entries. All parsing happens in the constructor, and afterwards only Category can be set
 * from outside. Name is fetched from the localized armor name table on first read. The two lookup
 * methods scan every boost list: one yields all boosts of a material class, and the other returns
 * the value for a class and character type pair.
 */
using System;
using System.Collections.Generic;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    public class Armor
    {
        public readonly Dictionary<int, MaterialSimplePrice> MaterialSimplePrices = new Dictionary<int, MaterialSimplePrice>();
        public readonly Dictionary<CharacterType, List<MaterialBoost>> MaterialBoosts = new Dictionary<CharacterType, List<MaterialBoost>>();
        private string _name;

        public Armor(JSONNode data)
        {
            Id = data["_id"].AsInt;
            Category = (ArmorCategory) data["category"].AsInt;
            IconURL = data["icon"].Value;
            Price = data["price"].AsFloat;
            ProtectionType = (ProtectionType) data["protectionType"].AsInt;
            MaterialClass = (MaterialClassType) data["materialClassType"].AsInt;
            MinHeroLevel = data["minHeroLevel"].AsInt;
            Accessory = data["accessory"].AsInt;
            Enabled = data["enabled"].AsBool;
            // Takes the time from the first obtains entry; the price loops below also read entries
            // 0 and 1 of the same array.
            Time = data["obtainsContainer"]["obtains"][0]["time"].AsInt;

            SimpleJson.JSONArray boosts = data["boosts"].AsArray;
            for (int i = 0, count = boosts.Count; i < count; i++)
            {
                SimpleJson.JSONNode boost = boosts[i];
                MaterialBoost mBoost = new MaterialBoost(boost);

                // Boosts are grouped under their character type, and the list is created the first
                // time a type appears; order within each list follows the JSON array.
                if (!MaterialBoosts.ContainsKey(mBoost.Type))
                {
                    MaterialBoosts.Add(mBoost.Type, new List<MaterialBoost>());
                }
                MaterialBoosts[mBoost.Type].Add(mBoost);
            }

            SimpleJson.JSONArray materials = data["craftMaterials"].AsArray;
            for (int i = 0, count = materials.Count; i < count; i++)
            {
                SimpleJson.JSONNode material = materials[i];
                MaterialSimplePrice mat = new MaterialSimplePrice(material);
                if (!MaterialSimplePrices.ContainsKey(mat.MaterialId))
                {
                    MaterialSimplePrices[mat.MaterialId] = mat;
                }
                else
                {
                    // A repeated material id adds no second entry and instead raises the stored
                    // entry's Value by one; for example, ids 4, 4, 7 give two entries, and the
                    // first id 4 entry's Value goes up once.
                    ++MaterialSimplePrices[mat.MaterialId].Value;
                }
            }

            // Entry 1 of obtains supplies both prices: type 3 becomes the resource price and type
            // 2 the money price. Other types are ignored, and a later price of the same type
            // replaces an earlier one.
            SimpleJson.JSONArray prices = data["obtainsContainer"]["obtains"][1]["prices"].AsArray;
            for (int i = 0, count = prices.Count; i < count; i++)
            {
                SimpleJson.JSONNode price = prices[i];
                int type = price["type"].AsInt;
                switch (type)
                {
                    case 3:
                        ResourcePrice = new ResourcePrice(price);
                        break;
                    case 2:
                        MoneyPrice = new MoneyPrice(price);
                        break;
                }
            }

            // Entry 0 is read after entry 1, so a type 3 price here overrides any resource price
            // taken from entry 1, while the money price comes only from entry 1.
            prices = data["obtainsContainer"]["obtains"][0]["prices"].AsArray;
            for (int i = 0, count = prices.Count; i < count; i++)
            {
                SimpleJson.JSONNode price = prices[i];
                int type = price["type"].AsInt;
                switch (type)
                {
                    case 3:
                        ResourcePrice = new ResourcePrice(price);
                        break;
                }
            }

            Obtains = Obtains.Parse(data, "obtainsContainer");
        }

        public int Id { get; private set; }

        public String Name
        {
            get
            {
                // Only a non-empty result is kept, so the table lookup repeats on every read until
                // it returns a non-empty string.
                if (String.IsNullOrEmpty(_name))
                {
                    _name = (string) Language.Armors.Armors_Name[Id];
                }
                return _name;
            }
        }

        public String IconURL { get; private set; }

        public ProtectionType ProtectionType { get; private set; }

        public MaterialClassType MaterialClass { get; private set; }

        public int MinHeroLevel { get; private set; }

        public int Accessory { get; private set; }

        public bool Enabled { get; private set; }

        public float Time { get; private set; }

        public float Price { get; private set; }

        public ResourcePrice ResourcePrice { get; private set; }

        public MoneyPrice MoneyPrice { get; private set; }

        public Obtains Obtains { get; private set; }

        public ArmorCategory Category { get; set; }

        /// <summary>
        /// Yields lazily, so the scan over every character type's list runs again each time the
        /// result is enumerated.
        /// </summary>
        public IEnumerable<MaterialBoost> GetBoostsByMaterialClassType(MaterialClassType classType)
        {
            foreach (KeyValuePair<CharacterType, List<MaterialBoost>> boost in MaterialBoosts)
            {
                foreach (MaterialBoost materialBoost in boost.Value)
                {
                    if (materialBoost.ClassType == classType)
                    {
                        yield return materialBoost;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value of the first boost matching both the material class and the character
        /// type, or 0 when none matches.
        /// </summary>
        public float GetBoostsValue(MaterialClassType classType, CharacterType characterType)
        {
            foreach (KeyValuePair<CharacterType, List<MaterialBoost>> boost in MaterialBoosts)
            {
                foreach (MaterialBoost materialBoost in boost.Value)
                {
                    if (classType != materialBoost.ClassType || characterType != materialBoost.Type)
                    {
                        continue;
                    }
                    return materialBoost.Value;
                }
            }
            return 0;
        }
    }
}
