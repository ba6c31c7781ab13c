/*
 * A price of a single material with no class. Value is forced to 1 after the base reads it, and
 * ToString prints unknown for a material id missing from the dictionary.
 */
namespace DictionaryInfo
{
    using SimpleJson;

    public class MaterialSimplePrice : PriceBase
    {
        public MaterialSimplePrice(JSONNode data)
            : base(data)
        {
            this.Value = 1;
            this.MaterialId = data["materialType"].AsInt;
        }

        public int MaterialId { get; private set; }

        public override string ToString()
        {
            return string.Format("{0} materials of {1}({2})", this.Value, this.MaterialId, CoreBase.Game.Dictionary.Materials.ContainsKey(this.MaterialId) ? CoreBase.Game.Dictionary.Materials[this.MaterialId].Name : "unknown");
        }
    }
}
