/*
 * Reads one skin bonus from JSON: the skin it belongs to by SkinId, its numeric value and its
 * bonus type.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    public class HeroSkinBonus
    {
        public HeroSkinBonus(JSONNode data)
        {
            SkinId = data["skinId"].AsInt;
            Value = data["value"].AsFloat;
            // Any int is accepted by the enum cast.
            Type = (HeroSkinBonusType)data["type"].AsInt;
        }

        public int SkinId { get; private set; }

        public float Value { get; private set; }

        public HeroSkinBonusType Type { get; private set; }
    }
}
