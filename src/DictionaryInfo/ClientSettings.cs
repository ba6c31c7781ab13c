using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// Settings of the client kept in the dictionary ("clientSettings"). Keys: "maxBuildingLevel",
    /// "maxResourceLocationLevel", "xpIcon", "powerIcon", "moneyIcon", "vipPointsIcon",
    /// "promoAwardIllustration", "resourceIcons" [{"resourceType", "icon"}].
    /// </summary>
    public class ClientSettings
    {
        private readonly Dictionary<ResourceType, string> _resourceIcons = new Dictionary<ResourceType, string>();

        public ClientSettings(JSONNode data)
        {
            MaxBuildingLevel = data["maxBuildingLevel"].AsInt;
            MaxResiurceLocationLevel = data["maxResourceLocationLevel"].AsInt;
            XpIconPath = data["xpIcon"].Value;
            PowerIconPath = data["powerIcon"].Value;
            MoneyIconPath = data["moneyIcon"].Value;
            VipPointsIconPath = data["vipPointsIcon"].Value;
            PromoAwardIllustration = data["promoAwardIllustration"].Value;

            JSONArray icons = data["resourceIcons"].AsArray;
            if (icons == null)
            {
                return;
            }
            foreach (JSONNode icon in icons)
            {
                _resourceIcons[(ResourceType)icon["resourceType"].AsInt] = icon["icon"].Value;
            }
        }

        public int MaxBuildingLevel { get; private set; }

        public int MaxResiurceLocationLevel { get; private set; }

        public string XpIconPath { get; private set; }

        public string PowerIconPath { get; private set; }

        public string MoneyIconPath { get; private set; }

        public string VipPointsIconPath { get; private set; }

        public string PromoAwardIllustration { get; private set; }

        /// <summary>
        /// The icon of a resource, or an empty string for a resource the settings don't list.
        /// </summary>
        public string GetResourceIconPath(ResourceType type)
        {
            string path;
            return _resourceIcons.TryGetValue(type, out path) ? path : string.Empty;
        }
    }
}
