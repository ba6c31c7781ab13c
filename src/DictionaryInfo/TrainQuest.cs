/*
 * A training quest that adds the unit id, cast from unitId, to the shared quest fields.
 */
namespace DictionaryInfo
{
    using Braredex.Vikings.Server.API.Dictionary;

    using SimpleJson;

    public class TrainQuest : QuestBase
    {
        public TrainQuest(JSONNode data)
            : base(data)
        {
            this.Unit = (UnitId)data["unitId"].AsInt;
        }

        public UnitId Unit { get; private set; }
    }
}
