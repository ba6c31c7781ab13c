/*
 * An award of materials: the amount comes from count, the material id from materialType and the
 * class from classType. Text and icon are looked up by material id only, so the class does not
 * change them.
 */
using Braredex.Vikings.Server.API.Dictionary;
namespace DictionaryInfo
{
    using SimpleJson;

    public class MaterialAward : AwardBase
    {
        public MaterialAward(JSONNode data)
            : base(data, "count")
        {
            this.MaterialId = data["materialType"].AsInt;
            this.MaterialClass = (MaterialClassType)data["classType"].AsInt;
        }

        public int MaterialId { get; private set; }

        public MaterialClassType MaterialClass { get; private set; }

        public override string GetLocalizedDescription()
        {
            return (string)Language.Materials.Name[this.MaterialId];
        }

        public override string GetIconPath()
        {
            return CoreBase.Game.Dictionary.Materials[this.MaterialId].Icon;
        }
    }
}
