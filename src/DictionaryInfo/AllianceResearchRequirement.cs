/*
 * Parses a requirement on an alliance research. After the base reads the requirement type, this
 * class casts the research type from its integer code and reads the level needed.
 */
namespace DictionaryInfo
{
    using Braredex.Vikings.Server.API.Dictionary;

    using SimpleJson;

    public class AllianceResearchRequirement : RequirementBase
    {
        public AllianceResearchRequirement(JSONNode data)
            : base(data)
        {
            this.ResearchType = (AllianceResearchType)data["researchType"].AsInt;
            this.Level = data["level"].AsInt;
        }

        public AllianceResearchType ResearchType { get; private set; }

        public int Level { get; private set; }
    }
}
