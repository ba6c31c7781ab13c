/*
 * Base for all requirements. Its protected constructor reads only the requirement type, leaving
 * the rest to subclasses.
 */
namespace DictionaryInfo
{
    using SimpleJson;

    public class RequirementBase
    {
        protected RequirementBase(JSONNode data)
        {
            this.Type = (RequirementType)data["type"].AsInt;
        }

        public RequirementType Type { get; private set; }
    }
}
