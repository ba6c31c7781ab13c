/*
 * Parses a requirement on an alliance building. The base reads the requirement type, and this
 * class adds the building id, the building type cast from an integer, and the level needed.
 */
namespace DictionaryInfo
{
    using Braredex.Vikings.Server.API.Dictionary;

    using SimpleJson;

    public class AllianceBuildingRequirement : RequirementBase
    {
        public AllianceBuildingRequirement(JSONNode data)
            : base(data)
        {
            this.BuildingId = data["buildingId"].AsInt;
            this.BuildingType = (AllianceBuildingType)data["buildingType"].AsInt;
            this.Level = data["level"].AsInt;
        }

        public int BuildingId { get; private set; }

        public AllianceBuildingType BuildingType { get; private set; }

        public int Level { get; private set; }
    }
}
