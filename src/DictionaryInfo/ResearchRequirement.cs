/*
 * Parses a requirement on a research. The base reads the requirement type, then this class adds
 * the research type and the level needed.
 */
namespace DictionaryInfo
{
    using Braredex.Vikings.Server.API.Dictionary;

    using SimpleJson;

    public class ResearchRequirement : RequirementBase
    {
        public ResearchRequirement(JSONNode data)
            : base(data)
        {
            this.ResearchType = (ResearchType)data["researchType"].AsInt;
            this.Level = data["level"].AsInt;
        }

        public ResearchType ResearchType { get; private set; }

        public int Level { get; private set; }
    }
}
