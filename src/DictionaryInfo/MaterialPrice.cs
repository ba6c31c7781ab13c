/*
 * A price paid in materials of a given class. On top of the base type and value, it reads the
 * material from materialType and the class from classType.
 */
using Braredex.Vikings.Server.API.Dictionary;
namespace DictionaryInfo
{
    using SimpleJson;

    public class MaterialPrice : PriceBase
    {
        public MaterialPrice(JSONNode data)
            : base(data)
        {
            this.MaterialId = data["materialType"].AsInt;
            this.Class = (MaterialClassType)data["classType"].AsInt;
        }

        public int MaterialId { get; private set; }

        public MaterialClassType Class { get; private set; }

        public override string ToString()
        {
            // Placeholder {3} holds the material name, or unknown when the id is not in the
            // dictionary. It is printed in parentheses before the class at {2}.
            return string.Format("{0} materials of {1}({3}), class {2}", this.Value, this.MaterialId, this.Class, CoreBase.Game.Dictionary.Materials.ContainsKey(this.MaterialId) ? CoreBase.Game.Dictionary.Materials[this.MaterialId].Name : "unknown");
        }
    }
}
