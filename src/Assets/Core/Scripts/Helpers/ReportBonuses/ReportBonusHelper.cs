/*
 * Maps the game's bonus sources to the report-bonus descriptors used when totting up bonuses for a
 * report: bonus types, hero skill ids, armor character types, boosts and buildings. Each of the
 * eight static tables is built lazily by its Fill method, on the first lookup or via FillAll, and
 * is then reused for the life of the process. Every entry records a sign flag, a list of filter
 * rules, the report category and either an item type or a key object. Getters return null for
 * unmapped sources. AppendBonus folds a looked-up descriptor and a raw value into a caller-owned
 * per-category dictionary, and FormatValue renders one signed value inside colour tags.
 */
using System.Collections.Generic;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys;
using JetBrains.Annotations;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using BonusType = Braredex.Vikings.Server.API.BonusType;
using HeroSkillsType = Braredex.Vikings.Server.API.Dictionary.HeroSkillsType;
namespace Assets.Core.Scripts.Helpers.ReportBonuses {
    /// <summary>
    /// All state is static and shared by every caller. Each table stays null until its Fill method
    /// runs once.
    /// </summary>
    public class ReportBonusHelper {
        /// <summary>
        /// Attack, defence, health and assault entries keyed by server bonus type. Filled by
        /// FillBonusAttack.
        /// </summary>
        private static Dictionary<BonusType, ReportBonusItemInfo> _bonusAttack;
        private static Dictionary<BonusType, ReportBonusItemInfo> _bonusMonsterAttack;
        /// <summary>
        /// Keyed by hero skill id rather than skill type. Each id is placed under a category chosen
        /// by that skill's type in the game dictionary.
        /// </summary>
        private static Dictionary<int, ReportBonusItemInfo> _heroSkillAttack;
        private static Dictionary<int, ReportBonusItemInfo> _heroSkillMonsterAttack;
        /// <summary>
        /// Monster-fight entries for armor character types. It has three fixed entries, all tagged
        /// as Armor items.
        /// </summary>
        private static Dictionary<CharacterType, ReportBonusItemInfo> _heroArmorMonsterAttack;
        private static Dictionary<CharacterType, ReportBonusItemInfo> _heroArmorAttack;
        /// <summary>
        /// VIP boost entries, one each for damage, defence and health.
        /// </summary>
        private static Dictionary<BoostType, ReportBonusItemInfo> _boostAttack;
        /// <summary>
        /// Only Wall and Watchtower are mapped, and both count as defence for a battle defender.
        /// </summary>
        private static Dictionary<DictionaryInfo.BuildingType, ReportBonusItemInfo> _buildingAttack;

        /// <summary>
        /// This is the fallback filter list for any entry added without filters. It marks the value
        /// as Required under every filter.
        /// </summary>
        private static readonly KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] DefaultFilters = {
            new KeyValuePair<ReportBonusValueType, ReportBonusFilterType>(ReportBonusValueType.Required,
                ReportBonusFilterType.All)
        };

        /// <summary>
        /// Used for unit-class bonuses such as melee or cavalry. The value is Required under every
        /// filter and is also listed as Info under SpyAnySide.
        /// </summary>
        private static readonly KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] UnitTypeFilters = {
            new KeyValuePair<ReportBonusValueType, ReportBonusFilterType>(ReportBonusValueType.Info,
                ReportBonusFilterType.SpyAnySide),
            new KeyValuePair<ReportBonusValueType, ReportBonusFilterType>(ReportBonusValueType.Required,
                ReportBonusFilterType.All)
        };

        /// <summary>
        /// Spy-class bonuses count as Required only for the SpyAnySide filter.
        /// </summary>
        private static readonly KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] SpyFilters = {
            new KeyValuePair<ReportBonusValueType, ReportBonusFilterType>(ReportBonusValueType.Required,
                ReportBonusFilterType.SpyAnySide)
        };

        /// <summary>
        /// Required when the side is the assault attacker. Shown as Info in spy contexts.
        /// </summary>
        private static readonly KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] AssaultAttakerFilters = {
            new KeyValuePair<ReportBonusValueType, ReportBonusFilterType>(ReportBonusValueType.Required,
                ReportBonusFilterType.AssaultAttacker),
            new KeyValuePair<ReportBonusValueType, ReportBonusFilterType>(ReportBonusValueType.Info,
                ReportBonusFilterType.SpyAnySide)
        };

        /// <summary>
        /// Required for an attacker in any battle. Shown as Info in spy contexts.
        /// </summary>
        private static readonly KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] AttakFilters = {
            new KeyValuePair<ReportBonusValueType, ReportBonusFilterType>(ReportBonusValueType.Required,
                ReportBonusFilterType.AnyBattleAttacker),
            new KeyValuePair<ReportBonusValueType, ReportBonusFilterType>(ReportBonusValueType.Info,
                ReportBonusFilterType.SpyAnySide)
        };

        /// <summary>
        /// Required for a defender in any battle. Shown as Info in spy contexts.
        /// </summary>
        private static readonly KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] DefendFilters = {
            new KeyValuePair<ReportBonusValueType, ReportBonusFilterType>(ReportBonusValueType.Required,
                ReportBonusFilterType.AnyBattleDefender),
            new KeyValuePair<ReportBonusValueType, ReportBonusFilterType>(ReportBonusValueType.Info,
                ReportBonusFilterType.SpyAnySide)
        };

        /// <summary>
        /// Never returns null. A null list and an empty array both fall back to DefaultFilters, so
        /// a call made without filters gets the single pair (Required, All).
        /// </summary>
        [NotNull]
        private static KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] FiltersOrDefault(
            KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] filters) {
            return filters == null || filters.Length == 0 ? DefaultFilters : filters;
        }

        /// <summary>
        /// Calls that pass a ReportBonusItemType bind to this generic overload, since the typed
        /// overloads below take a bool in that position. Assigning through the indexer means a
        /// repeated key silently replaces the earlier entry.
        /// </summary>
        private static void Add<T>(Dictionary<T, ReportBonusItemInfo> dic, ReportBonusType reportBonusType, T key,
            ReportBonusItemType itemType, bool isPositive = true,
            KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] filters = null) {
            dic[key] = ReportBonusItemInfo.CreateSimple(isPositive, FiltersOrDefault(filters), reportBonusType, itemType);
        }

        /// <summary>
        /// Calls without an item type bind here. The descriptor is keyed by a
        /// BonusReportBonusItemKey built from the bonus type itself.
        /// </summary>
        private static void Add(Dictionary<BonusType, ReportBonusItemInfo> dic, ReportBonusType reportBonusType,
            BonusType bonusType, bool isPositive = true,
            KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] filters = null) {
            dic[bonusType] = ReportBonusItemInfo.CreateSimple(isPositive, FiltersOrDefault(filters), reportBonusType,
                new BonusReportBonusItemKey(bonusType));
        }

        /// <summary>
        /// Same as the BonusType overload, but the key object wraps the building type.
        /// </summary>
        private static void Add(Dictionary<DictionaryInfo.BuildingType, ReportBonusItemInfo> dic,
            ReportBonusType reportBonusType, DictionaryInfo.BuildingType buildingType, bool isPositive = true,
            KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] filters = null) {
            dic[buildingType] = ReportBonusItemInfo.CreateSimple(isPositive, FiltersOrDefault(filters), reportBonusType,
                new BuildingReportBonusItemKey(buildingType));
        }

        /// <summary>
        /// Builds the entry around a HeroSkillReportBonusItemKey for the skill id. The same id is
        /// also used as the dictionary key.
        /// </summary>
        private static void Add(Dictionary<int, ReportBonusItemInfo> dic, ReportBonusType reportBonusType, int skillId,
            bool isPositive = true,
            KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] filters = null) {
            dic[skillId] = ReportBonusItemInfo.CreateSimple(isPositive, FiltersOrDefault(filters), reportBonusType,
                new HeroSkillReportBonusItemKey(skillId));
        }

        /// <summary>
        /// Returns at once after the first call. To change the mapping, edit the Add calls below,
        /// and note that a second Add for the same bonus type overwrites the first.
        /// </summary>
        private static void FillBonusAttack() {
            if (_bonusAttack != null) {
                return;
            }
            // The constructor argument is only an initial capacity, and the dictionary grows past
            // it as entries are added.
            _bonusAttack = new Dictionary<BonusType, ReportBonusItemInfo>(31);
            Add(_bonusAttack, ReportBonusType.DamageMelee, BonusType.HeroMeleeDmgBoost, true, UnitTypeFilters);
            // Passing CitySkin routes this call to the generic Add, so the hero and city variants
            // share a category but carry different item descriptors.
            Add(_bonusAttack, ReportBonusType.DamageMelee, BonusType.CityMeleeDmgBoost, ReportBonusItemType.CitySkin,
                true, UnitTypeFilters);
            Add(_bonusAttack, ReportBonusType.DamageRange, BonusType.HeroRangeDmgBoost, true, UnitTypeFilters);
            Add(_bonusAttack, ReportBonusType.DamageRange, BonusType.CityRangeDmgBoost, ReportBonusItemType.CitySkin,
                true, UnitTypeFilters);
            Add(_bonusAttack, ReportBonusType.DamageCavalry, BonusType.HeroHorseDmgBoost, true, UnitTypeFilters);
            Add(_bonusAttack, ReportBonusType.DamageCavalry, BonusType.CityHorseDmgBoost,
                ReportBonusItemType.CitySkin, true, UnitTypeFilters);
            Add(_bonusAttack, ReportBonusType.DamageKiller, BonusType.HeroKillerDmgBoost, true, UnitTypeFilters);
            Add(_bonusAttack, ReportBonusType.DamageKiller, BonusType.CityKillerDmgBoost, ReportBonusItemType.CitySkin,
                true, UnitTypeFilters);
            Add(_bonusAttack, ReportBonusType.DamageSiege, BonusType.HeroSiegeDmgBoost, true, UnitTypeFilters);
            Add(_bonusAttack, ReportBonusType.DamageSiege, BonusType.CitySiegeDmgBoost, ReportBonusItemType.CitySkin,
                true, UnitTypeFilters);
            Add(_bonusAttack, ReportBonusType.DamageSpy, BonusType.HeroSpyDmgBoost, true, SpyFilters);
            Add(_bonusAttack, ReportBonusType.DamageSpy, BonusType.CitySpyDmgBoost, ReportBonusItemType.CitySkin,
                true, SpyFilters);
            // Entries without filters fall back to DefaultFilters, so they apply to every report
            // side.
            Add(_bonusAttack, ReportBonusType.DamageAll, BonusType.HeroOutBattleAtkBoost);
            Add(_bonusAttack, ReportBonusType.DamageAll, BonusType.HeroSkillAtkBoost);
            Add(_bonusAttack, ReportBonusType.DamageAll, BonusType.DignityAtkBoost, ReportBonusItemType.Dignity);
            Add(_bonusAttack, ReportBonusType.DamageAll, BonusType.CityOutBattleAtkBoost, ReportBonusItemType.CitySkin);
            // A dignity defence decrease is stored as negative under DamageAll. AppendBonus later
            // flips its value, so 10 becomes -10.
            Add(_bonusAttack, ReportBonusType.DamageAll, BonusType.DignityDefDecr, ReportBonusItemType.Dignity, false);
            // These numeric bonus types have no named enum member here. The entries for 163 and
            // 160 differ only by attacker versus defender filters.
            Add(_bonusAttack, ReportBonusType.DamageAll, (BonusType)163, true, AttakFilters);
            Add(_bonusAttack, ReportBonusType.DamageAll, (BonusType)160, true, DefendFilters);
            Add(_bonusAttack, ReportBonusType.DefenceMelee, BonusType.HeroMeleeDefBoost, true, UnitTypeFilters);
            Add(_bonusAttack, ReportBonusType.DefenceRange, BonusType.HeroRangeDefBoost, true, UnitTypeFilters);
            Add(_bonusAttack, ReportBonusType.DefenceCavalry, BonusType.HeroHorseDefBoost, true, UnitTypeFilters);
            Add(_bonusAttack, ReportBonusType.DefenceKiller, BonusType.HeroKillerDefBoost, true, UnitTypeFilters);
            Add(_bonusAttack, ReportBonusType.DefenceSiege, BonusType.HeroSiegeDefBoost, true, UnitTypeFilters);
            Add(_bonusAttack, ReportBonusType.DefenceSpy, BonusType.HeroSpyDefBoost, true, SpyFilters);
            Add(_bonusAttack, ReportBonusType.DefenceSpy, BonusType.CitySpyDefBoost, ReportBonusItemType.CitySkin,
                true, SpyFilters);
            Add(_bonusAttack, ReportBonusType.DefenceAll, (BonusType)33);
            Add(_bonusAttack, ReportBonusType.DefenceAll, BonusType.HeroOutBattleDefBoost);
            Add(_bonusAttack, ReportBonusType.DefenceAll, BonusType.HeroSkillDefBoost);
            Add(_bonusAttack, ReportBonusType.DefenceAll, BonusType.DignityDefBoost, ReportBonusItemType.Dignity);
            Add(_bonusAttack, ReportBonusType.DefenceAll, BonusType.CityOutBattleDefBoost, ReportBonusItemType.CitySkin);
            Add(_bonusAttack, ReportBonusType.DefenceAll, BonusType.DignityAtkDecr, ReportBonusItemType.Dignity, false);
            Add(_bonusAttack, ReportBonusType.DefenceAll, (BonusType)164, true, AttakFilters);
            Add(_bonusAttack, ReportBonusType.DefenceAll, (BonusType)161, true, DefendFilters);
            Add(_bonusAttack, ReportBonusType.HealthAll, BonusType.HeroSkillHpBoost);
            Add(_bonusAttack, ReportBonusType.HealthAll, (BonusType)165, true, AttakFilters);
            Add(_bonusAttack, ReportBonusType.HealthAll, (BonusType)162, true, DefendFilters);
            Add(_bonusAttack, ReportBonusType.AssaultCapacity, BonusType.HeroAssaultCapacity, true,
                AssaultAttakerFilters);
        }

        /// <summary>
        /// Monster-fight bonus types are kept apart from _bonusAttack, so the same BonusType can
        /// map to different descriptors in each table. Built once and then reused.
        /// </summary>
        private static void FillBonusMonsterAttack() {
            if (_bonusMonsterAttack != null) {
                return;
            }
            _bonusMonsterAttack = new Dictionary<BonusType, ReportBonusItemInfo>(18);
            Add(_bonusMonsterAttack, ReportBonusType.RestoreSpellPower, BonusType.MonstrHeroSpellRestoreBoost);
            Add(_bonusMonsterAttack, ReportBonusType.RestoreSpellPower, BonusType.HeroSpellRestoreBoost);
            Add(_bonusMonsterAttack, ReportBonusType.RestoreSpellPower,
                BonusType.HeroEquipmentSpellRestoreBoost);
			Add (_bonusMonsterAttack, ReportBonusType.RestoreSpellPower, BonusType.CitySpellRestoreBoost, ReportBonusItemType.CitySkin);
			Add(_bonusMonsterAttack, ReportBonusType.HeroMarchSpeed, BonusType.HeroSpeedBoost);
			Add(_bonusMonsterAttack, ReportBonusType.HeroCriticalDamage, BonusType.MonstrHeroCriticalDmgBoost);
			Add(_bonusMonsterAttack, ReportBonusType.HeroCriticalDamage, BonusType.HeroCriticalDmgBoost);

			// Spell-cost decreases are added as non-positive, so AppendBonus negates their values.
			Add(_bonusMonsterAttack, ReportBonusType.ConsumptionSpellPower, BonusType.MonstrHeroSpellCostDecr, false);
			Add(_bonusMonsterAttack, ReportBonusType.ConsumptionSpellPower, BonusType.HeroSpellCostDecr, false);

			Add(_bonusMonsterAttack, ReportBonusType.AttackSeriesCount, BonusType.HeroMonstrExtraAttack);
			Add(_bonusMonsterAttack, ReportBonusType.AttackSeriesCount, BonusType.HeroExtraAttack);

			Add(_bonusMonsterAttack, ReportBonusType.AttackIncreaseMonstr, BonusType.MonstrHeroMonstrAtkBoost);
			Add(_bonusMonsterAttack, ReportBonusType.AttackIncreaseMonstr, BonusType.HeroMonstrAtkBoost);
			Add(_bonusMonsterAttack, ReportBonusType.AttackIncreaseMonstr,
				BonusType.HeroEquipmentMonstrAtkBoost);

			Add(_bonusMonsterAttack, ReportBonusType.MaximumSpellPower, BonusType.MonstrHeroSpellMaxBoost);
			Add(_bonusMonsterAttack, ReportBonusType.MaximumSpellPower, BonusType.HeroSpellMaxBoost);
			Add (_bonusMonsterAttack, ReportBonusType.MaximumSpellPower, BonusType.CitySpellMaxBoost, 
				ReportBonusItemType.CitySkin);
		
			Add(_bonusMonsterAttack, ReportBonusType.MonstrDefenceDecrease,
				BonusType.HeroMonstrMonstrDefDebuff);
		}

		/// <summary>
		/// Unlike the fixed tables, this one is built from the game's hero-skill dictionary on its
		/// first call. It reflects the skills loaded at that moment, and skills added later are not
		/// picked up.
		/// </summary>
		private static void FillHeroSkillAttack()
		{
			if (_heroSkillAttack != null)
			{
				return;
			}
			_heroSkillAttack = new Dictionary<int, ReportBonusItemInfo>(26);

			// Every skill whose type has no case below is skipped, so GetHeroSkillMailAttackBonus
			// returns null for it.
			foreach (var heroSkill in CoreBase.Game.Dictionary.HeroSkills.Values)
			{
				switch (heroSkill.Type)
				{
					case HeroSkillsType.DamageBoost:
						Add(_heroSkillAttack, ReportBonusType.DamageAll, heroSkill.Id);
						break;
					case HeroSkillsType.DamageMeleeBoost:
						Add(_heroSkillAttack, ReportBonusType.DamageMelee, heroSkill.Id, true, UnitTypeFilters);
						break;
					case HeroSkillsType.DamageRangeBoost:
						Add(_heroSkillAttack, ReportBonusType.DamageRange, heroSkill.Id, true, UnitTypeFilters);
						break;
					case HeroSkillsType.DamageHorseBoost:
						Add(_heroSkillAttack, ReportBonusType.DamageCavalry, heroSkill.Id, true, UnitTypeFilters);
						break;
					case HeroSkillsType.DamageKillerBoost:
						Add(_heroSkillAttack, ReportBonusType.DamageKiller, heroSkill.Id, true, UnitTypeFilters);
						break;
					case HeroSkillsType.DamageSiegeBoost:
						Add(_heroSkillAttack, ReportBonusType.DamageSiege, heroSkill.Id, true, UnitTypeFilters);
						break;
					case HeroSkillsType.DamageSpyBoost:
						Add(_heroSkillAttack, ReportBonusType.DamageSpy, heroSkill.Id, true, SpyFilters);
						break;
					// Assault damage skills share the DamageAll category but count only for the
					// assault attacker.
					case HeroSkillsType.DamageAssaultBoost:
						Add(_heroSkillAttack, ReportBonusType.DamageAll, heroSkill.Id, true, AssaultAttakerFilters);
						break;
					case HeroSkillsType.ArmorBoost:
						Add(_heroSkillAttack, ReportBonusType.DefenceAll, heroSkill.Id);
						break;
					case HeroSkillsType.ArmorMeleeBoost:
						Add(_heroSkillAttack, ReportBonusType.DefenceMelee, heroSkill.Id, true, UnitTypeFilters);
						break;
					case HeroSkillsType.ArmorRangeBoost:
						Add(_heroSkillAttack, ReportBonusType.DefenceRange, heroSkill.Id, true, UnitTypeFilters);
						break;
					case HeroSkillsType.ArmorHorseBoost:
						Add(_heroSkillAttack, ReportBonusType.DefenceCavalry, heroSkill.Id, true, UnitTypeFilters);
						break;
					case HeroSkillsType.ArmorKillerBoost:
						Add(_heroSkillAttack, ReportBonusType.DefenceKiller, heroSkill.Id, true, UnitTypeFilters);
						break;
					case HeroSkillsType.ArmorSiegeBoost:
						Add(_heroSkillAttack, ReportBonusType.DefenceSiege, heroSkill.Id, true, UnitTypeFilters);
						break;
					case HeroSkillsType.ArmorSpyBoost:
						Add(_heroSkillAttack, ReportBonusType.DefenceSpy, heroSkill.Id, true, SpyFilters);
						break;
					case HeroSkillsType.HealthBoost:
						Add(_heroSkillAttack, ReportBonusType.HealthAll, heroSkill.Id);
						break;
					case HeroSkillsType.HealthMeleeBoost:
						Add(_heroSkillAttack, ReportBonusType.HealthMelee, heroSkill.Id, true, UnitTypeFilters);
						break;
					case HeroSkillsType.HealthRangeBoost:
						Add(_heroSkillAttack, ReportBonusType.HealthRange, heroSkill.Id, true, UnitTypeFilters);
						break;
					case HeroSkillsType.HealthHorseBoost:
						Add(_heroSkillAttack, ReportBonusType.HealthCavalry, heroSkill.Id, true, UnitTypeFilters);
						break;
					case HeroSkillsType.HealthKillerBoost:
						Add(_heroSkillAttack, ReportBonusType.HealthKiller, heroSkill.Id, true, UnitTypeFilters);
						break;
					case HeroSkillsType.HealthSiegeBoost:
						Add(_heroSkillAttack, ReportBonusType.HealthSiege, heroSkill.Id, true, UnitTypeFilters);
						break;
					case HeroSkillsType.HealthSpyBoost:
						Add(_heroSkillAttack, ReportBonusType.HealthSpy, heroSkill.Id, true, SpyFilters);
						break;
					// Debuff skills go to enemy-decrease categories and are added as non-positive.
					// IsPosiveBonus also marks those categories as not positive.
					case HeroSkillsType.ArmorDebuff:
						Add(_heroSkillAttack, ReportBonusType.EnemyDefenceDecr, heroSkill.Id, false);
						break;
					case HeroSkillsType.DamageDebuff:
						Add(_heroSkillAttack, ReportBonusType.EnemyAttackDecr, heroSkill.Id, false);
						break;
					case HeroSkillsType.HealthDebuff:
						Add(_heroSkillAttack, ReportBonusType.EnemyHealthDecr, heroSkill.Id, false);
						break;
					case HeroSkillsType.DamageAssaultAura:
						Add(_heroSkillAttack, ReportBonusType.AssaultCapacity, heroSkill.Id, true, AssaultAttakerFilters);
						break;
				}
			}
		}

		/// <summary>
		/// Builds the monster-fight counterpart from the same hero-skill dictionary. It keeps only
		/// the six skill types listed and is built once, on first use.
		/// </summary>
		private static void FillHeroSkillMonsterAttack() {
			if (_heroSkillMonsterAttack != null) {
				return;
			}
			_heroSkillMonsterAttack = new Dictionary<int, ReportBonusItemInfo>(6);
			foreach (DictionaryInfo.HeroSkill heroSkill in CoreBase.Game.Dictionary.HeroSkills.Values) {
				switch (heroSkill.Type) {
					case HeroSkillsType.MonsterArmorDebuff:
						Add(_heroSkillMonsterAttack, ReportBonusType.MonstrDefenceDecrease, heroSkill.Id);
						break;
					case HeroSkillsType.SpellPowerRestoreBoost:
						Add(_heroSkillMonsterAttack, ReportBonusType.RestoreSpellPower, heroSkill.Id);
						break;
					case HeroSkillsType.SpellPowerCostDebuff:
						Add(_heroSkillMonsterAttack, ReportBonusType.ConsumptionSpellPower, heroSkill.Id,
							false);
						break;
					case HeroSkillsType.AttackMonsterBoost:
						Add(_heroSkillMonsterAttack, ReportBonusType.AttackIncreaseMonstr, heroSkill.Id);
						break;
					case HeroSkillsType.MaximumSpellPowerBoost:
						Add(_heroSkillMonsterAttack, ReportBonusType.MaximumSpellPower, heroSkill.Id);
						break;
					case HeroSkillsType.ExtraAttack:
						Add(_heroSkillMonsterAttack, ReportBonusType.AttackSeriesCount, heroSkill.Id);
						break;
				}
			}
		}

		/// <summary>
		/// Each entry passes ReportBonusItemType.Armor, so all three bind to the generic Add.
		/// </summary>
		private static void FillHeroArmorMonsterAttack() {
			if (_heroArmorMonsterAttack != null) {
				return;
			}
			_heroArmorMonsterAttack = new Dictionary<CharacterType, ReportBonusItemInfo>(3);
			Add(_heroArmorMonsterAttack, ReportBonusType.AttackIncreaseMonstr,
				CharacterType.Armor_Monstr_Atk_Boost, ReportBonusItemType.Armor);
			Add(_heroArmorMonsterAttack, ReportBonusType.MonstrDefenceDecrease,
				CharacterType.Armor_Monstr_Def_Debuff, ReportBonusItemType.Armor);
			// Spell-cost armor is stored as non-positive, matching the spell-cost bonus types in
			// the monster table.
			Add(_heroArmorMonsterAttack, ReportBonusType.ConsumptionSpellPower,
				CharacterType.Armor_SpellCost_Boost, ReportBonusItemType.Armor, false);
		}

		/// <summary>
		/// A fixed table of armor character types covering damage, defence and health per unit
		/// class, plus assault capacity. Every entry is tagged Armor.
		/// </summary>
		private static void FillHeroArmorAttack()
		{
			if (_heroArmorAttack != null)
			{
				return;
			}
			_heroArmorAttack = new Dictionary<CharacterType, ReportBonusItemInfo>(27);

			Add(_heroArmorAttack, ReportBonusType.DamageMelee, CharacterType.Armor_Melee_Dmg_Boost, ReportBonusItemType.Armor, true, UnitTypeFilters);
			Add(_heroArmorAttack, ReportBonusType.DamageRange, CharacterType.Armor_Range_Dmg_Boost, ReportBonusItemType.Armor, true, UnitTypeFilters);
			Add(_heroArmorAttack, ReportBonusType.DamageCavalry, CharacterType.Armor_Horse_Dmg_Boost, ReportBonusItemType.Armor, true, UnitTypeFilters);
			Add(_heroArmorAttack, ReportBonusType.DamageKiller, CharacterType.Armor_Killer_Dmg_Boost, ReportBonusItemType.Armor, true, UnitTypeFilters);
			Add(_heroArmorAttack, ReportBonusType.DamageSiege, CharacterType.Armor_Siege_Dmg_Boost, ReportBonusItemType.Armor, true, UnitTypeFilters);
			Add(_heroArmorAttack, ReportBonusType.DamageSpy, CharacterType.Armor_Spy_Dmg_Boost, ReportBonusItemType.Armor, true, SpyFilters);

			// Numeric character types with no named member. Each pair differs only by defender
			// versus attacker filters, and the same pattern repeats for defence and health below.
			Add(_heroArmorAttack, ReportBonusType.DamageAll, (CharacterType)39, ReportBonusItemType.Armor, true, DefendFilters);
			Add(_heroArmorAttack, ReportBonusType.DamageAll, (CharacterType)42, ReportBonusItemType.Armor, true, AttakFilters);

			Add(_heroArmorAttack, ReportBonusType.DefenceAll, CharacterType.Armor_Boost, ReportBonusItemType.Armor);

			Add(_heroArmorAttack, ReportBonusType.DefenceMelee, CharacterType.Armor_Melee_Def_Boost, ReportBonusItemType.Armor, true, UnitTypeFilters);
			Add(_heroArmorAttack, ReportBonusType.DefenceRange, CharacterType.Armor_Range_Def_Boost, ReportBonusItemType.Armor, true, UnitTypeFilters);
			Add(_heroArmorAttack, ReportBonusType.DefenceCavalry, CharacterType.Armor_Horse_Def_Boost, ReportBonusItemType.Armor, true, UnitTypeFilters);
			Add(_heroArmorAttack, ReportBonusType.DefenceKiller, CharacterType.Armor_Killer_Def_Boost, ReportBonusItemType.Armor, true, UnitTypeFilters);
			Add(_heroArmorAttack, ReportBonusType.DefenceSiege, CharacterType.Armor_Siege_Def_Boost, ReportBonusItemType.Armor, true, UnitTypeFilters);
			Add(_heroArmorAttack, ReportBonusType.DefenceSpy, CharacterType.Armor_Spy_Def_Boost, ReportBonusItemType.Armor, true, SpyFilters);

			Add(_heroArmorAttack, ReportBonusType.DefenceAll, (CharacterType)40, ReportBonusItemType.Armor, true, DefendFilters);
			Add(_heroArmorAttack, ReportBonusType.DefenceAll, (CharacterType)43, ReportBonusItemType.Armor, true, AttakFilters);

			Add(_heroArmorAttack, ReportBonusType.HealthAll, CharacterType.Armor_HP_Boost, ReportBonusItemType.Armor);
			Add(_heroArmorAttack, ReportBonusType.HealthMelee, CharacterType.Armor_Melee_HP_Boost, ReportBonusItemType.Armor, true, UnitTypeFilters);
			Add(_heroArmorAttack, ReportBonusType.HealthRange, CharacterType.Armor_Range_HP_Boost, ReportBonusItemType.Armor, true, UnitTypeFilters);
			Add(_heroArmorAttack, ReportBonusType.HealthCavalry, CharacterType.Armor_Horse_HP_Boost, ReportBonusItemType.Armor, true, UnitTypeFilters);
			Add(_heroArmorAttack, ReportBonusType.HealthKiller, CharacterType.Armor_Killer_HP_Boost, ReportBonusItemType.Armor, true, UnitTypeFilters);
			Add(_heroArmorAttack, ReportBonusType.HealthSiege, CharacterType.Armor_Siege_HP_Boost, ReportBonusItemType.Armor, true, UnitTypeFilters);
			Add(_heroArmorAttack, ReportBonusType.HealthSpy, CharacterType.Armor_Spy_HP_Boost, ReportBonusItemType.Armor, true, SpyFilters);

			Add(_heroArmorAttack, ReportBonusType.HealthAll, (CharacterType)41, ReportBonusItemType.Armor, true, DefendFilters);
			Add(_heroArmorAttack, ReportBonusType.HealthAll, (CharacterType)44, ReportBonusItemType.Armor, true, AttakFilters);

			Add(_heroArmorAttack, ReportBonusType.AssaultCapacity, CharacterType.Hero_Assault_Capacity, ReportBonusItemType.Armor, true, AssaultAttakerFilters);
		}

		/// <summary>
		/// VIP boosts apply with DefaultFilters, so they count for every report side.
		/// </summary>
		private static void FillBoostAttack()
		{
			if (_boostAttack != null)
			{
				return;
			}
			_boostAttack = new Dictionary<BoostType, ReportBonusItemInfo>(3);
			Add(_boostAttack, ReportBonusType.DamageAll, BoostType.Premium_Atk_Boost, ReportBonusItemType.Vip);
			Add(_boostAttack, ReportBonusType.DefenceAll, BoostType.Premium_Def_Boost, ReportBonusItemType.Vip);
			Add(_boostAttack, ReportBonusType.HealthAll, BoostType.Premium_Hp_Boost, ReportBonusItemType.Vip);
		}

		/// <summary>
		/// Building bonuses carry DefendFilters, so they are Required only for a battle defender.
		/// </summary>
		private static void FillBuildingAttack()
		{
			if (_buildingAttack != null)
			{
				return;
			}
			
			_buildingAttack = new Dictionary<DictionaryInfo.BuildingType, ReportBonusItemInfo>(2);
			Add(_buildingAttack, ReportBonusType.DefenceAll, DictionaryInfo.BuildingType.Wall, true, DefendFilters);
			Add(_buildingAttack, ReportBonusType.DefenceAll, DictionaryInfo.BuildingType.Watchtower, true, DefendFilters);
		}

		/// <summary>
		/// Builds every table up front. Each getter also fills its own table, so calling this first
		/// is optional. Both hero-skill tables need the game dictionary to be loaded by the time
		/// they run.
		/// </summary>
		public static void FillAll() {
			FillBonusAttack();
			FillBonusMonsterAttack();
			FillHeroSkillAttack();
			FillHeroSkillMonsterAttack();
			FillHeroArmorAttack();
			FillHeroArmorMonsterAttack();
			FillBoostAttack();
			FillBuildingAttack();
		}

        /// <summary>
        /// Lazily fills its table, then returns the descriptor or null when the bonus type is
        /// unmapped. The getters below follow the same pattern for their own tables.
        /// </summary>
        [CanBeNull]
        public static ReportBonusItemInfo GetBonusMailBonus(BonusType bonusType) {
            FillBonusAttack();
            ReportBonusItemInfo reportBonusItemInfo;
            return _bonusAttack.TryGetValue(bonusType, out reportBonusItemInfo) ? reportBonusItemInfo : null;
        }

        [CanBeNull]
        public static ReportBonusItemInfo GetBonusMonsterMailBonus(BonusType bonusType) {
            FillBonusMonsterAttack();
            ReportBonusItemInfo reportBonusItemInfo;
            return _bonusMonsterAttack.TryGetValue(bonusType, out reportBonusItemInfo)
                ? reportBonusItemInfo
                : null;
        }

        [CanBeNull]
        public static ReportBonusItemInfo GetHeroSkillMailAttackBonus(int skillId) {
            FillHeroSkillAttack();
            ReportBonusItemInfo reportBonusItemInfo;
            return _heroSkillAttack.TryGetValue(skillId, out reportBonusItemInfo) ? reportBonusItemInfo : null;
        }

        [CanBeNull]
        public static ReportBonusItemInfo GetHeroArmorAttackBonus(CharacterType characterType) {
            FillHeroArmorAttack();
            ReportBonusItemInfo reportBonusItemInfo;
            return _heroArmorAttack.TryGetValue(characterType, out reportBonusItemInfo) ? reportBonusItemInfo : null;
        }

        [CanBeNull]
        public static ReportBonusItemInfo GetHeroArmorMonstrAttackBonus(CharacterType characterType) {
            FillHeroArmorMonsterAttack();
            ReportBonusItemInfo reportBonusItemInfo;
            return _heroArmorMonsterAttack.TryGetValue(characterType, out reportBonusItemInfo) ? reportBonusItemInfo : null;
        }

        [CanBeNull]
        public static ReportBonusItemInfo GetHeroMonsterMailAttackBonus(int skill) {
            FillHeroSkillMonsterAttack();
            ReportBonusItemInfo reportBonusItemInfo;
            return _heroSkillMonsterAttack.TryGetValue(skill, out reportBonusItemInfo) ? reportBonusItemInfo : null;
        }

        [CanBeNull]
        public static ReportBonusItemInfo GetBoostAttackBonus(BoostType type) {
            FillBoostAttack();
            ReportBonusItemInfo reportBonusItemInfo;
            return _boostAttack.TryGetValue(type, out reportBonusItemInfo) ? reportBonusItemInfo : null;
        }

        [CanBeNull]
        public static ReportBonusItemInfo GetBuildingAttackBonus(DictionaryInfo.BuildingType type) {
            FillBuildingAttack();
            ReportBonusItemInfo reportBonusItemInfo;
            return _buildingAttack.TryGetValue(type, out reportBonusItemInfo) ? reportBonusItemInfo : null;
        }

        /// <summary>
        /// Callers pass the result of one of the getters, and a null from an unmapped source is
        /// ignored. The bonuses dictionary is owned by the caller and gains a ReportBonus for each
        /// new category it meets.
        /// </summary>
        public static void AppendBonus(Dictionary<ReportBonusType, ReportBonus> bonuses, ReportBonusItemInfo info,
            ReportBonusFilterType filter, float value, ReportBonus.Side side) {
            if (info == null) {
                return;
            }
            // The descriptor resolves its filter rules against the report's filter. None means
            // this bonus is not shown for that filter, so nothing is recorded.
            var valueType = info.GetValueType(filter);
            if (valueType == ReportBonusValueType.None) {
                return;
            }
            // Negative entries have their value flipped before it is stored, for example 15
            // becomes -15.
            if (!info.IsPositive) {
                value = -value;
            }
            // A descriptor can list several categories, and each receives the same signed value
            // under its own item key.
            foreach (var pair in info.Types) {
                // The ReportBonus for a category is created on first use, with its sign taken from
                // IsPosiveBonus.
                if (!bonuses.ContainsKey(pair.Key)) {
                    bonuses.Add(pair.Key, new ReportBonus(pair.Key, IsPosiveBonus(pair.Key)));
                }
                bonuses[pair.Key].Add(pair.Value, value, valueType, side);
            }
        }

        /// <summary>
        /// Only the three enemy-decrease categories count as not positive. Every other category,
        /// including ones added later, defaults to positive.
        /// </summary>
        private static bool IsPosiveBonus(ReportBonusType type) {
            switch (type) {
                case ReportBonusType.EnemyDefenceDecr:
                case ReportBonusType.EnemyAttackDecr:
                case ReportBonusType.EnemyHealthDecr:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Output has the form [color]sign number[-]. The sign is "+" above zero, "-" below zero
        /// and empty at zero. The number is the absolute value formatted with a comma separator.
        /// </summary>
        public static string FormatValue(string color, float value, ReportBonusType bonusType) {
            switch (bonusType) {
                case ReportBonusType.MaximumSpellPower:
                    // Maximum spell power also gets the localized units word. For example, -40
                    // with colour c gives "[c]-" plus the formatted 40, a space, the units text,
                    // then "[-]".
                    return string.Format("[{0}]{1}{2} {3}[-]", color, value > 0 ? "+" : (value < 0 ? "-" : string.Empty),
                        Helper.FormatNumberWithSeparator(Mathf.Abs(value), ",", false), Language.Common.Units);

                // Attack series and march counts use the same sign logic as every other category,
                // but pass false as the formatter's last argument.
                case ReportBonusType.AttackSeriesCount:
                case ReportBonusType.MarchQuantity:
                    return string.Format("[{0}]{1}{2}[-]", color, value > 0 ? "+" : (value < 0 ? "-" : string.Empty),
                        Helper.FormatNumberWithSeparator(Mathf.Abs(value), ",", false));

                // All other categories pass true as the formatter's last argument and add no units
                // text.
                default:
                    return string.Format("[{0}]{1}{2}[-]", color, value > 0 ? "+" : (value < 0 ? "-" : string.Empty),
                        Helper.FormatNumberWithSeparator(Mathf.Abs(value), ",", true));
            }
        }
    }
}
