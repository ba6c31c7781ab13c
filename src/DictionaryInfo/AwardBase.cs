/*
 * Defines the common shape of an award parsed from JSON, plus a factory that picks the concrete
 * award class. The constructor and Create both read the award type from presentType when that key
 * exists, and from type otherwise, so the two always agree on the type.
 */
namespace DictionaryInfo
{
    using SimpleJson;

    public abstract class AwardBase
    {
        public abstract string GetLocalizedDescription();

        public abstract string GetIconPath();

        /// <summary>
        /// With null data, as PowerAward passes, Type keeps its default and Value stays 0. An empty
        /// valueName also leaves Value for the subclass to set.
        /// </summary>
        protected AwardBase(JSONNode data, string valueName)
        {
            if (data != null)
            {
                this.Type = (AwardType)data[data.ContainsKey("presentType") ? "presentType" : "type"].AsInt;

                if (!string.IsNullOrEmpty(valueName))
                {
                    this.Value = data[valueName].AsFloat;
                }
            }
        }

        public AwardType Type { get; private set; }

        public float Value { get; protected set; }

        public static AwardBase Create(JSONNode data)
        {
            var type = (AwardType)data[data.ContainsKey("presentType") ? "presentType" : "type"].AsInt;
            switch (type)
            {
                case AwardType.Item:
                    return new ItemAward(data);
                case AwardType.Material:
                    return new MaterialAward(data);
                case AwardType.Money:
                    return new MoneyAward(data);
                case AwardType.Resource:
                    return new ResourceAward(data);
                case AwardType.Unit:
                    return new UnitAward(data);
                case AwardType.Xp:
                    return new XpAward(data);
                case AwardType.VipPoint:
                    return new VipAward(data);
            }

            // An award type without a case yields null rather than throwing.
            return null;
        }
    }
}
