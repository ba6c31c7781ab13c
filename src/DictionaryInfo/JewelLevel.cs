namespace DictionaryInfo
{
    using System.Collections.Generic;

    using SimpleJson;

    /// <summary>
    /// One gem upgrade level with its resource and money cost.
    /// </summary>
    public class JewelLevel
    {
        public JewelLevel(JSONNode data)
        {
            // Assumes the first obtain is the resource cost and the second the money cost, each
            // using its first price.
            if (data["obtains"].AsArray.Count > 0)
            {
                this.ResourcePrice = new ResourcePrice(data["obtains"][0]["v"]["prices"][0]);
                this.MoneyPrice = new MoneyPrice(data["obtains"][1]["v"]["prices"][0]);

                this.Time = data["obtains"][0]["v"]["time"].AsFloat;
            }

            // With no obtains the prices stay null and Time is 0, so both conditions hold a null
            // price.
            var realObtain = new Condition((int)this.Time, new List<PriceBase> { this.ResourcePrice }, new List<RequirementBase>());
            var virtualObtain = new Condition(0, new List<PriceBase> { this.MoneyPrice }, new List<RequirementBase>());
            // Obtains takes the real condition first, so the resource cost becomes Real and the
            // money cost Virtual.
            this.Obtains = new Obtains(virtualObtain, realObtain);

            this.Icon = (string)data["icon"];
        }

        public ResourcePrice ResourcePrice { get; private set; }

        public MoneyPrice MoneyPrice { get; private set; }

        public float Time { get; private set; }

        public string Icon { get; private set; }

        public Obtains Obtains { get; private set; }
    }
}
