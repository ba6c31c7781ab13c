/*
 * Holds the cost of an action: a time value, a list of prices and a list of requirements. The
 * static Create factory reads the "prices" and "requirements" arrays from JSON. It maps each
 * element's integer "type" to a concrete price or requirement class, then passes both lists and
 * "time" to the constructor.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    public class Condition
    {
        public List<PriceBase> Prices;
        public List<RequirementBase> Requirements;

        /// <summary>
        /// The lists are stored by reference, so the caller and this object share the same
        /// instances.
        /// </summary>
        public Condition(int time, List<PriceBase> prices, List<RequirementBase> requirements)
        {
            Time = time;
            Prices = prices;
            Requirements = requirements;
        }

        public int Time { get; private set; }

        public static Condition Create(JSONNode data)
        {
            var prices = new List<PriceBase>();
            var requirements = new List<RequirementBase>();

            var pricesData = data["prices"].AsArray;
            for(int i = 0, length = pricesData.Count; i < length; i++)
            {
                JSONNode priceData = pricesData[i];
                int type = priceData["type"].AsInt;
                // A price type without a case is skipped silently, producing no entry rather than
                // an error.
                switch((PriceType)type)
                {
                    case PriceType.Item:
                        prices.Add(new ItemPrice(priceData));
                        break;

                    case PriceType.Money:
                        prices.Add(new MoneyPrice(priceData));
                        break;

                    case PriceType.Resource:
                        prices.Add(new ResourcePrice(priceData));
                        break;

                    case PriceType.Material:
                        prices.Add(new MaterialPrice(priceData));
                        break;

                    // Progress prices are built as ResourcePrice, the same class used for Resource
                    // prices.
                    case PriceType.Progress:
                        prices.Add(new ResourcePrice(priceData));
                        break;
                }
            }

            // The variable is reused here and now holds the requirements array, not prices.
            pricesData = data["requirements"].AsArray;
            for(int i = 0, length = pricesData.Count; i < length; i++)
            {
                JSONNode requirementData = pricesData[i];
                int type = requirementData["type"].AsInt;
                // As with prices, a requirement type without a case is dropped.
                switch((RequirementType)type)
                {
                    case RequirementType.Building:
                        requirements.Add(new BuildingRequirement(requirementData));
                        break;

                    case RequirementType.Research:
                        requirements.Add(new ResearchRequirement(requirementData));
                        break;

                    case RequirementType.HeroSkill:
                        requirements.Add(new HeroSkillRequirement(requirementData));
                        break;

                    case RequirementType.AllianceBuilding:
                        requirements.Add(new AllianceBuildingRequirement(requirementData));
                        break;

                    case RequirementType.AllianceResearch:
                        requirements.Add(new AllianceResearchRequirement(requirementData));
                        break;
                }
            }

            // For example, a node with two known price types and one unknown requirement type
            // yields two prices and an empty requirement list.
            return new Condition(data["time"].AsInt, prices, requirements);
        }
    }
}
