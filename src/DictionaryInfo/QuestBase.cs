/*
 * Parses a quest's shared fields and awards, and acts as the factory for its subclasses. The
 * constructor reads ids, sort keys, category, type, power, value, the enabled flag, name and icon.
 * It then builds the award list and the ids of quests that must be done first. Create picks a
 * subclass by questType, and each subclass calls this constructor before reading its own keys.
 */
namespace DictionaryInfo
{
    using System.Collections.Generic;

    using Braredex.Vikings.Server.API.Dictionary;

    using SimpleJson;

    public class QuestBase
    {
        /// <summary>
        /// When power is positive, the power award comes first in this list, followed by the
        /// presents in JSON order.
        /// </summary>
        public readonly List<AwardBase> Awards = new List<AwardBase>();

        public readonly List<int> RequirementQuests = new List<int>();

        public QuestBase(JSONNode data)
        {
            this.Id = data["_id"].AsInt;
            this.SortId = data["sortId"].AsInt;
            this.RecommendedSortId = data["recommendedSortId"].AsInt;
            this.Category = (QuestCategory)data["category"].AsInt;
            this.Type = (QuestType)data["questType"].AsInt;
            this.Power = data["power"].AsInt;
            this.Value = data["value"].AsInt;
            this.Enabled = data["isEnabled"].AsBool;
            this.Name = data["name"].Value;
            this.Icon = data["icon"].Value;

	        // Power is turned into an award here, so it appears ahead of any present. Zero or
	        // negative power adds no award.
	        if(this.Power > 0)
	        {
				this.Awards.Add(new PowerAward(this.Power));
	        }

	        if (data.ContainsKey("presents"))
	        {
		        var presents = data["presents"].AsArray;
		        for (int i = 0, count = presents.Count; i < count; i++)
		        {
			        JSONNode present = presents[i];
			        AwardBase award = AwardBase.Create(present);
			        // Presents whose type AwardBase.Create does not handle come back as null and
			        // are skipped.
			        if (award != null)
			        {
				        this.Awards.Add(award);
			        }
		        }
	        }

            // Each requiredQuestIds entry is read as an int. A missing key leaves the list empty.
            if (data.ContainsKey("requiredQuestIds"))
            {
                var questIds = data["requiredQuestIds"].AsArray;
                for (int i = 0, count = questIds.Count; i < count; i++)
                {
                    JSONNode presents = questIds[i];
                    RequirementQuests.Add(presents.AsInt);
                }
            }
        }

        public int Id { get; private set; }

        public int SortId { get; private set; }

        public int RecommendedSortId { get; private set; }

        public QuestCategory Category { get; private set; }

        public QuestType Type { get; private set; }

        public int Value { get; private set; }

        public string Icon { get; private set; }

        public int Power { get; private set; }

        public bool Enabled { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// The questType is read here to choose the class, and the chosen constructor reads it
        /// again through this base.
        /// </summary>
        public static QuestBase Create(JSONNode data)
        {
            var type = (QuestType)data["questType"].AsInt;
            // TaskComplete, the types grouped with default, and any unknown type all build a plain
            // QuestBase with no extra fields.
            switch (type)
            {
                case QuestType.Train:
                    return new TrainQuest(data);
                case QuestType.BuildingBuild:
                    return new BuildQuest(data);
                case QuestType.BuildingUpgrade:
                    return new UpgradeQuest(data);
                case QuestType.BuildingMultiUpgrade:
                    return new MultiUpgrade(data);
                case QuestType.TaskComplete:
                    return new QuestBase(data);
                case QuestType.ResearchLevel:
                    return new ResearchQuest(data);
                case QuestType.ResourceProduction:
                    return new ResourceProductionQuest(data);

                case QuestType.HeroLevel:
                case QuestType.AllianceJoin:
                case QuestType.CityRename:
                case QuestType.HeroRename:
                case QuestType.RouletteUse:
                case QuestType.BattleWinCity:
                case QuestType.BattleSpyCity:
                case QuestType.BattleUnitsKill:
                case QuestType.CraftArmor:
                case QuestType.CraftMaterial:
                default:
                    return new QuestBase(data);
            }
        }
    }
}
