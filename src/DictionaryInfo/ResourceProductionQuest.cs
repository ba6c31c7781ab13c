/*
 * A resource production quest that adds the resource type, cast from resourceType, to the shared
 * quest fields.
 */
namespace DictionaryInfo
{
    using Braredex.Vikings.Server.API.Dictionary;

    using SimpleJson;

    public class ResourceProductionQuest : QuestBase
    {
        public ResourceProductionQuest(JSONNode data)
            : base(data)
        {
            this.Resource = (ResourceType)data["resourceType"].AsInt;
        }

        public ResourceType Resource { get; private set; }
    }
}
