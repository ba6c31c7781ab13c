/*
 * Builds the general military statistics panel for the user's current city. FillStatistics calls a
 * fixed list of private builders, and each builder creates one group, adds a head row and fills
 * the group through the UserCityStatisticHelper methods. Most builders chain those helper calls:
 * each call gets the value returned by the call before it as its last argument, and the final
 * result is formatted into the head. Count-style groups instead multiply a building base value by
 * (1 + percent / 100), where the percent comes from a separate chain. After the last group,
 * FillStatistics adds spacing, checks visibility and updates the scroll, in that order.
 */
using System;
using System.Collections.Generic;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Statistics detail page for the city's military figures, bound to UserCityStatisticHelper through
/// the generic StatisticDetails base.
/// </summary>
public class TotalMilitaryDetailStatistics : StatisticDetails<UserCityStatisticHelper>
{
  public TotalMilitaryDetailStatistics()
  {
  }

  /// <summary>
  /// Runs the base fill first and then creates the groups. The order of the calls below is the
  /// order in which the groups are created, so moving a call moves its group relative to the
  /// others.
  /// </summary>
  public override void FillStatistics(UserCityStatisticHelper helper)
  {
    base.FillStatistics(helper);
    this.CreateUnitCountsStatistics(helper);
    this.CreateTrainCountStatistics(helper);
    this.CreateMarchTroopStatistics(helper);
    this.CreateReinforcementsStatistics(helper);
    this.CreateAssaultStatistics(helper);
    this.CreateTrainingSpeedStatistics(helper);
    this.CreateTrainingCostStatistics(helper);
    this.CreateMarchCountStatistics(helper);
    this.CreateMarchSpeedStatistics(helper);
    this.CreateMarchLoadStatistics(helper);
    this.CreateMiningResourcesStatistics(helper);
    this.CreateMiningGoldStatistics(helper);
    this.CreateHospitalStatistics(helper);
    this.CreateRecoverStatistics(helper);
    this.CreateResurrectionStatistics(helper);
    this.CreateTrainGoldStatistics(helper);
    this.CreateEnemyDefenceStatistics(helper);
    this.CreateEnemyAttackStatistics(helper);
    this.CreateEnemyHealthStatistics(helper);
    this.CreateAssaultAttackStatistics(helper);
    // Added after every group so the spacer is the last child put into the scroll.
    this.Scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(3));
    // Runs only once all groups and rows exist, so it sees the complete set of children.
    this.CheckVisibility();
    // Refreshes the scroll last, after the spacer and the visibility pass have changed its
    // contents.
    this.Scroll.Update();
  }

  /// <summary>
  /// Returns the localized caption for this page; it does not depend on the helper or on city data.
  /// </summary>
  public override string GetCaption() => Language.NewStrongholdStatistics.generalInfo;

  /// <summary>
  /// Walks every unit type in the game dictionary and reads how many of that type the current city
  /// has. Each non-zero count becomes its own row, and the head shows the sum. For example, 10 of
  /// one unit, 0 of another and 5 of a third gives two rows and a head of 15.
  /// </summary>
  private void CreateUnitCountsStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    ValueInfo simplePositive = ValueInfo.SimplePositive;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.TotalNumberWarriors);
    int num1 = 0;
    foreach (KeyValuePair<UnitId, DictionaryInfo.Unit> unit in CoreBase.Game.Dictionary.Units)
    {
      // Counts come from CurrentCityId, so switching cities changes every row in this group.
      int num2 = DataHelper.GetAllUnitsCount(unit.Value.Id, CoreBase.Game.User.CurrentCityId);
      // Unit types with a count of zero are skipped, so they neither get a row nor change the
      // total.
      if (num2 != 0)
      {
        num1 += num2;
        StatisticItemHelper.CreateValue(group, unit.Value.Name, (double) num2, simplePositive);
      }
    }
    // Set after the loop because the total is only known once every unit type has been visited.
    head.Value = StatisticItemHelper.FormatValue((double) num1, simplePositive);
  }

  /// <summary>
  /// Works out how many units can train at once. The base count comes from the Barracks bonus, and
  /// a percent bonus comes from research and hero skills. The head shows base × (1 + percent /
  /// 100); with a base of 100 and a chained percent of 15, the head shows 115.
  /// </summary>
  private void CreateTrainCountStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num1 = 0.0;
    double num2 = 0.0;
    ValueInfo simplePositive = ValueInfo.SimplePositive;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, LanguageHelper.GetDescriptionByBuildingBonusType(DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining));
    // num1 and num2 are both 0.0, so the base count and the percent chain start separately. The
    // building row is formatted as a plain number and the percent rows with a sign.
    double num3 = helper.BuildingValue(DictionaryInfo.BuildingType.Barracks, DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining, group, simplePositive, num1);
    double num4 = helper.ResearchValue(ResearchType.BarracksAddUnitsInTrainQueue, group, ValueInfo.PersentPositiveWithSign, num2);
    // Gets num4, the research percent, as its running value, so num5 is the combined percent used
    // below.
    double num5 = helper.HeroSkillValues(HeroSkillsType.AddUnitsToQueue, group, ValueInfo.PersentPositiveWithSign, num4);
    head.Value = StatisticItemHelper.FormatValue(num3 * (1.0 + num5 / 100.0), simplePositive);
  }

  /// <summary>
  /// Number of units per march: the CommandCenter UnitsInMarch value is the base, scaled by a
  /// percent chained from item boosts and then VIP boosts.
  /// </summary>
  private void CreateMarchTroopStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num1 = 0.0;
    double num2 = 0.0;
    ValueInfo simplePositive = ValueInfo.SimplePositive;
    ValueInfo sign = ValueInfo.PersentPositiveWithSign;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, LanguageHelper.GetDescriptionByBuildingBonusType(DictionaryInfo.BuildingBonusType.UnitsInMarch));
    double num3 = helper.BuildingValue(DictionaryInfo.BuildingType.CommandCenter, DictionaryInfo.BuildingBonusType.UnitsInMarch, group, simplePositive, num1);
    double num4 = helper.ItemValue(BoostType.AddMarchSlot, group, sign, num2);
    // num5 is the item percent carried through the VIP step. Only this final value feeds the
    // multiplier.
    double num5 = helper.VipValue(BoostType.ExtraUnitInMarch, group, sign, num4);
    head.Value = StatisticItemHelper.FormatValue(num3 * (1.0 + num5 / 100.0), simplePositive);
  }

  /// <summary>
  /// Maximum reinforcements, taken from the Embassy bonus alone.
  /// </summary>
  private void CreateReinforcementsStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num1 = 0.0;
    double num2 = 0.0;
    ValueInfo simplePositive = ValueInfo.SimplePositive;
    ValueInfo sign = ValueInfo.PersentPositiveWithSign;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, LanguageHelper.GetDescriptionByBuildingBonusType(DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements));
    double num3 = helper.BuildingValue(DictionaryInfo.BuildingType.Embassy, DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements, group, simplePositive, num1);
    // num2 stays 0.0, so the factor is exactly 1 and the head shows the Embassy value unchanged.
    head.Value = StatisticItemHelper.FormatValue(num3 * (1.0 + num2 / 100.0), simplePositive);
  }

  /// <summary>
  /// Units allowed in an onslaught. The MilitaryBlock AssaultMaxUnits value is the base, and
  /// research, hero skills and armor each add to a chained percent.
  /// </summary>
  private void CreateAssaultStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num1 = 0.0;
    double num2 = 0.0;
    ValueInfo simplePositive = ValueInfo.SimplePositive;
    ValueInfo sign = ValueInfo.PersentPositiveWithSign;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.NumberWarriorsInOnslaught);
    double num3 = helper.BuildingValue(DictionaryInfo.BuildingType.MilitaryBlock, DictionaryInfo.BuildingBonusType.AssaultMaxUnits, group, simplePositive, num1);
    double num4 = helper.ResearchValue(ResearchType.ResearchRaiseUnitsAtAssault, group, sign, num2);
    double num5 = helper.HeroSkillValues(HeroSkillsType.UnitsIncreaseInAssaults, group, sign, num4);
    // Armor is the last link, so num6 carries the research, hero and armor percents together into
    // the formula below.
    double num6 = helper.ArmorValues(CharacterType.ArmorUnitsInAssaultIncrease, group, sign, num5);
    // Math.Ceiling rounds up any fraction. A base of 50 with a percent of 15 gives 57.5, which is
    // shown as 58.
    head.Value = StatisticItemHelper.FormatValue(Math.Ceiling(num3 * (1.0 + num6 / 100.0)), simplePositive);
  }

  /// <summary>
  /// Training speed shown only as a percent. It starts at 0.0, and ten sources are chained in turn:
  /// the Manor building, three researches, hero skills, armor, items, dignity, competition and city
  /// skin. The head shows the last returned value with a sign.
  /// </summary>
  private void CreateTrainingSpeedStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num = 0.0;
    ValueInfo sign = ValueInfo.PersentPositiveWithSign;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.TrainingSpeed);
    double valueNow1 = helper.BuildingValue(DictionaryInfo.BuildingType.Manor, DictionaryInfo.BuildingBonusType.UnitsTrainingSpeedUp, group, sign, num);
    double valueNow2 = helper.ResearchValue(ResearchType.ResearchUnitsTrainingSpeedUpSiege, group, sign, valueNow1);
    double valueNow3 = helper.ResearchValue(ResearchType.ResearchUnitsTrainingSpeedUp, group, sign, valueNow2);
    double valueNow4 = helper.ResearchValue(ResearchType.ResearchHeroTrainingSpeedUp, group, sign, valueNow3);
    double valueNow5 = helper.HeroSkillValues(HeroSkillsType.SpawnSpeedBonus, group, sign, valueNow4);
    double valueNow6 = helper.ArmorValues(CharacterType.ArmorSpawnSpeedIncrease, group, sign, valueNow5);
    double valueNow7 = helper.ItemValue(BoostType.IncreaseTroopsSpawnSpeed, group, sign, valueNow6);
    // Unlike the calls around it, this one passes an extra false argument to DignityValue. The
    // flag is handled inside the helper.
    double valueNow8 = helper.DignityValue(BoostType.TrainingTimeReduce, group, sign, valueNow7, false);
    double valueNow9 = helper.CompetitionValue(BonusType.TrainSpeed, group, sign, valueNow8);
    double valueNow10 = helper.CitySkinValue(BoostType.TrainSpeed, group, sign, valueNow9);
    head.Value = StatisticItemHelper.FormatValue(valueNow10, sign);
  }

  /// <summary>
  /// Lists training-cost discounts with the negative percent format. It starts with one hero skill
  /// row, then calls a ResearchValue overload that takes a display label instead of a running
  /// value, once per unit type. The returned values are not kept, and this method gives the head no
  /// value.
  /// </summary>
  private void CreateTrainingCostStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    ValueInfo sign = ValueInfo.PersentNegativeWithSign;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.TrainingCost);
    helper.HeroSkillValues(HeroSkillsType.TroopCostDiscountIncrease, group, sign);
    // Each row's label comes from the UnitId passed here, not from the research name. To change
    // which unit a discount is shown under, edit the UnitId in the matching pair.
    helper.ResearchValue(ResearchType.SpearmanResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Spearman));
    helper.ResearchValue(ResearchType.ArcherResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Archer));
    helper.ResearchValue(ResearchType.AxemanResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Axeman));
    helper.ResearchValue(ResearchType.VarangianResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Varangian));
    helper.ResearchValue(ResearchType.HighlanderResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Highlander));
    helper.ResearchValue(ResearchType.CatapultResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Catapult));
    helper.ResearchValue(ResearchType.RamResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Ram));
    helper.ResearchValue(ResearchType.CannonResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Cannon));
    helper.ResearchValue(ResearchType.RiderResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Rider));
    helper.ResearchValue(ResearchType.WarHorseResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.WarHorse));
    helper.ResearchValue(ResearchType.LongbowmanResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Longbowman));
    helper.ResearchValue(ResearchType.SiegeRamResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.RamWar));
    helper.ResearchValue(ResearchType.CorsairResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Corsair));
    helper.ResearchValue(ResearchType.ViceLongboatResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.ViceLongboat));
    helper.ResearchValue(ResearchType.SiegeTrebuchetResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Trebuchet));
    helper.ResearchValue(ResearchType.SlingerResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Slinger));
    helper.ResearchValue(ResearchType.PikemanResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Pikeman));
    helper.ResearchValue(ResearchType.CavalryResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Horseman));
    helper.ResearchValue(ResearchType.AixemanResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Warrior));
    helper.ResearchValue(ResearchType.ChampionResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Champion));
    helper.ResearchValue(ResearchType.SiegeCatapultResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.CatapultWar));
    helper.ResearchValue(ResearchType.CalvaryResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Scout));
    helper.ResearchValue(ResearchType.KnightResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Knight));
    helper.ResearchValue(ResearchType.SwordsmanResearchCostTraning, group, sign, DataHelper.GetUnitName(UnitId.Swordsman));
  }

  /// <summary>
  /// Number of marches, added up as plain counts, not percents. The CommandCenter MarchesNumber
  /// value is carried through two researches, and the head shows the final count unformatted as a
  /// percent.
  /// </summary>
  private void CreateMarchCountStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num = 0.0;
    ValueInfo simplePositive = ValueInfo.SimplePositive;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, LanguageHelper.GetDescriptionByBuildingBonusType(DictionaryInfo.BuildingBonusType.MarchesNumber));
    double valueNow1 = helper.BuildingValue(DictionaryInfo.BuildingType.CommandCenter, DictionaryInfo.BuildingBonusType.MarchesNumber, group, simplePositive, num);
    double valueNow2 = helper.ResearchValue(ResearchType.StyledArmies, group, simplePositive, valueNow1);
    double valueNow3 = helper.ResearchValue(ResearchType.GreatCommander, group, simplePositive, valueNow2);
    head.Value = StatisticItemHelper.FormatValue(valueNow3, simplePositive);
  }

  /// <summary>
  /// March speed percent chained across research, hero skills, armor, items, two dignity boosts,
  /// competition, city skin and VIP. Each step starts from the value the step before it returned.
  /// </summary>
  private void CreateMarchSpeedStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num = 0.0;
    ValueInfo sign = ValueInfo.PersentPositiveWithSign;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.MarchSpeed);
    double valueNow1 = helper.ResearchValue(ResearchType.WayFinding, group, sign, num);
    double valueNow2 = helper.ResearchValue(ResearchType.HeroMarch, group, sign, valueNow1);
    double valueNow3 = helper.HeroSkillValues(HeroSkillsType.MarchSpeed, group, sign, valueNow2);
    double valueNow4 = helper.ArmorValues(CharacterType.ArmorMarchSpeedIncrease, group, sign, valueNow3);
    double valueNow5 = helper.ItemValue(BoostType.IncreaseMarchSpeed, group, sign, valueNow4);
    double valueNow6 = helper.DignityValue(BoostType.MarchTimeReduce, group, sign, valueNow5);
    // The second dignity source in this chain, called with the extra false flag. The
    // MarchTimeReduce call just above it does not pass the flag.
    double valueNow7 = helper.DignityValue(BoostType.SlowDeployUnits, group, sign, valueNow6, false);
    double valueNow8 = helper.CompetitionValue(BonusType.MarchSpeed, group, sign, valueNow7);
    double valueNow9 = helper.CitySkinValue(BoostType.MarchSpeed, group, sign, valueNow8);
    double valueNow10 = helper.VipValue(BoostType.MarchSpeed2, group, sign, valueNow9);
    head.Value = StatisticItemHelper.FormatValue(valueNow10, sign);
  }

  /// <summary>
  /// March load (capacity) percent, chained from research, hero skills, armor, competition and city
  /// skin, starting at 0.0.
  /// </summary>
  private void CreateMarchLoadStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num = 0.0;
    ValueInfo sign = ValueInfo.PersentPositiveWithSign;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.Capacity);
    double valueNow1 = helper.ResearchValue(ResearchType.BigTransport, group, sign, num);
    double valueNow2 = helper.HeroSkillValues(HeroSkillsType.MarchLoad, group, sign, valueNow1);
    double valueNow3 = helper.ArmorValues(CharacterType.ArmorMarchLoadIncrease, group, sign, valueNow2);
    double valueNow4 = helper.CompetitionValue(BonusType.MarchLoad, group, sign, valueNow3);
    double valueNow5 = helper.CitySkinValue(BoostType.LoadCapacity, group, sign, valueNow4);
    head.Value = StatisticItemHelper.FormatValue(valueNow5, sign);
  }

  /// <summary>
  /// Resource gathering yield percent, built with the same five-source chain as march load but
  /// using the resource-extraction bonus types.
  /// </summary>
  private void CreateMiningResourcesStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num = 0.0;
    ValueInfo sign = ValueInfo.PersentPositiveWithSign;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.ResourcesYield);
    double valueNow1 = helper.ResearchValue(ResearchType.ExtractionBonusCapacity, group, sign, num);
    double valueNow2 = helper.HeroSkillValues(HeroSkillsType.OneResourceExtractionBonus, group, sign, valueNow1);
    double valueNow3 = helper.ArmorValues(CharacterType.ArmorOneResourceExtractionBonusIncrease, group, sign, valueNow2);
    double valueNow4 = helper.CompetitionValue(BonusType.OneResourceExtractionBonus, group, sign, valueNow3);
    double valueNow5 = helper.CitySkinValue(BoostType.LoadCapacityResource, group, sign, valueNow4);
    head.Value = StatisticItemHelper.FormatValue(valueNow5, sign);
  }

  /// <summary>
  /// Gold yield speed percent, chained from research, hero skills, armor and city skin. This chain
  /// has no competition step.
  /// </summary>
  private void CreateMiningGoldStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num = 0.0;
    ValueInfo sign = ValueInfo.PersentPositiveWithSign;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.GoldYieldingSpeed);
    double valueNow1 = helper.ResearchValue(ResearchType.ResearchGenerateGold, group, sign, num);
    double valueNow2 = helper.HeroSkillValues(HeroSkillsType.GoldGeneratingSpeedBonus, group, sign, valueNow1);
    double valueNow3 = helper.ArmorValues(CharacterType.GoldGeneratingSpeedBonusIncrease, group, sign, valueNow2);
    double valueNow4 = helper.CitySkinValue(BoostType.SlowDeployGold, group, sign, valueNow3);
    head.Value = StatisticItemHelper.FormatValue(valueNow4, sign);
  }

  /// <summary>
  /// Adds up hospital capacity by going directly through the current city's buildings, without the
  /// helper chain. Every Hospital-type building gets a row with its name, capacity bonus and level,
  /// and the head shows the sum; two hospitals with 1000 and 1500 give 2500.
  /// </summary>
  private void CreateHospitalStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    ValueInfo simplePositive = ValueInfo.SimplePositive;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.InfirmariesCapacity);
    DictionaryInfo.BuildingType type = DictionaryInfo.BuildingType.Hospital;
    double num = 0.0;
    // Adds the column headers building, capacity and level, which line up with the three values
    // passed to each CreateValue below.
    StatisticItemHelper.CreateHead2(group, Language.Stronghold_Statistics_AnyResourse_Screen.Building, Language.Stronghold_Statistics_AnyResourse_Screen.Capacity, Language.Stronghold_Statistics_AnyResourse_Screen.Level);
    foreach (KeyValuePair<string, Data.BuildingData> building in CoreBase.Game.User.CurrentCity.Buildings)
    {
      DictionaryInfo.Building building1 = building.Value.Building;
      // Buildings of any other type are skipped, so a city without hospitals shows only the
      // headers and a total of 0.
      if (building1.Type == type)
      {
        // Capacity is read as the building's HospitalCapacity bonus, which is a float and is
        // widened to double for the sum and the row.
        float buildingBonus = DataHelper.GetBuildingBonus(building.Value, DictionaryInfo.BuildingBonusType.HospitalCapacity);
        num += (double) buildingBonus;
        // The level is turned into a string and passed as the row's third column.
        StatisticItemHelper.CreateValue(group, DataHelper.GetBuildingName(building1), (double) buildingBonus, simplePositive, building.Value.Level.ToString());
      }
    }
    head.Value = StatisticItemHelper.FormatValue(num, simplePositive);
  }

  /// <summary>
  /// Troop healing speed percent from a single research source, starting at 0.0.
  /// </summary>
  private void CreateRecoverStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num = 0.0;
    ValueInfo sign = ValueInfo.PersentPositiveWithSign;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.TroopHealingSpeed);
    double valueNow = helper.ResearchValue(ResearchType.HospitalWounds, group, sign, num);
    head.Value = StatisticItemHelper.FormatValue(valueNow, sign);
  }

  /// <summary>
  /// Resurrection cost reduction from the competition SkullCost bonus, shown in the negative
  /// percent format and called with the extra false flag.
  /// </summary>
  private void CreateResurrectionStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num = 0.0;
    ValueInfo sign = ValueInfo.PersentNegativeWithSign;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.ResurrectionCost);
    double valueNow = helper.CompetitionValue(BonusType.SkullCost, group, sign, num, false);
    head.Value = StatisticItemHelper.FormatValue(valueNow, sign);
  }

  /// <summary>
  /// Gold training-cost reduction from the competition TrainCost bonus. It has the same shape as
  /// the resurrection group: negative format and the false flag.
  /// </summary>
  private void CreateTrainGoldStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num = 0.0;
    ValueInfo sign = ValueInfo.PersentNegativeWithSign;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.TrainingCostForGold);
    double valueNow = helper.CompetitionValue(BonusType.TrainCost, group, sign, num, false);
    head.Value = StatisticItemHelper.FormatValue(valueNow, sign);
  }

  /// <summary>
  /// Reduction of enemy defence from the ReduceDamageBonus hero skill, shown in the negative
  /// percent format. The call passes the extra false flag.
  /// </summary>
  private void CreateEnemyDefenceStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num = 0.0;
    ValueInfo sign = ValueInfo.PersentNegativeWithSign;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.EnemyTroopDefense);
    double valueNow = helper.HeroSkillValues(HeroSkillsType.ReduceDamageBonus, group, sign, num, false);
    head.Value = StatisticItemHelper.FormatValue(valueNow, sign);
  }

  /// <summary>
  /// Reduction of enemy offense from the ReduceArmorBonus hero skill. It follows the same
  /// single-source, negative-format pattern as the defence group.
  /// </summary>
  private void CreateEnemyAttackStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num = 0.0;
    ValueInfo sign = ValueInfo.PersentNegativeWithSign;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.EnemyTroopOffense);
    double valueNow = helper.HeroSkillValues(HeroSkillsType.ReduceArmorBonus, group, sign, num, false);
    head.Value = StatisticItemHelper.FormatValue(valueNow, sign);
  }

  /// <summary>
  /// Reduction of enemy health from the ReduceHealthBonus hero skill, again a single hero-skill
  /// source in the negative format with the false flag.
  /// </summary>
  private void CreateEnemyHealthStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num = 0.0;
    ValueInfo sign = ValueInfo.PersentNegativeWithSign;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.EnemyTroopHealth);
    double valueNow = helper.HeroSkillValues(HeroSkillsType.ReduceHealthBonus, group, sign, num, false);
    head.Value = StatisticItemHelper.FormatValue(valueNow, sign);
  }

  /// <summary>
  /// Troop offense bonus in onslaughts from one hero skill. It uses the positive percent format
  /// and, unlike the three enemy groups, no false flag.
  /// </summary>
  private void CreateAssaultAttackStatistics(UserCityStatisticHelper helper)
  {
    DetailTownStatisticsGroup group = this.CreateGroup();
    double num = 0.0;
    ValueInfo sign = ValueInfo.PersentPositiveWithSign;
    DetailTownStatisticHead head = StatisticItemHelper.CreateHead(group, Language.NewStrongholdStatistics.TroopOffenseInOnslaught);
    double valueNow = helper.HeroSkillValues(HeroSkillsType.ArmyPowerInAssaultsBonus, group, sign, num);
    head.Value = StatisticItemHelper.FormatValue(valueNow, sign);
  }
}
