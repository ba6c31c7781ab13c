/*
 * An award of items: the amount comes from count and the item id from itemId. Its text and icon
 * are looked up by that id in the language item names and the game's item dictionary.
 */
namespace DictionaryInfo
{
    using SimpleJson;

    public class ItemAward : AwardBase
    {
        public ItemAward(JSONNode data)
            : base(data, "count")
        {
            this.Id = data["itemId"].AsInt;
        }

        public int Id { get; private set; }

        public override string GetLocalizedDescription()
        {
            return (string)Language.Items.Name[this.Id];
        }

        public override string GetIconPath()
        {
            return CoreBase.Game.Dictionary.Items[this.Id].IconURL;
        }
    }
}
