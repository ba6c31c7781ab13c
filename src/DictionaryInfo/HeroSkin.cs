/*
 * Reads a hero skin's id, faction, sex and asset paths (icon, model, preview) from a JSON node.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace DictionaryInfo
{
    public class HeroSkin
    {
        public HeroSkin(JSONNode data)
        {
            Id = data["skinId"].AsInt;
            // Fraction is resolved by Dictionary.GetFraction from the whole node rather than from
            // a single key.
            Fraction = Dictionary.GetFraction(data);
            // The int is cast to HeroSexType without range checks.
            Sex = (HeroSexType)data["sex"].AsInt;
            Icon = (string)data["icon"];
            Model = (string)data["model"];
            Preview = (string)data["preview"];
        }

        public int Id { get; private set; }

        public int Fraction { get; private set; }

        public HeroSexType Sex { get; private set; }

        public string Icon { get; private set; }

        public string Model { get; private set; }

        public string Preview { get; private set; }
    }
}
