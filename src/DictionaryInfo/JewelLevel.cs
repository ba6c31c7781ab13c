/*
 * Parses one jewel level. The first obtains entry supplies the resource price and the time, the
 * second supplies the money price, and both are wrapped as conditions in an Obtains pair.
 */
namespace DictionaryInfo
{
    using System.Collections.Generic;

    using SimpleJson;

    public class JewelLevel
    {
        public JewelLevel(JSONNode data)
        {
            // A non-empty obtains array must hold at least two entries. An empty array leaves both
            // prices null and Time at 0, and the conditions below are still built.
            if (data["obtains"].AsArray.Count > 0)
            {
                this.ResourcePrice = new ResourcePrice(data["obtains"][0]["v"]["prices"][0]);
                this.MoneyPrice = new MoneyPrice(data["obtains"][1]["v"]["prices"][0]);

                this.Time = data["obtains"][0]["v"]["time"].AsFloat;
            }

            // The int cast truncates Time, so 12.7 becomes 12. The money condition always gets
            // time 0.
            var resourceObtain = new Condition((int)this.Time, new List<PriceBase> { this.ResourcePrice }, new List<RequirementBase>());
            var moneyObtain = new Condition(0, new List<PriceBase> { this.MoneyPrice }, new List<RequirementBase>());
            // Obtains takes the real condition first: the money cost is Real (ObtainType.Money) and
            // the resource cost with its time Virtual (ObtainType.CombineForResources).
            this.Obtains = new Obtains(moneyObtain, resourceObtain);

            this.Icon = (string)data["icon"];
        }

        public ResourcePrice ResourcePrice { get; private set; }

        public MoneyPrice MoneyPrice { get; private set; }

        public float Time { get; private set; }

        public string Icon { get; private set; }

        public Obtains Obtains { get; private set; }
    }
}
