/*
 * An upgrade quest that adds the building type, read from buildingType, to the shared quest
 * fields.
 */
namespace DictionaryInfo
{
    using SimpleJson;

    public class UpgradeQuest : QuestBase
    {
        public UpgradeQuest(JSONNode data)
            : base(data)
        {
            this.Building = (BuildingType)data["buildingType"].AsInt;
        }

        public BuildingType Building { get; private set; }
    }
}
