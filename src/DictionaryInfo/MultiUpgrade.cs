/*
 * A quest type that adds the building id and the building level it targets to the shared quest
 * fields.
 */
namespace DictionaryInfo
{
    using SimpleJson;

    public class MultiUpgrade : QuestBase
    {
        public MultiUpgrade(JSONNode data)
            : base(data)
        {
            this.BuildingId = data["buildingId"].AsInt;
            this.BuildingLevel = data["buildingLevel"].AsInt;
        }

        public int BuildingId { get; private set; }

        public int BuildingLevel { get; private set; }
    }
}
