/*
 * Parses a requirement on a city building. After the base reads the requirement type, this class
 * adds the city type the building must be in, the building id and type, and the level needed.
 */
namespace DictionaryInfo
{
    using Braredex.Vikings.Server.API.Dictionary;

    using SimpleJson;

    public class BuildingRequirement : RequirementBase
    {
        public BuildingRequirement(JSONNode data)
            : base(data)
        {
            this.CityType = (CityType)data["cityType"].AsInt;
            this.BuildingId = data["buildingId"].AsInt;
            this.BuildingType = (BuildingType)data["buildingType"].AsInt;
            this.Level = data["level"].AsInt;
        }

        public CityType CityType { get; private set; }

        public int BuildingId { get; private set; }

        public BuildingType BuildingType { get; private set; }

        public int Level { get; private set; }
    }
}
