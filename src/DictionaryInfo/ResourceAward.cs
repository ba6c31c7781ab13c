/*
 * An award of one resource: the base reads the amount from value, and the kind comes from
 * resourceType. The description maps five resource kinds to their language strings, with Ore using
 * the metal string. The icon path comes from client settings for that resource.
 */
namespace DictionaryInfo
{
    using SimpleJson;

    using Braredex.Vikings.Server.API.Dictionary;

    public class ResourceAward : AwardBase
    {
        public ResourceAward(JSONNode data)
            : base(data, "value")
        {
            this.Resource = (ResourceType)data["resourceType"].AsInt;
        }

        public ResourceType Resource { get; private set; }

        public override string GetLocalizedDescription()
        {
            switch (this.Resource)
            {
                case ResourceType.Wood:
                    return Language.Common.Wood;
                case ResourceType.Stone:
                    return Language.Common.Stone;
                case ResourceType.Ore:
                    return Language.Common.Metal;
                case ResourceType.Food:
                    return Language.Common.Food;
                case ResourceType.Silver:
                    return Language.Common.Silver;
            }

            // Any other resource type has no description and yields an empty string.
            return string.Empty;
        }

        public override string GetIconPath()
        {
            return CoreBase.Game.Dictionary.ClientSettings.GetResourceIconPath(this.Resource);
        }
    }
}
