using System.Collections.Generic;
using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// A level of a dictionary entry (building, research, hero, skill, location, material).
    /// Keys: "id" the level number, "xp", "power", "points", "money", "obtainsContainer" the
    /// conditions to reach it, "fractionSkins" the icon and skin per fraction.
    /// </summary>
    public class Level
    {
        public class Fraction
        {
            public string Icon;
            public string Skin;
        }

        public readonly Dictionary<int, Fraction> Fractions = new Dictionary<int, Fraction>();

        public Level(JSONNode data)
        {
            Id = data["id"].AsInt;
            Xp = data["xp"].AsInt;
            Power = data["power"].AsInt;
            Points = data["points"].AsInt;
            Money = data["money"].AsInt;
            Obtains = Obtains.Parse(data, "obtainsContainer");

            JSONArray fractions = data["fractionSkins"].AsArray;
            if (fractions == null)
            {
                return;
            }
            foreach (JSONNode node in fractions)
            {
                Fractions[Dictionary.GetFraction(node)] = new Fraction
                {
                    Icon = node["icon"].Value,
                    Skin = node["skin"].Value
                };
            }
        }

        public int Id { get; private set; }

        public int Xp { get; private set; }

        public int Power { get; private set; }

        public int Points { get; private set; }

        public int Money { get; private set; }

        public Obtains Obtains { get; protected set; }
    }
}
