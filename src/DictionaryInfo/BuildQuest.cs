/*
 * Parses a build quest. The base reads the shared quest fields, then this class adds the building
 * type and the building id from their own keys.
 */
namespace DictionaryInfo
{
    using SimpleJson;

    public class BuildQuest : QuestBase
    {
        public BuildQuest(JSONNode data)
            : base(data)
        {
            this.Building = (BuildingType)data["BuildingType"].AsInt;
            this.BuildingId = data["buildingId"].AsInt;
        }

        public BuildingType Building { get; private set; }

        public int BuildingId { get; private set; }
    }
}
