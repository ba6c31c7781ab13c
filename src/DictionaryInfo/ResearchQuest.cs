/*
 * A research-level quest that adds the research type, cast from researchType, to the shared quest
 * fields.
 */
namespace DictionaryInfo
{
    using Braredex.Vikings.Server.API.Dictionary;

    using SimpleJson;

    public class ResearchQuest : QuestBase
    {
        public ResearchQuest(JSONNode data)
            : base(data)
        {
            this.Research = (ResearchType)data["researchType"].AsInt;
        }

        public ResearchType Research { get; private set; }
    }
}
