/*
 * Holds the reward for a building level: its present type, an item id and a count, all fixed at
 * construction.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
    public class BuildingLevelPresent
    {
        public BuildingLevelPresent(PresentType type, int itemId, int count)
        {
            Type = type;
            ItemId = itemId;
            Count = count;
        }

        public PresentType Type { get; private set; }
        public int ItemId { get; private set; }
        public int Count { get; private set; }
    }
}
