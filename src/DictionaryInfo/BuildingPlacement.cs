/*
 * Describes a build slot read from JSON and decides whether a given building may be placed there.
 * The placement type's enum name is stored once as a string at construction.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// Описывает возможность постройки в определенном месте.
    /// </summary>
    public class BuildingPlacement
    {
        public BuildingPlacement(JSONNode data)
        {
            Id = data["placementId"].AsInt;
            CityType = (CityType)data["cityType"].AsInt;
            PlacementType = (PlacementType)data["placementType"].AsInt;
            BuildingId = data["buildingId"].AsInt;
            Enabled = data["enabled"].AsBool;

            PlacementTypeString = PlacementType.ToString();
        }

        public int Id { get; private set; }
        public CityType CityType { get; private set; }

        public PlacementType PlacementType { get; private set; }
        public int BuildingId { get; private set; }

        /// <summary>
        /// Признак доступности размещения.
        /// </summary>
        public bool Enabled { get; private set; }

        public string PlacementTypeString { get; private set; }

        /// <summary>
        /// Можно ли построить (до проверки остальных требований).
        /// </summary>
        public bool CanBuild(Building building)
        {
            // Checks run in order. A disabled slot rejects everything. A null building means any
            // enabled slot qualifies.
            if(!Enabled)
            {
                return false;
            }
            if(building == null)
            {
                return true;
            }
            // The building must share the slot's placement type.
            if(building.PlacementType != PlacementType)
            {
                return false;
            }
            //для фиксированных построек, id должны совпадать
            if(building.PlacementType != PlacementType.Fixed)
            {
                // Non-fixed types accept any building of that type. Fixed slots also require a
                // matching id; for example, a Fixed slot with BuildingId 5 accepts only building
                // 5.
                return true;
            }
            return building.Id == BuildingId;
        }
    }
}
