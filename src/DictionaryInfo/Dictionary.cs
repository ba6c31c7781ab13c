/*
 * Parse decodes the file, reads the version and client settings, then walks each array in a fixed
 * order. It builds one object per entry and stores it under that entry's own id or type. Several
 * sections are simple key/value pairs stored without a class of their own. The collections are
 * readonly and never cleared, so a second Parse merges into the first: matching keys are replaced
 * and the rest are kept. GetConstant and GetFraction are small helpers over the maps and over raw
 * entries.
 */
using System.Collections.Generic;
using System.Text;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// The game dictionary: the static data of the game, parsed from the JSON of the
    /// "*.dictionary.export" file. Its top level is one object; each key below holds an array of
    /// the entries its class reads (an entry without a key of its own is {"k": key, "v": value}):
    /// "version" (a number), "items", "units", "materials", "armors", "jewels" ({"k", "v"}: Jewel
    /// reads "v"), "jewelAmounts" ({"k": MaterialClassType, "v"}), "heroSkills", "heroLevels",
    /// "heroSets", "heroSkins", "commons" ({"_id": CommonConstants, "value"}), "vipLevels",
    /// "dignities", "researches", "buildings" (city buildings), "allianceBuildings",
    /// "buildingsPlacement", "boostCategories" ({"k": BoostType, "v": BoostCategory}), "boostTypes",
    /// "citySkins", "quests", "wonders", "loginAwards", "locations", "attackPriorities",
    /// "allianceCrestsIcons", "allianceCrestsColors", "alliancePositionsIcons" ({"k": role, "v":
    /// icon}), "protectionsIcons" ({"k": ProtectionType, "v": icon}), "bonuses" ({"k": BonusType,
    /// "v": BonusCategory}), "attackSeriesBonuses" ({"k": attack number, "v": bonus}),
    /// "helpRequestCount" ({"k": castle level, "v": requests}), "assaultTimers" (seconds, by
    /// index), and the object "clientSettings". A missing key leaves its collection empty.
    /// </summary>
    public class Dictionary
    {
        /// <summary>
        /// In every map, a later entry with the same key replaces an earlier one, whether within
        /// one Parse or across calls.
        /// </summary>
        public readonly Dictionary<int, Item> Items = new Dictionary<int, Item>();
        public readonly Dictionary<UnitId, Unit> Units = new Dictionary<UnitId, Unit>();
        public readonly Dictionary<int, Material> Materials = new Dictionary<int, Material>();
        public readonly Dictionary<int, Armor> Armors = new Dictionary<int, Armor>();
        public readonly Dictionary<int, Jewel> Jewels = new Dictionary<int, Jewel>();
        public readonly Dictionary<MaterialClassType, JewelAmount> JewelAmounts = new Dictionary<MaterialClassType, JewelAmount>();
        public readonly Dictionary<int, HeroSkill> HeroSkills = new Dictionary<int, HeroSkill>();
        public readonly Dictionary<int, HeroLevel> HeroLevels = new Dictionary<int, HeroLevel>();
        public readonly Dictionary<int, HeroSet> HeroSets = new Dictionary<int, HeroSet>();
        /// <summary>
        /// Grouped first by fraction, then by skin id within that fraction.
        /// </summary>
        public readonly Dictionary<int, Dictionary<int, HeroSkin>> HeroSkins = new Dictionary<int, Dictionary<int, HeroSkin>>();
        public readonly Dictionary<CommonConstants, CommonValue> Commons = new Dictionary<CommonConstants, CommonValue>();
        public readonly Dictionary<int, VipLevel> VipLevels = new Dictionary<int, VipLevel>();
        public readonly Dictionary<DignityId, Dignity> Dignities = new Dictionary<DignityId, Dignity>();
        public readonly Dictionary<ResearchType, Research> Research = new Dictionary<ResearchType, Research>();
        /// <summary>
        /// City and alliance buildings share this map. Alliance buildings are read second, so one
        /// whose id is already taken replaces the city building.
        /// </summary>
        public readonly Dictionary<int, Building> Buildings = new Dictionary<int, Building>();
        public readonly Dictionary<int, BuildingPlacement> BuildingsPlacement = new Dictionary<int, BuildingPlacement>();
        public readonly Dictionary<BoostType, BoostCategory> BoostCategories = new Dictionary<BoostType, BoostCategory>();
        public readonly Dictionary<BoostType, BoostTypeInfo> BoostTypes = new Dictionary<BoostType, BoostTypeInfo>();
        public readonly Dictionary<int, CityBoostSkin> CitySkins = new Dictionary<int, CityBoostSkin>();
        public readonly Dictionary<int, QuestBase> Quests = new Dictionary<int, QuestBase>();
        public readonly Dictionary<int, Wonder> Wonders = new Dictionary<int, Wonder>();
        public readonly Dictionary<int, LoginAward> LoginAwards = new Dictionary<int, LoginAward>();
        public readonly Dictionary<LocationType, Location> Location = new Dictionary<LocationType, Location>();
        public readonly Dictionary<UnitType, AttackPriority> AttackPriorities = new Dictionary<UnitType, AttackPriority>();
        /// <summary>
        /// Crest icons and crest colours are both stored as ICrest, each keyed by its own id.
        /// </summary>
        public readonly Dictionary<int, ICrest> AllianceCrestsIcons = new Dictionary<int, ICrest>();
        public readonly Dictionary<int, ICrest> AllianceCrestsColors = new Dictionary<int, ICrest>();
        /// <summary>
        /// Keyed by role number; each value is the icon's name as given in the file.
        /// </summary>
        public readonly Dictionary<int, string> AlliancePositinsIcons = new Dictionary<int, string>();
        public readonly Dictionary<ProtectionType, string> ProtectionsIcons = new Dictionary<ProtectionType, string>();
        public readonly Dictionary<BonusType, BonusCategory> Bonuses = new Dictionary<BonusType, BonusCategory>();
        public readonly Dictionary<int, float> AttackSeriesBonuses = new Dictionary<int, float>();
        /// <summary>
        /// Keyed by castle level: an entry {"k": 3, "v": 2} gives HelpRequestCount[3] = 2.
        /// </summary>
        public readonly Dictionary<int, int> HelpRequestCount = new Dictionary<int, int>();
        /// <summary>
        /// Keyed by position in the array: [30, 60] gives {0: 30, 1: 60}.
        /// </summary>
        public readonly Dictionary<int, int> AssaultTimers = new Dictionary<int, int>();

        /// <summary>
        /// Set from the file on every Parse, like ClientSettings.
        /// </summary>
        public int Version { get; private set; }

        public ClientSettings ClientSettings { get; private set; }

        /// <summary>
        /// The fraction an entry of a per-fraction list ("fractionSkins", "fractionStoreIcons",
        /// a hero skin) belongs to, from its "fraction".
        /// </summary>
        public static int GetFraction(JSONNode data)
        {
            // Static, so an entry can be read without any dictionary instance. The value is read
            // as an integer.
            return data["fraction"].AsInt;
        }

        /// <summary>
        /// A game constant, 0 when the dictionary doesn't hold it.
        /// </summary>
        public float GetConstant(CommonConstants constant)
        {
            CommonValue value;
            // Reading through TryGetValue means a missing constant does not throw.
            return Commons.TryGetValue(constant, out value) ? value.Value : 0;
        }

        /// <summary>
        /// Fills the collections from the UTF-8 JSON of the dictionary file. The boost categories
        /// are read before the boost types, whose entries look them up here while they are built.
        /// </summary>
        public void Parse(byte[] bytes)
        {
            // The whole file is decoded as UTF-8 text and parsed into one node tree, which every
            // section below reads.
            JSONNode root = JSON.Parse(Encoding.UTF8.GetString(bytes));

            Version = root["version"].AsInt;
            ClientSettings = new ClientSettings(root["clientSettings"]);

            // Entries are read in file order, so when an id is duplicated the last entry wins.
            foreach (JSONNode node in Entries(root, "items"))
            {
                var item = new Item(node);
                Items[item.Id] = item;
            }
            foreach (JSONNode node in Entries(root, "units"))
            {
                var unit = new Unit(node);
                Units[unit.Id] = unit;
            }
            foreach (JSONNode node in Entries(root, "materials"))
            {
                var material = new Material(node);
                Materials[material.MaterialId] = material;
            }
            foreach (JSONNode node in Entries(root, "armors"))
            {
                var armor = new Armor(node);
                Armors[armor.Id] = armor;
            }
            foreach (JSONNode node in Entries(root, "jewels"))
            {
                var jewel = new Jewel(node);
                Jewels[jewel.Id] = jewel;
            }
            foreach (JSONNode node in Entries(root, "jewelAmounts"))
            {
                var amount = new JewelAmount(node);
                JewelAmounts[amount.ClassType] = amount;
            }
            foreach (JSONNode node in Entries(root, "heroSkills"))
            {
                var skill = new HeroSkill(node);
                HeroSkills[skill.Id] = skill;
            }
            foreach (JSONNode node in Entries(root, "heroLevels"))
            {
                var level = new HeroLevel(node);
                HeroLevels[level.Id] = level;
            }
            foreach (JSONNode node in Entries(root, "heroSets"))
            {
                var set = new HeroSet(node);
                HeroSets[set.SetId] = set;
            }
            foreach (JSONNode node in Entries(root, "heroSkins"))
            {
                var skin = new HeroSkin(node);
                Dictionary<int, HeroSkin> skins;
                // The inner map for a fraction is created on that fraction's first skin. For
                // example, skins (fraction 1, id 5), (fraction 2, id 5) and (fraction 1, id 7)
                // give {1: {5, 7}, 2: {5}}.
                if (!HeroSkins.TryGetValue(skin.Fraction, out skins))
                {
                    skins = new Dictionary<int, HeroSkin>();
                    HeroSkins[skin.Fraction] = skins;
                }
                skins[skin.Id] = skin;
            }
            foreach (JSONNode node in Entries(root, "commons"))
            {
                var value = new CommonValue(node);
                // The id is cast to CommonConstants, so ids with no name in that enum are still
                // stored.
                Commons[(CommonConstants)value.Id] = value;
            }
            foreach (JSONNode node in Entries(root, "vipLevels"))
            {
                var level = new VipLevel(node);
                VipLevels[level.Id] = level;
            }
            foreach (JSONNode node in Entries(root, "dignities"))
            {
                var dignity = new Dignity(node);
                Dignities[dignity.Id] = dignity;
            }
            foreach (JSONNode node in Entries(root, "researches"))
            {
                var research = new Research(node);
                Research[research.Type] = research;
            }
            foreach (JSONNode node in Entries(root, "buildings"))
            {
                // Built as a CityBuilding but stored as a Building, alongside the alliance
                // buildings read next.
                var building = new CityBuilding(node);
                Buildings[building.Id] = building;
            }
            foreach (JSONNode node in Entries(root, "allianceBuildings"))
            {
                var building = new AllianceCityBuilding(node);
                Buildings[building.Id] = building;
            }
            foreach (JSONNode node in Entries(root, "buildingsPlacement"))
            {
                var placement = new BuildingPlacement(node);
                BuildingsPlacement[placement.Id] = placement;
            }
            foreach (JSONNode node in Entries(root, "boostCategories"))
            {
                // Stored straight from k and v. Numbers with no name in the enums are kept as
                // cast.
                BoostCategories[(BoostType)node["k"].AsInt] = (BoostCategory)node["v"].AsInt;
            }
            foreach (JSONNode node in Entries(root, "boostTypes"))
            {
                var boostType = new BoostTypeInfo(node);
                BoostTypes[boostType.Type] = boostType;
            }
            foreach (JSONNode node in Entries(root, "citySkins"))
            {
                var skin = new CityBoostSkin(node);
                CitySkins[skin.Id] = skin;
            }
            foreach (JSONNode node in Entries(root, "quests"))
            {
                // Built through QuestBase.Create rather than a constructor, and keyed by the
                // result's Id.
                var quest = QuestBase.Create(node);
                Quests[quest.Id] = quest;
            }
            foreach (JSONNode node in Entries(root, "wonders"))
            {
                var wonder = new Wonder(node);
                Wonders[wonder.Id] = wonder;
            }
            foreach (JSONNode node in Entries(root, "loginAwards"))
            {
                var award = new LoginAward(node);
                LoginAwards[award.Id] = award;
            }
            foreach (JSONNode node in Entries(root, "locations"))
            {
                var location = new Location(node);
                Location[location.Type] = location;
            }
            foreach (JSONNode node in Entries(root, "attackPriorities"))
            {
                var priority = new AttackPriority(node);
                AttackPriorities[priority.Type] = priority;
            }
            foreach (JSONNode node in Entries(root, "allianceCrestsIcons"))
            {
                var icon = new CrestIcon(node);
                AllianceCrestsIcons[icon.Id] = icon;
            }
            foreach (JSONNode node in Entries(root, "allianceCrestsColors"))
            {
                var color = new CrestColor(node);
                AllianceCrestsColors[color.Id] = color;
            }
            foreach (JSONNode node in Entries(root, "alliancePositionsIcons"))
            {
                // The icon is kept as the raw string value.
                AlliancePositinsIcons[node["k"].AsInt] = node["v"].Value;
            }
            foreach (JSONNode node in Entries(root, "protectionsIcons"))
            {
                ProtectionsIcons[(ProtectionType)node["k"].AsInt] = node["v"].Value;
            }
            foreach (JSONNode node in Entries(root, "bonuses"))
            {
                Bonuses[(BonusType)node["k"].AsInt] = (BonusCategory)node["v"].AsInt;
            }
            // Read in the file's order; callers take the last entry for attack numbers past it,
            // so the file lists them ascending.
            foreach (JSONNode node in Entries(root, "attackSeriesBonuses"))
            {
                // Each value is read as a float bonus for its attack number.
                AttackSeriesBonuses[node["k"].AsInt] = node["v"].AsFloat;
            }
            foreach (JSONNode node in Entries(root, "helpRequestCount"))
            {
                HelpRequestCount[node["k"].AsInt] = node["v"].AsInt;
            }
            // Unlike the other sections, this array holds bare numbers, so the keys are the array
            // indices.
            JSONArray timers = Entries(root, "assaultTimers");
            for (int i = 0; i < timers.Count; i++)
            {
                AssaultTimers[i] = timers[i].AsInt;
            }
        }

        private static JSONArray Entries(JSONNode root, string key)
        {
            // When the value under the key is not an array, AsArray gives null and a new empty
            // array is returned instead. Each loop in Parse then runs zero times rather than
            // failing.
            JSONArray array = root[key].AsArray;
            return array ?? new JSONArray();
        }
    }
}
