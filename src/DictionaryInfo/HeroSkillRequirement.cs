/*
 * Parses a requirement on a hero skill, adding the skill id and the level needed to the
 * requirement type that the base reads.
 */
namespace DictionaryInfo
{
    using SimpleJson;

    public class HeroSkillRequirement : RequirementBase
    {
        public HeroSkillRequirement(JSONNode data)
            : base(data)
        {
            this.SkillId = data["skillId"].AsInt;
            this.Level = data["level"].AsInt;
        }

        public int SkillId { get; set; }

        public int Level { get; private set; }
    }
}
