/*
 * Builds the statistics panel for one resource of the player's current city. Which resource it
 * shows is chosen by the public ResourceType field, which must be set before FillStatistics runs.
 * FillStatistics adds groups of rows to Scroll in a fixed order: the hourly headline and capacity,
 * percentage boosts, food upkeep reduction (food only), production buildings, army upkeep (food
 * only), lifetime income and lifetime spending. Two static tables map each resource to its
 * statistic keys, and small switch helpers map it to its building, bonus, boost, hero-skill,
 * research and character enums. Groups that show a total create their head row with zero and
 * overwrite it once the running sum is known.
 */
using System;
using System.Collections.Generic;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Live city numbers come from CoreBase.Game.User.CurrentCity. The helper passed to FillStatistics
/// supplies the per-source boost rows and the recorded statistic values.
/// </summary>
public class ResourceDetailStatistics : StatisticDetails<UserCityStatisticHelper>
{
	#region ProductionInfo

	/// <summary>
	/// Holds the seven statistic keys for where one resource came from. CreateResourcesProduction
	/// reads each key into exactly one row, with Production as the group total.
	/// </summary>
	class ProductionInfo
	{
		public readonly StatisticType Production;
		public readonly StatisticType ProductionTown;
		public readonly StatisticType ProductionLocations;
		public readonly StatisticType Tasks;
		public readonly StatisticType Quest;
		public readonly StatisticType Recieved;
		public readonly StatisticType GrabTown;

		public ProductionInfo(
			StatisticType production,
			StatisticType productionTown,
			StatisticType productionLocations,
			StatisticType tasks,
			StatisticType quest,
			StatisticType recieved,
			StatisticType grabTown)
		{
			this.Production = production;
			this.ProductionTown = productionTown;
			this.ProductionLocations = productionLocations;
			this.Tasks = tasks;
			this.Quest = quest;
			this.Recieved = recieved;
			this.GrabTown = grabTown;
		}
	}

	#endregion

	#region UsedInfo

	/// <summary>
	/// Holds the seven statistic keys for where one resource went. MilitarySupply may be
	/// StatisticType.Unknown, and CreateResourcesUsed then leaves that row out.
	/// </summary>
	class UsedInfo
	{
		public readonly StatisticType Used;
		public readonly StatisticType Buildings;
		public readonly StatisticType Train;
		public readonly StatisticType MilitarySupply;
		public readonly StatisticType Research;
		public readonly StatisticType Sended;
		public readonly StatisticType LostTown;

		public UsedInfo(
			StatisticType used,
			StatisticType buildings,
			StatisticType train,
			StatisticType militarySupply,
			StatisticType research,
			StatisticType sended,
			StatisticType lostTown)
		{
			this.Used = used;
			this.Buildings = buildings;
			this.Train = train;
			this.MilitarySupply = militarySupply;
			this.Research = research;
			this.Sended = sended;
			this.LostTown = lostTown;
		}
	}

	#endregion

	/// <summary>
	/// Selects the entry used from every table and switch below. Only Food, Wood, Stone, Silver and
	/// Metal are keys of ProductionInfos and UsedInfos, so any other value makes the dictionary
	/// indexers in CreateResourcesProduction and CreateResourcesUsed throw KeyNotFoundException.
	/// </summary>
	public ResourceType ResourceType;

	/// <summary>
	/// Static, so every instance shares it. The constructor arguments are positional, so each entry
	/// must list its keys in constructor order; swapping two of them would swap the matching rows
	/// on screen without any error.
	/// </summary>
	private static readonly Dictionary<ResourceType, ProductionInfo> ProductionInfos =  new Dictionary<ResourceType, ProductionInfo>
	{
		{
			ResourceType.Food,
			new ProductionInfo(
				StatisticType.Res6Production,
				StatisticType.Res6ProductionTown,
				StatisticType.Res6ProductionResources,
				StatisticType.Res6ProductionTasks,
				StatisticType.Res6ProductionQuest,
				StatisticType.Res6ProductionRecieved,
				StatisticType.Res6ProductionLoot)
		},
		{
			ResourceType.Wood,
			new ProductionInfo(
				StatisticType.Res1Production,
				StatisticType.Res1ProductionTown,
				StatisticType.Res1ProductionResources,
				StatisticType.Res1ProductionTasks,
				StatisticType.Res1ProductionQuest,
				StatisticType.Res1ProductionRecieved,
				StatisticType.Res1ProductionLoot)
		},
		{
			ResourceType.Stone,
			new ProductionInfo(
				StatisticType.Res2Production,
				StatisticType.Res2ProductionTown,
				StatisticType.Res2ProductionResources,
				StatisticType.Res2ProductionTasks,
				StatisticType.Res2ProductionQuest,
				StatisticType.Res2ProductionRecieved,
				StatisticType.Res2ProductionLoot)
		},
		{
			ResourceType.Silver,
			new ProductionInfo(
				StatisticType.Res5Production,
				StatisticType.Res5ProductionTown,
				StatisticType.Res5ProductionResources,
				StatisticType.Res5ProductionTasks,
				StatisticType.Res5ProductionQuest,
				StatisticType.Res5ProductionRecieved,
				StatisticType.Res5ProductionLoot)
		},
		{
			ResourceType.Metal,
			new ProductionInfo(
				StatisticType.Res3Production,
				StatisticType.Res3ProductionTown,
				StatisticType.Res3ProductionResources,
				StatisticType.Res3ProductionTasks,
				StatisticType.Res3ProductionQuest,
				StatisticType.Res3ProductionRecieved,
				StatisticType.Res3ProductionLoot)
		}
	};

	/// <summary>
	/// Only Food has a real MilitarySupply key. The other four resources pass Unknown, so their
	/// spending group has one row fewer.
	/// </summary>
	private static readonly Dictionary<ResourceType, UsedInfo> UsedInfos = new Dictionary<ResourceType, UsedInfo>
	{
		{
			ResourceType.Food,
			new UsedInfo(
				StatisticType.Res6Used, 
				StatisticType.Res6Buildings, 
				StatisticType.Res6Train, 
				StatisticType.Res6BoostSendSupply, 
				StatisticType.Res6Research,
				StatisticType.Res6UsedSend, 
				StatisticType.Res6UsedLoot)
		},
		{
			ResourceType.Wood,
			new UsedInfo(
				StatisticType.Res1Used, 
				StatisticType.Res1Buildings, 
				StatisticType.Res1Train, 
				StatisticType.Unknown, 
				StatisticType.Res1Research, 
				StatisticType.Res1UsedSend, 
				StatisticType.Res1UsedLoot)
		},
		{
			ResourceType.Stone,
			new UsedInfo(
				StatisticType.Res2Used, 
				StatisticType.Res2Buildings, 
				StatisticType.Res2Train, 
				StatisticType.Unknown, 
				StatisticType.Res2Research, 
				StatisticType.Res2UsedSend, 
				StatisticType.Res2UsedLoot)
		},
		{
			ResourceType.Silver,
			new UsedInfo(
				StatisticType.Res5Used, 
				StatisticType.Res5Buildings, 
				StatisticType.Res5Train, 
				StatisticType.Unknown, 
				StatisticType.Res5Research, 
				StatisticType.Res5UsedSend, 
				StatisticType.Res5UsedLoot)
		},
		{
			ResourceType.Metal,
			new UsedInfo(
				StatisticType.Res3Used, 
				StatisticType.Res3Buildings, 
				StatisticType.Res3Train, 
				StatisticType.Unknown, 
				StatisticType.Res3Research, 
				StatisticType.Res3UsedSend, 
				StatisticType.Res3UsedLoot)
		}
	};
	

	/// <summary>
	/// The call order below is the on-screen order of the groups, because each Create method
	/// appends its controls to Scroll as it runs.
	/// </summary>
	public override void FillStatistics(UserCityStatisticHelper helper)
	{
		base.FillStatistics(helper);

		CreateCommonResouresGroup(helper);

		CreateBoostStatistics(helper);

		// The food-consumption reduction group and the per-unit upkeep list only mean something
		// for food, so every other resource skips both.
		if (ResourceType == ResourceType.Food)
			CreateUsageReduceStatistics(helper);

		CreateBuildingsStatistics(helper);

		if (ResourceType == ResourceType.Food)
			CreateUnitsStatistics(helper);

		CreateResourcesProduction(helper);

		CreateResourcesUsed(helper);

		// Adds a bottom spacer after the last group.
		Scroll.AddChild(new VBorderSpacingControl(3));


		// Runs only after every child has been added, so the visibility check and the scroll
		// relayout both see the complete list.
		CheckVisibility();
		Scroll.Update();
	}

	/// <summary>
	/// Возвращает заголовок для статистики
	/// </summary>
	/// <returns>Заголовок для статистики</returns>
	public override string GetCaption()
	{
		return ResourcesHelper.GetTitleText(ResourceType);
	}

	/// <summary>
	/// Adds the big headline of hourly production, then a group with food's split between gross
	/// production and army upkeep, the current stock, and two capacity rows. One capacity row comes
	/// from the resource's own production building and the other from the Storage building.
	/// </summary>
	private void CreateCommonResouresGroup(UserCityStatisticHelper helper)
	{
		var valueInfo = ValueInfo.SimplePositive;
		// GainHour is the hourly figure shown in the headline. For food, it is also the base that
		// the army's UnitsGainHour is added back onto below.
		var production = CoreBase.Game.User.CurrentCity.Resources[ResourceType].GainHour;
		CreateResourceHead(Language.Stronghold_Statistics_AnyResourse_Screen.ProductionPerHourStatistics, production, valueInfo);

		var group = CreateGroup();
		if (ResourceType == ResourceType.Food)
		{
			int foodUnitsProduction = CoreBase.Game.User.CurrentCity.Resources[ResourceType].UnitsGainHour;

			// The row shows the sum and the next row shows the negated upkeep. For example,
			// GainHour 800 and UnitsGainHour 300 give 1100 here and -300 on the army row.
			var all = Math.Round((double)production + foodUnitsProduction);
			StatisticItemHelper.CreateValue(group, Language.Stronghold_Statistics_AnyResourse_Screen.ProductionPerHour, all, valueInfo);
			StatisticItemHelper.CreateValue(group, Language.Stronghold_Statistics_AnyResourse_Screen.ConsumptionOfFoodByArmy, -foodUnitsProduction, valueInfo);
		}

		// The stock is floored, so a fractional amount such as 1234.9 is shown as 1234.
		StatisticItemHelper.CreateValue(group, Language.Stronghold_Statistics_AnyResourse_Screen.InStock, Math.Floor(CoreBase.Game.User.CurrentCity.Resources[ResourceType].Value), valueInfo);

		var bt = GetBuildingTypeResources(ResourceType);
		// The row caption is the capacity label followed by the level-0 name of the resource's
		// production building. The helper looks up that building's capacity bonus and adds the row
		// to the group.
		helper.BuildingValue(bt, GetBuildingBonusTypeCapacity(ResourceType), group, valueInfo, string.Format("{0}: {1}", Language.Stronghold_Statistics_AnyResourse_Screen.Capacity, DataHelper.GetBuildingName(DataHelper.GetBuildingInfo(bt, CityType.Base), 0)));
		// Reads the Storage building's per-resource capacity for this city. When the value is zero
		// or negative, the row below is left out entirely.
		double storage = DataHelper.GetBuildingBonusType(Data.CityId, DictionaryInfo.BuildingType.Storage, GetBuildingBonusTypeResourceCapacity(ResourceType));
		if (storage > 0)
		{
			// The hero bonus is a percentage. For example, storage 10000 with a hero bonus of 20
			// becomes 10000 * 1.2 = 12000.
			storage *= (1.0 + DataHelper.GetHeroBonusValue(HeroSkillsType.BonusCapacity) * 0.01);
			StatisticItemHelper.CreateValue(group, string.Format("{0}: {1}", Language.Stronghold_Statistics_AnyResourse_Screen.Capacity, DataHelper.GetBuildingName(DataHelper.GetBuildingInfo(DictionaryInfo.BuildingType.Storage, CityType.Base), 0)), storage, valueInfo);
		}
	}

	/// <summary>
	/// Builds the percentage bonuses group. Each helper call adds its row, if any, and returns the
	/// running total passed into it, so summ must be threaded through every call in sequence. The
	/// head row is filled in from the final total.
	/// </summary>
	private void CreateBoostStatistics(UserCityStatisticHelper helper)
	{
		var valueInfo = ValueInfo.PersentPositiveWithSign;
		var summ = 0.0;
		var group = CreateGroup();
		// The head row is created with 0 because the total is only known after every source has
		// been added.
		var headValue =
			StatisticItemHelper.CreateHead(group, ResourceType == ResourceType.Food ? Language.NewStrongholdStatistics.IncreasedFoodProduction : Language.Stronghold_Statistics_AnyResourse_Screen.Bonuses, 0d);

		// Food uses Bonus_Prod_All here, while the other resources use their own production boost;
		// see GetBoostType.
		summ = helper.ItemValue(GetBoostType(ResourceType), group, valueInfo, summ);
		summ = helper.ItemValue(BoostType.Construction_Speed, group, valueInfo, summ);

		summ = helper.CitySkinValue(GetCitySkinBoostType(ResourceType), group, valueInfo, summ);
		summ = helper.CitySkinValue(BoostType.BonusResourceCapacity, group, valueInfo, summ);

		summ = helper.HeroSkillValues(GetHeroSkillsType(ResourceType), group, valueInfo, summ);
		summ = helper.HeroSkillValues(HeroSkillsType.BonusConstructionSpeed, group, valueInfo, summ);

		summ = helper.ResearchValue(GetResearchType(ResourceType), group, valueInfo, summ);
		summ = helper.ResearchValue(ResearchType.Construction, group, valueInfo, summ);

		summ = helper.ArmorValues(GetCharacterType(ResourceType), group, valueInfo, summ);

		summ = helper.DignityValue(BoostType.Stats_Citizen, group, valueInfo, summ);
		summ = helper.DignityValue(BoostType.Stat_ResourceCapacity, group, valueInfo, summ, false);

		// Food and silver each add extra dignity boosts. Silver's extras cover both production and
		// capacity.
		if (ResourceType == ResourceType.Food)
			summ = helper.DignityValue(BoostType.Stats_Food, group, valueInfo, summ, false);

		if (ResourceType == ResourceType.Silver)
		{
			summ = helper.DignityValue(BoostType.Stats_Silver, group, valueInfo, summ);
			summ = helper.DignityValue(BoostType.Stat_SilverCapacity, group, valueInfo, summ, false);
		}

		summ = helper.VipValue(GetBoostTypeVip(ResourceType), group, valueInfo, summ);

		// Overwrites the placeholder head value with the accumulated percentage, formatted with a
		// sign.
		headValue.Value = StatisticItemHelper.FormatValue(summ, valueInfo);
	}

	/// <summary>
	/// Builds the food consumption reduction group by summing unit upkeep reductions from items,
	/// the hero skill and VIP. It follows the same pattern as the boosts group: a placeholder head
	/// row, then a running sum written back at the end.
	/// </summary>
	private void CreateUsageReduceStatistics(UserCityStatisticHelper helper)
	{
		var valueInfo = ValueInfo.PersentNegativeWithSign;
		var group = CreateGroup();
		var summ = 0.0;

		var headValue = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.DecreasedFoodConsumption, 0d);

		summ = helper.ItemValue(BoostType.Unit_UpkeepReduce, group, valueInfo, summ, false);

		if (ResourceType == ResourceType.Food)
			summ = helper.HeroSkillValues(HeroSkillsType.Unit_Upkeep, group, valueInfo, summ, false);

		if (ResourceType == ResourceType.Food)
			summ = helper.VipValue(BoostType.UnitUpkeepReduce_Vip, group, valueInfo, summ, false);

		headValue.Value = StatisticItemHelper.FormatValue(summ, valueInfo);
	}

	/// <summary>
	/// Lists every building in the current city whose type is this resource's production building.
	/// Each row shows hourly output and level, and the head row shows their total.
	/// </summary>
	private void CreateBuildingsStatistics(UserCityStatisticHelper helper)
	{
		var group = CreateGroup();
		DictionaryInfo.BuildingType buildingType = GetBuildingTypeResources(ResourceType);

		var valueInfo = ValueInfo.SimplePositive;
		var headValue = StatisticItemHelper.CreateHead(group, Language.Stronghold_Statistics_AnyResourse_Screen.Constructions, 0);

		double buildingSumm = 0;

		StatisticItemHelper.CreateHead2(group, Language.Stronghold_Statistics_AnyResourse_Screen.Building, Language.Stronghold_Statistics_AnyResourse_Screen.Production, Language.Stronghold_Statistics_AnyResourse_Screen.Level);

		foreach (var item in CoreBase.Game.User.CurrentCity.Buildings)
		{
			DictionaryInfo.Building building = item.Value.Building;
			// Skips buildings of any other type. A resource that maps to Undefined would match no
			// building, leaving the group with only its head rows.
			if (building.Type != buildingType)
				continue;

			float buildingValue = DataHelper.GetBuildingBonus(item.Value, GetBuildingBonusType(ResourceType));
			// The bonus is multiplied by 3600 and rounded to a whole number, matching the hourly
			// figures elsewhere. For example, 0.5 becomes 1800.
			buildingValue = Mathf.RoundToInt(buildingValue * 3600);
			// CreateValue returns the running total passed to it, which updates buildingSumm. The
			// level is shown as text in the third column.
			buildingSumm = StatisticItemHelper.CreateValue(group, DataHelper.GetBuildingName(building, 0), buildingValue, valueInfo, buildingSumm, true, item.Value.Level.ToString());
		}

		headValue.Value = StatisticItemHelper.FormatValue(buildingSumm, valueInfo);

	}

	/// <summary>
	/// Shows the resource's recorded lifetime income. The head row is the Production total,
	/// followed by one row per source taken from the ProductionInfo entry.
	/// </summary>
	private void CreateResourcesProduction(UserCityStatisticHelper helper)
	{
		var valueInfo = ValueInfo.SimplePositive;
		var info = ProductionInfos[ResourceType];
		var group = CreateGroup();

		StatisticItemHelper.CreateHead(group, string.Format(Language.Stronghold_Statistics_Looted_Screen.Produced, GetName(ResourceType)), helper.GetStatisticValue(info.Production), valueInfo);
		StatisticItemHelper.CreateValue(group, string.Format(Language.Stronghold_Statistics_Looted_Screen.ProducedInPlayersCity, GetName(ResourceType)), helper.GetStatisticValue(info.ProductionTown), valueInfo);
		StatisticItemHelper.CreateValue(group, string.Format(Language.Stronghold_Statistics_Looted_Screen.ProducedResourceInResourceLocations, GetName(ResourceType)), helper.GetStatisticValue(info.ProductionLocations), valueInfo);

		// ResourcesStatList items 1 to 3 are format strings that take the resource name. The cast
		// to string is needed before they can be passed to string.Format.
		StatisticItemHelper.CreateValue(group, string.Format((string)Language.NewStrongholdStatistics.ResourcesStatList[1], GetName(ResourceType)), helper.GetStatisticValue(info.Tasks), valueInfo);
		StatisticItemHelper.CreateValue(group, string.Format((string)Language.NewStrongholdStatistics.ResourcesStatList[2], GetName(ResourceType)), helper.GetStatisticValue(info.Quest), valueInfo);
		StatisticItemHelper.CreateValue(group, string.Format((string)Language.NewStrongholdStatistics.ResourcesStatList[3], GetName(ResourceType)), helper.GetStatisticValue(info.Recieved), valueInfo);

		StatisticItemHelper.CreateValue(group, string.Format(Language.Stronghold_Statistics_Looted_Screen.StolenFromCitiesOfOtherPlayers, GetName(ResourceType)), helper.GetStatisticValue(info.GrabTown), valueInfo);
	}

	/// <summary>
	/// Shows the resource's recorded lifetime spending, broken down by the keys in the UsedInfo
	/// entry.
	/// </summary>
	private void CreateResourcesUsed(UserCityStatisticHelper helper)
	{
		var valueInfo = ValueInfo.SimplePositive;
		var info = UsedInfos[ResourceType];
		var group = CreateGroup();

		// The head is Used plus LostTown. The LostTown amount is also shown as its own row at the
		// end of the group.
		StatisticItemHelper.CreateHead(group, string.Format(Language.Stronghold_Statistics_Looted_Screen.Spent, GetName(ResourceType)),
			helper.GetStatisticValue(info.Used) + helper.GetStatisticValue(info.LostTown), valueInfo);
		StatisticItemHelper.CreateValue(group, string.Format((string)Language.NewStrongholdStatistics.ResourcesStatList[4], GetName(ResourceType)), helper.GetStatisticValue(info.Buildings), valueInfo);
		StatisticItemHelper.CreateValue(group, string.Format((string)Language.NewStrongholdStatistics.ResourcesStatList[5], GetName(ResourceType)), helper.GetStatisticValue(info.Train), valueInfo);

		// Leaves out the military supply row for every resource whose table entry is Unknown,
		// which is every resource except food.
		if (info.MilitarySupply != StatisticType.Unknown)
			StatisticItemHelper.CreateValue(group, string.Format((string)Language.NewStrongholdStatistics.ResourcesStatList[6], GetName(ResourceType)), helper.GetStatisticValue(info.MilitarySupply), valueInfo);

		StatisticItemHelper.CreateValue(group, string.Format((string)Language.NewStrongholdStatistics.ResourcesStatList[7], GetName(ResourceType)), helper.GetStatisticValue(info.Research), valueInfo);
		StatisticItemHelper.CreateValue(group, string.Format((string)Language.NewStrongholdStatistics.ResourcesStatList[8], GetName(ResourceType)), helper.GetStatisticValue(info.Sended), valueInfo);
		StatisticItemHelper.CreateValue(group, string.Format((string)Language.NewStrongholdStatistics.ResourcesStatList[9], GetName(ResourceType)), helper.GetStatisticValue(info.LostTown), valueInfo);
	}


	/// <summary>
	/// Returns the localized resource name used in the income and spending captions. An unlisted
	/// type gets an empty string, which leaves the caption's placeholder blank.
	/// </summary>
	private static string GetName(ResourceType type)
	{
		switch (type)
		{
			case ResourceType.Food: return Language.Stronghold_Statistics_Looted_Screen.Food;
			case ResourceType.Wood: return Language.Stronghold_Statistics_Looted_Screen.Wood;
			case ResourceType.Stone: return Language.Stronghold_Statistics_Looted_Screen.Stone;
			case ResourceType.Silver: return Language.Stronghold_Statistics_Looted_Screen.Silver;
			case ResourceType.Metal: return Language.Stronghold_Statistics_Looted_Screen.Metal;
			default: return string.Empty;
		}
	}

	/// <summary>
	/// Creates the headline control through the IoC container and appends it directly to Scroll
	/// rather than to a group. The value is wrapped in an NGUI colour tag whose colour depends on
	/// whether the value is negative.
	/// </summary>
	private void CreateResourceHead(string caption, double value, ValueInfo valueInfo)
	{
		var control = IoCSetup.Resolve<DetailTownStatisticHeadResource>(new object[] { ResourceType, caption, string.Format("[{0}]{1}[-]", value < 0 ? "b91d08" : "461e1a", valueInfo.ToString(value)) });
		Scroll.AddChild(control);
	}

	/// <summary>
	/// Lists food upkeep per unit type. The head row shows the city's negated UnitsGainHour, and
	/// each row below shows one unit type the city has, with its count.
	/// </summary>
	private void CreateUnitsStatistics(UserCityStatisticHelper helper)
	{
		var infoControl = CreateGroup();
		var valueInfo = ValueInfo.SimplePositive;

		StatisticItemHelper.CreateHead(infoControl, Language.Stronghold_Statistics_AnyResourse_Screen.FoodConsumption, -CoreBase.Game.User.CurrentCity.Resources[ResourceType].UnitsGainHour, valueInfo);

		StatisticItemHelper.CreateHead2(infoControl, Language.Stronghold_Statistics_AnyResourse_Screen.TypeOfWarriors, Language.Stronghold_Statistics_AnyResourse_Screen.Consumption, Language.Stronghold_Statistics_AnyResourse_Screen.Number);
		foreach (KeyValuePair<UnitId, DictionaryInfo.Unit> item in CoreBase.Game.Dictionary.Units)
		{
			int count = DataHelper.GetAllUnitsCount(item.Value.Id, CoreBase.Game.User.CurrentCityId);
			// Unit types with no units in the current city get no row.
			if (count == 0)
				continue;

			// The reduction bonus is a percentage, so dividing by 100 turns a value of 25 into
			// 0.25.
			var bonus = DataHelper.GetUsageReduceFoodBonus() / 100f;
			// Multiplies count by upkeep and by 3600 for an hourly figure, then divides by the
			// reduction. For example, 10 units with upkeep 0.01 and bonus 0.25 give 10 * 0.01 *
			// 3600 / 1.25 = 288, which is shown as -288.
			var value = Mathf.RoundToInt(count * item.Value.Upkeep * 3600f * 1f / (1f + bonus));
			StatisticItemHelper.CreateValue(infoControl, item.Value.Name, -value, valueInfo, Helper.FormatNumberWithSeparator(count));
		}
	}

	/// <summary>
	/// Maps the resource to its production building. Silver maps to Manor, and
	/// CreateCommonResouresGroup and CreateBuildingsStatistics both use this to find that building.
	/// </summary>
	private static DictionaryInfo.BuildingType GetBuildingTypeResources(ResourceType type)
	{
		switch (type)
		{
			case ResourceType.Food: return DictionaryInfo.BuildingType.Food;
			case ResourceType.Wood: return DictionaryInfo.BuildingType.Wood;
			case ResourceType.Stone: return DictionaryInfo.BuildingType.Stone;
			case ResourceType.Silver: return DictionaryInfo.BuildingType.Manor;
			case ResourceType.Metal: return DictionaryInfo.BuildingType.Metal;
			default: return DictionaryInfo.BuildingType.Undefined;
		}
	}

	/// <summary>
	/// Gives the bonus that CreateBuildingsStatistics reads from each production building as its
	/// output rate.
	/// </summary>
	private static DictionaryInfo.BuildingBonusType GetBuildingBonusType(ResourceType type)
	{
		switch (type)
		{
			case ResourceType.Food: return DictionaryInfo.BuildingBonusType.FoodProductionHour;
			case ResourceType.Wood: return DictionaryInfo.BuildingBonusType.WoodProductionHour;
			case ResourceType.Stone: return DictionaryInfo.BuildingBonusType.StoneProductionHour;
			case ResourceType.Metal: return DictionaryInfo.BuildingBonusType.MetalProductionHour;
			case ResourceType.Silver: return DictionaryInfo.BuildingBonusType.SilverProductionHour;
			default: return DictionaryInfo.BuildingBonusType.Unknown;
		}
	}

	/// <summary>
	/// Gives the capacity bonus read from the production building for the first capacity row.
	/// </summary>
	private static DictionaryInfo.BuildingBonusType GetBuildingBonusTypeCapacity(ResourceType type)
	{
		switch (type)
		{
			case ResourceType.Food: return DictionaryInfo.BuildingBonusType.FoodCapacity;
			case ResourceType.Metal: return DictionaryInfo.BuildingBonusType.MetalCapacity;
			case ResourceType.Stone: return DictionaryInfo.BuildingBonusType.StoneCapacity;
			case ResourceType.Wood: return DictionaryInfo.BuildingBonusType.WoodCapacity;
			case ResourceType.Silver: return DictionaryInfo.BuildingBonusType.SilverCapacity;
			default: return DictionaryInfo.BuildingBonusType.Unknown;
		}
	}

	/// <summary>
	/// Gives the capacity bonus read from the Storage building for the second capacity row. This is
	/// a separate enum member from the one returned by GetBuildingBonusTypeCapacity.
	/// </summary>
	private static DictionaryInfo.BuildingBonusType GetBuildingBonusTypeResourceCapacity(ResourceType type)
	{
		switch (type)
		{
			case ResourceType.Food: return DictionaryInfo.BuildingBonusType.ResourceCapacityFood;
			case ResourceType.Metal: return DictionaryInfo.BuildingBonusType.ResourceCapacityMetal;
			case ResourceType.Stone: return DictionaryInfo.BuildingBonusType.ResourceCapacityStone;
			case ResourceType.Wood: return DictionaryInfo.BuildingBonusType.ResourceCapacityWood;
			case ResourceType.Silver: return DictionaryInfo.BuildingBonusType.ResourceCapacitySilver;
			default: return DictionaryInfo.BuildingBonusType.Unknown;
		}
	}

	/// <summary>
	/// Food uses the all-resources production boost, while each other resource has its own boost.
	/// </summary>
	private static BoostType GetBoostType(ResourceType type)
	{
		switch (type)
		{
			case ResourceType.Food: return BoostType.Bonus_Prod_All;
			case ResourceType.Wood: return BoostType.Bonus_Prod_Wood;
			case ResourceType.Stone: return BoostType.Bonus_Prod_Stone;
			case ResourceType.Metal: return BoostType.Bonus_Prod_Metal;
			case ResourceType.Silver: return BoostType.Bonus_Prod_Silver;
			default: return BoostType.None;
		}
	}

	private static BoostType GetCitySkinBoostType(ResourceType type)
	{
		switch (type)
		{
			case ResourceType.Food: return BoostType.Stat_Bonus_Prod_Food;
			case ResourceType.Wood: return BoostType.Stat_Bonus_Prod_Wood;
			case ResourceType.Stone: return BoostType.Stat_Bonus_Prod_Stone;
			case ResourceType.Metal: return BoostType.Stat_Bonus_Prod_Metal;
			case ResourceType.Silver: return BoostType.Stat_Bonus_Prod_Silver;
			default: return BoostType.None;
		}
	}

	private static BoostType GetBoostTypeVip(ResourceType type)
	{
		switch (type)
		{
			case ResourceType.Food: return BoostType.Bonus_Prod_Food_Vip;
			case ResourceType.Wood: return BoostType.Bonus_Prod_Wood_Vip;
			case ResourceType.Stone: return BoostType.Bonus_Prod_Stone_Vip;
			case ResourceType.Metal: return BoostType.Bonus_Prod_Metal_Vip;
			case ResourceType.Silver: return BoostType.Bonus_Prod_Silver_Vip;
			default: return BoostType.None;
		}
	}

	private static HeroSkillsType GetHeroSkillsType(ResourceType type)
	{
		switch (type)
		{
			case ResourceType.Food: return HeroSkillsType.ProductionFood;
			case ResourceType.Wood: return HeroSkillsType.ProductionWood;
			case ResourceType.Stone: return HeroSkillsType.ProductionStone;
			case ResourceType.Metal: return HeroSkillsType.ProductionMetal;
			case ResourceType.Silver: return HeroSkillsType.ProductionSilver;
			default: return HeroSkillsType.Unknown;
		}
	}

	/// <summary>
	/// Silver has no case here, so it gets ResearchType.Undefined, the same as any unlisted value.
	/// </summary>
	private static ResearchType GetResearchType(ResourceType type)
	{
		switch (type)
		{
			case ResourceType.Food: return ResearchType.Food;
			case ResourceType.Wood: return ResearchType.Wood;
			case ResourceType.Stone: return ResearchType.Stone;
			case ResourceType.Metal: return ResearchType.Metal;
			default: return ResearchType.Undefined;
		}
	}

	/// <summary>
	/// Gives the character type passed to helper.ArmorValues in the boosts group.
	/// </summary>
	private static CharacterType GetCharacterType(ResourceType type)
	{
		switch (type)
		{
			case ResourceType.Food: return CharacterType.Food;
			case ResourceType.Silver: return CharacterType.Silver;
			case ResourceType.Wood: return CharacterType.Wood;
			case ResourceType.Stone: return CharacterType.Stone;
			case ResourceType.Metal: return CharacterType.Metal;
			default: return CharacterType.Unknown;
		}
	}
}
